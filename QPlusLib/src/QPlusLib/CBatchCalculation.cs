using System;

namespace QPlusLib
{
    /// <summary>
    /// Batch calculation: a sweep from StartPoint to EndPoint by Increment of one normal-case
    /// parameter, or seven explicit specific cases.
    /// </summary>
    [Serializable]
    public class CBatchCalculation
    {
        public NomalCaseType nomalCaseType;
        public BatckCalculationOneRow StartPoint;
        public BatckCalculationOneRow EndPoint;
        public BatckCalculationOneRow Increment;
        public BatckCalculationOneRow[] SpecificCase = new BatckCalculationOneRow[7];
    }
}
