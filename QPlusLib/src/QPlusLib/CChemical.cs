using System;

namespace QPlusLib
{
    /// <summary>
    /// Chemical dosing of a pass feed to a target pH.
    /// </summary>
    [Serializable]
    public class CChemical
    {
        public bool useChemical;
        public ChemicalType Chemical;
        public double TargetpH;
    }
}
