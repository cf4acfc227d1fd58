using System;

namespace QPlusLib
{
    /// <summary>
    /// Energy recovery device and the parameters of the isobaric and turbocharger types.
    /// </summary>
    [Serializable]
    public class CEnergyRecoveryDevice
    {
        public ERDType type;
        public double isobaric_HPDifferential;
        public double isobaric_VolumetricMixing;
        public double isobaric_Leakage;
        public double turboCharger_ExhaustPressure;
        public double turboCharger_TurboEfficiency;
        public double isobaric_HPDifferential_Source;
        public double isobaric_VolumetricMixing_Source;
        public double isobaric_Leakage_Source;
        public double turboCharger_ExhaustPressure_Source;
    }
}
