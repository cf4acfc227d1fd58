using System;
using System.Collections.Generic;

namespace QPlusLib
{
    /// <summary>
    /// Feed water of the project: its source, its ion profile and how the charge is balanced.
    /// </summary>
    [Serializable]
    public class CFeedWaterSource
    {
        public waterType WaterType = new waterType();
        public waterSource WaterSource = new waterSource();
        public double TotalDissolvedSolid;
        public double TotalOsmoticPressure;
        public ChargeBalanceType ChargeBalance;
        public bool SpecifiedIons_Sodium;
        public bool SpecifiedIons_Magnesium;
        public bool SpecifiedIons_Calcium;
        public bool SpecifiedIons_Chloride;
        public bool SpecifiedIons_Sulfate;

        // Balancing method codes of Q_Functions.Ion_Balance2 for the specified ions, keyed by the
        // ions (Na, Mg, Ca, Cl, SO4 order) that take the correction.
        static readonly Dictionary<string, int> specifiedCodes = new Dictionary<string, int>
        {
            { "Na", 4 }, { "Mg", 5 }, { "Ca", 6 }, { "Cl", 7 }, { "SO4", 8 },
            { "Na,Mg", 9 }, { "Na,Ca", 10 }, { "Na,Cl", 11 }, { "Na,SO4", 12 }, { "Mg,Ca", 13 },
            { "Mg,Cl", 14 }, { "Mg,SO4", 15 }, { "Ca,Cl", 16 }, { "Ca,SO4", 17 }, { "Cl,SO4", 18 },
            { "Na,Mg,Ca", 19 }, { "Na,Mg,Cl", 20 }, { "Na,Mg,SO4", 21 }, { "Na,Ca,Cl", 22 },
            { "Na,Ca,SO4", 23 }, { "Na,Cl,SO4", 24 }, { "Mg,Ca,Cl", 25 }, { "Mg,Ca,SO4", 26 },
            { "Mg,Cl,SO4", 27 }, { "Ca,Cl,SO4", 28 }, { "Na,Mg,Ca,Cl", 29 }, { "Na,Mg,Ca,SO4", 30 },
            { "Na,Mg,Cl,SO4", 31 }, { "Na,Ca,Cl,SO4", 32 }, { "Na,Mg,Ca,Cl,SO4", 33 },
        };

        /// <summary>
        /// Balancing method (BM) of the charge-balance choice: 1 all ions, 2 all cations, 3 all
        /// anions, 4 to 33 the specified ions. Specified with no ion ticked balances all ions.
        /// </summary>
        public double getBM()
        {
            switch (ChargeBalance)
            {
                case ChargeBalanceType.AllCations: return 2;
                case ChargeBalanceType.AllAnions: return 3;
                case ChargeBalanceType.SpecifiedIons:
                    List<string> ions = new List<string>();
                    if (SpecifiedIons_Sodium) ions.Add("Na");
                    if (SpecifiedIons_Magnesium) ions.Add("Mg");
                    if (SpecifiedIons_Calcium) ions.Add("Ca");
                    if (SpecifiedIons_Chloride) ions.Add("Cl");
                    if (SpecifiedIons_Sulfate) ions.Add("SO4");
                    int code;
                    return specifiedCodes.TryGetValue(string.Join(",", ions), out code) ? code : 1;
                default: return 1;
            }
        }
    }
}
