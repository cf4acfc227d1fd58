using System;
using System.Collections.Generic;

namespace QPlusLib
{
    /// <summary>
    /// One pass of the plant. Flows are stored in gpd, recovery and yearly factors in percent.
    /// </summary>
    [Serializable]
    public class CPass : QpassInfo
    {
        public List<CStage> StageList = new List<CStage>();
        public CRecirculation RecirculationInfo = new CRecirculation();
        public CPermeateSplit PermeateSplitInfo = new CPermeateSplit();
        public CChemical Chemical = new CChemical();
        public CTankInfo TankInfo = new CTankInfo();

        public double FeedFlow;
        public double PermeateFlow;
        public double ConcentrateFlow;
        public double Recovery;

        public double FlowLossPerYear;
        public double SaltPassageIncreasePerYear;
        public double MembraneAge;
        public double FoulingFactor;
        public double SafetyFactor;
        public double FF_Original;
        public double PassageFactor;
        public double AverageFlux;

        public double CO2;
        public double CO2_AdjFeed;
        public double CO2_RawWater;
        public _Ioncomposition Per_TotalPPM3;
    }
}
