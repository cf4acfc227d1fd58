using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Concentrate recirculation of a pass (the diagram's "ConcentrationRecirculation_N"): the
    /// concentrate led back to the feed, as a flow in the project's unit or a percent.
    /// </summary>
    public class frmRecirculationConcentrate : frmFieldDialog
    {
        protected override void addFields()
        {
            Project p = EditedProject;
            CRecirculation r = p.passList[passIndexFromName()].RecirculationInfo;
            addCheck("UseRecirculation", "Use recirculation", r.UseRecirculation, v => r.UseRecirculation = v);
            addChoice("ConcentrateValueType", "Given as", r.ConcentrateValueType, v => r.ConcentrateValueType = v);
            addNumber("Concentrate", "Concentrate (" + p.nowUnit.Flow + " or %)", r.ConcentrateValueType == ValueType.percent ? r.Concentrate : Q_Conversion.flowChangeForPrint(r.Concentrate, p.nowUnit.Flow),
                v => r.Concentrate = r.ConcentrateValueType == ValueType.percent ? v : Q_Conversion.flowChangeForSave(v, p.nowUnit.Flow));
            addChoice("PumpBeforeAfter", "Joins the feed", r.pumpBeforeAfter, v => r.pumpBeforeAfter = v);
        }
    }
}
