using System;

namespace QPlusLib
{
    /// <summary>
    /// Permeate split of a pass: a simple and a partial split, each as percent or flow.
    /// </summary>
    [Serializable]
    public class CPermeateSplit
    {
        public bool UsePermeateSplit;
        public double Simple;
        public ValueType SimpleValueType;
        public double Partial;
        public ValueType PartialValueType;
        public bool chkSimplePartial;
        public bool useBypass;
        public PermeateSplitRelation Relation;
    }
}
