using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Chemical injection of a pass (the diagram's "injection_N"): whether a chemical is dosed,
    /// which one, and the pH it is dosed to.
    /// </summary>
    public class frm_drawPopup_chemicalInjection : frmFieldDialog
    {
        protected override void addFields()
        {
            CChemical c = EditedProject.passList[passIndexFromName()].Chemical;
            addCheck("UseChemical", "Use chemical injection", c.useChemical, v => c.useChemical = v);
            addChoice("Chemical", "Chemical", c.Chemical, v => c.Chemical = v);
            addNumber("TargetpH", "Target pH", c.TargetpH, v => c.TargetpH = v);
        }
    }
}
