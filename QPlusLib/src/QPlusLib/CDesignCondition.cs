using System;

namespace QPlusLib
{
    /// <summary>
    /// Design temperature (°C) and pH, and which flows of each pass the user fixed.
    /// </summary>
    [Serializable]
    public class CDesignCondition
    {
        public double temperature;
        public double ph;
        // Passes of the element solver (Calculation20180206); it stops earlier once every
        // element's flux has converged.
        public int noOfKIterations = 20;
        // Highest feed temperature (°C) the plant sees (frmMaxTempConfig); the compaction is
        // corrected to it.
        public double maxTemperature;

        public bool useFeed;
        public bool usePermeate, usePermeate2, usePermeate3;
        public bool useConcentrate, useConcentrate2, useConcentrate3;
        public bool useRecovery, useRecovery2, useRecovery3;

        public bool useFixedSystemCalculations;
        public bool useFixedSysPermeate;
        public bool useFixedSysRecovery;
    }
}
