using System;

namespace QPlusLib
{
    /// <summary>
    /// How the split permeate relates to the recirculation of the next pass.
    /// </summary>
    [Serializable]
    public enum PermeateSplitRelation
    {
        All,
        More,
        Less,
        Hide,
    }
}
