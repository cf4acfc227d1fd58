using System;

namespace QPlusLib
{
    /// <summary>
    /// Flows of the whole system (gpd) and its recovery (percent) in fixed-system mode.
    /// </summary>
    [Serializable]
    public class CSystem
    {
        public double SysFeedFlow;
        public double SysPermeateFlow;
        public double SysConcentrateFlow;
        public double SysRecovery;
    }
}
