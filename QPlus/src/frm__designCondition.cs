using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Design condition of the project: feed temperature (in the project's unit, stored in
    /// Celsius), pH, and the age and yearly flow loss / salt passage increase of the passes in use.
    /// </summary>
    public class frm__designCondition : frmFieldDialog
    {
        protected override void addFields()
        {
            Project p = EditedProject;
            CDesignCondition d = p.DesignCondition;
            bool f = p.nowUnit.temperature == TempType.F;
            addNumber("Temperature", "Temperature (" + (f ? "°F" : "°C") + ")", f ? Q_Conversion.CtoF(d.temperature) : d.temperature, v => d.temperature = f ? Q_Conversion.FtoC(v) : v);
            addNumber("pH", "pH", d.ph, v => d.ph = v);
            for (int i = 0; i < p.passList.Count; i++)
            {
                CPass pass = p.passList[i];
                if (!pass.usePass) continue;
                addNumber("MembraneAge_" + i, "Pass " + (i + 1) + " membrane age (years)", pass.MembraneAge, v => pass.MembraneAge = v);
                addNumber("FlowLoss_" + i, "Pass " + (i + 1) + " flow loss per year (%)", pass.FlowLossPerYear, v => pass.FlowLossPerYear = v);
                addNumber("SaltPassage_" + i, "Pass " + (i + 1) + " salt passage increase per year (%)", pass.SaltPassageIncreasePerYear, v => pass.SaltPassageIncreasePerYear = v);
            }
        }
    }
}
