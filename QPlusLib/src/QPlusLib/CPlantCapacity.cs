using System;

namespace QPlusLib
{
    [Serializable]
    public class CPlantCapacity
    {
        public double FinalProductFlowRate;
        public double OverallSystemRecovery;
        public double ConvertedOverallSystemRecovery;
    }
}
