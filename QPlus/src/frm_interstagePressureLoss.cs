using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Pressures between the stages of the passes in use: the boost before and the back pressure
    /// after each stage, in the project's unit (stored in psi).
    /// </summary>
    public class frm_interstagePressureLoss : frmFieldDialog
    {
        protected override void addFields()
        {
            Project p = EditedProject;
            PressureType u = p.nowUnit.Pressure;
            for (int i = 0; i < p.passList.Count; i++)
            {
                if (!p.passList[i].usePass) continue;
                for (int j = 0; j < p.passList[i].StageList.Count; j++)
                {
                    CStage s = p.passList[i].StageList[j];
                    string at = "Pass " + (i + 1) + " stage " + (j + 1);
                    addNumber("Boost_" + i + "_" + j, at + " boost (" + u + ")", Q_Conversion.pressureChangeForPrint(s.boostPressurePSI, u), v => s.boostPressurePSI = Q_Conversion.pressureChangeForSave(v, u));
                    addNumber("Back_" + i + "_" + j, at + " back pressure (" + u + ")", Q_Conversion.pressureChangeForPrint(s.backPressurePSI, u), v => s.backPressurePSI = Q_Conversion.pressureChangeForSave(v, u));
                }
            }
        }
    }
}
