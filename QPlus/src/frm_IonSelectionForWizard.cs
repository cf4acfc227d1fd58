using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Charge balance choice of the wizard's ion step: which ions are adjusted to balance the
    /// analysis (all, cations, anions, or the specified ones ticked below).
    /// </summary>
    public class frm_IonSelectionForWizard : frmFieldDialog
    {
        internal ucWizardStep4_IonComposition _opener;
        internal void setOpener(ucWizardStep4_IonComposition opener) { _opener = opener; }

        protected override Project EditedProject => _opener._refProject;

        protected override bool canEdit => _opener != null;

        protected override void addFields()
        {
            CFeedWaterSource fw = EditedProject.FeedWaterSource;
            addChoice("ChargeBalance", "Charge balance", fw.ChargeBalance, v => fw.ChargeBalance = v);
            addCheck("Sodium", "Specified: Na", fw.SpecifiedIons_Sodium, v => fw.SpecifiedIons_Sodium = v);
            addCheck("Magnesium", "Specified: Mg", fw.SpecifiedIons_Magnesium, v => fw.SpecifiedIons_Magnesium = v);
            addCheck("Calcium", "Specified: Ca", fw.SpecifiedIons_Calcium, v => fw.SpecifiedIons_Calcium = v);
            addCheck("Chloride", "Specified: Cl", fw.SpecifiedIons_Chloride, v => fw.SpecifiedIons_Chloride = v);
            addCheck("Sulfate", "Specified: SO4", fw.SpecifiedIons_Sulfate, v => fw.SpecifiedIons_Sulfate = v);
        }
    }
}
