/*
 * A class of seven public double fields, each set to zero at construction. It only stores values
 * and performs no checks of its own.
 */
namespace QPlusLib
{
    public class WarningProperty
    {
        public double MaximumElementFlux = 0;
        public double MaximumElementRecovery = 0;
        public double MaximumElementFeedFlow = 0;
        public double MinimumElementConcentrageFlow = 0;
        public double Maximum_P_perVessel = 0;
        public double Maximum_P_erElement = 0;
        public double MaxPolarizationIndex = 0;
    }
}
