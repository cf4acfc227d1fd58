using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Simple permeate split of a pass (the diagram's "simpleSplit_N" and its bypass form): the
    /// part of the permeate taken off, as a flow in the project's unit or a percent.
    /// </summary>
    public class frmSimpleSplit : frmFieldDialog
    {
        internal bool _bypass;
        internal void setBypass() { _bypass = true; }
        internal void setBypassUncheck() { _bypass = false; }

        protected override void addFields()
        {
            Project p = EditedProject;
            CPermeateSplit s = p.passList[passIndexFromName()].PermeateSplitInfo;
            addCheck("UsePermeateSplit", "Use permeate split", s.UsePermeateSplit, v => s.UsePermeateSplit = v);
            addCheck("Bypass", "Bypass", _bypass || s.useBypass, v => s.useBypass = _bypass = v);
            addChoice("SimpleValueType", "Given as", s.SimpleValueType, v => s.SimpleValueType = v);
            addNumber("Simple", "Split (" + p.nowUnit.Flow + " or %)", s.SimpleValueType == ValueType.percent ? s.Simple : Q_Conversion.flowChangeForPrint(s.Simple, p.nowUnit.Flow),
                v => s.Simple = s.SimpleValueType == ValueType.percent ? v : Q_Conversion.flowChangeForSave(v, p.nowUnit.Flow));
        }
    }
}
