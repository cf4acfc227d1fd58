using System;

namespace QPlusLib
{
    /// <summary>
    /// Process flow diagram slot of a pass; it holds no data of its own.
    /// </summary>
    [Serializable]
    public class CPFD
    {
    }
}
