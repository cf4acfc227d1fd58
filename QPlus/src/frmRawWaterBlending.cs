using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Raw water blended into the final permeate, as a flow in the project's unit or a percent.
    /// </summary>
    public class frmRawWaterBlending : frmFieldDialog
    {
        internal void SetLanguageAndParent(frmMain p) { setLanguageParent(p); }

        protected override void addFields()
        {
            Project p = EditedProject;
            addChoice("RawWaterBlendingType", "Given as", p.RawWaterBlendingType, v => p.RawWaterBlendingType = v);
            addNumber("RawWaterBlending", "Raw water (" + p.nowUnit.Flow + " or %)", p.RawWaterBlendingType == ValueType.percent ? p.RawWaterBlending : Q_Conversion.flowChangeForPrint(p.RawWaterBlending, p.nowUnit.Flow),
                v => p.RawWaterBlending = p.RawWaterBlendingType == ValueType.percent ? v : Q_Conversion.flowChangeForSave(v, p.nowUnit.Flow));
        }
    }
}
