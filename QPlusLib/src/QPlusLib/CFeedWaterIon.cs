using System;

namespace QPlusLib
{
    /// <summary>
    /// One ion of a feed water: ppm as entered, ppm as CaCO3 and the charge-balanced ppm.
    /// </summary>
    [Serializable]
    public class CFeedWaterIon
    {
        public IonType ionType;
        public string Name;
        public double ppm;
        public double ppmAsCACo3;
        public double BalancedPPM;
    }
}
