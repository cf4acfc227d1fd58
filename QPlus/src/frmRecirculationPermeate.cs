using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Permeate recirculation of a pass (the diagram's "tankRecirculation_N"): the permeate led
    /// back, as a flow in the project's unit or a percent, and where it joins.
    /// </summary>
    public class frmRecirculationPermeate : frmFieldDialog
    {
        protected override void addFields()
        {
            Project p = EditedProject;
            CRecirculation r = p.passList[passIndexFromName()].RecirculationInfo;
            addCheck("UseRecirculation", "Use recirculation", r.UseRecirculation, v => r.UseRecirculation = v);
            addChoice("PermeateValueType", "Given as", r.PermeateValueType, v => r.PermeateValueType = v);
            addNumber("Permeate", "Permeate (" + p.nowUnit.Flow + " or %)", r.PermeateValueType == ValueType.percent ? r.Permeate : Q_Conversion.flowChangeForPrint(r.Permeate, p.nowUnit.Flow),
                v => r.Permeate = r.PermeateValueType == ValueType.percent ? v : Q_Conversion.flowChangeForSave(v, p.nowUnit.Flow));
            // As the system configuration offers it: pass 1, and pass 2 where it is in use and the
            // system is not direct.
            string[] passes = p.Direct || !p.passList[1].usePass ? new[] { "1" } : new[] { "1", "2" };
            addList("TargetPass", "Back to pass", passes, r.targetPassNumber.ToString(), v => r.targetPassNumber = int.Parse(v));
            addChoice("PumpBeforeAfter", "Joins the feed", r.pumpBeforeAfter, v => r.pumpBeforeAfter = v);
        }
    }
}
