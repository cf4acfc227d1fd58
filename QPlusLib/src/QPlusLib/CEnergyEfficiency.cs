using System;

namespace QPlusLib
{
    [Serializable]
    public class CEnergyEfficiency
    {
        public double PumpEfficiency;
        public double TotalEnergy_kwh;
        public double ConvertedEnergyEfficiencyTotal;
    }
}
