using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Partial permeate split of a pass (the diagram's "partialSplit_N" and its bypass form): the
    /// part of the permeate taken off, as a flow or a percent, and from which end of the vessels.
    /// </summary>
    public class frmPartialSplit : frmFieldDialog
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
            addChoice("PartialValueType", "Given as", s.PartialValueType, v => s.PartialValueType = v);
            addNumber("Partial", "Split (" + p.nowUnit.Flow + " or %)", s.PartialValueType == ValueType.percent ? s.Partial : Q_Conversion.flowChangeForPrint(s.Partial, p.nowUnit.Flow),
                v => s.Partial = s.PartialValueType == ValueType.percent ? v : Q_Conversion.flowChangeForSave(v, p.nowUnit.Flow));
            addChoice("Relation", "Relation", s.Relation, v => s.Relation = v);
        }
    }
}
