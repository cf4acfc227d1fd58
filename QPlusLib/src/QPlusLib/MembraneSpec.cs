using System;

namespace QPlusLib
{
    /// <summary>
    /// Membrane array of one stage: H vessels in parallel, M elements in series per vessel. A
    /// struct, so a default value is usable without construction.
    /// </summary>
    [Serializable]
    public struct MembraneSpec
    {
        public int H;
        public int M;
    }
}
