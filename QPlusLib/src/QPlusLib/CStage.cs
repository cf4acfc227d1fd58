using System;
using System.Collections.Generic;

namespace QPlusLib
{
    /// <summary>
    /// One stage of a pass: the element rows of a vessel, the vessel count and the stage pressures
    /// (psi).
    /// </summary>
    [Serializable]
    public class CStage
    {
        public List<CProduct> ElementList = new List<CProduct>();
        public int NumberOfVessels;
        public double boostPressurePSI;
        public double backPressurePSI;
        public bool isWarning;
        public List<string> warningMsgs = new List<string>();
    }
}
