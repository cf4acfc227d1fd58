using System;

namespace QPlusLib
{
    /// <summary>
    /// Base of a pass: whether the pass is part of the design.
    /// </summary>
    [Serializable]
    public class QpassInfo
    {
        public bool usePass;
    }
}
