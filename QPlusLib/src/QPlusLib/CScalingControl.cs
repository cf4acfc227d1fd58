using System;

namespace QPlusLib
{
    /// <summary>
    /// Scaling control: pH adjustment, softening leakage or degasser outlet CO2.
    /// </summary>
    [Serializable]
    public class CScalingControl
    {
        public ScalingControlType type;
        public CDesignSystemInformation DesignSystemInformation = new CDesignSystemInformation();
        public double pH_targetpH;
        public double pH_TargetSDI;
        public ChemicalType pH_Chemical;
        public double soft_CaLeakage_ppm;
        public double soft_MgLeakage_ppm;
        public double de_OutletCO2_mgl;
    }

    [Serializable]
    public class CDesignSystemInformation
    {
        public double FeedFlow;
        public double Recovery;
        public double ConcentrateFlow;
    }
}
