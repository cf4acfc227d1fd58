/*
 * Applies a charge-balance correction to an ion profile, converts the corrected profile into
 * per-ion amounts, and derives the uncharged species, CO2 and a feed total from it. The mode BM
 * chooses which ions absorb the imbalance T_pHppm2. It can go to a single ion, a fixed pair or a
 * group, either wholly on one side or half on cations and half on anions, with each group sharing
 * its part in proportion to each member's value in pHppm2. The corrections are added to pHppm2,
 * and each corrected value is divided by its factor in C and multiplied by its weight in FW to
 * fill CB2. CB2 then feeds the uncharged boron and ammonia figures and the total T_feed. CO2 comes
 * either from a flow-weighted blend of raw and recycle values or from the total carbon and its CO2
 * fraction.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace QPlusLib
{
    public static partial class Q_Functions
    {
        /// <summary>
        /// Writes every field of CB2 it names, plus T_feed, CO2 and the CO2, BOH3 and NH3 fields of
        /// Uncharged; the incoming values of T_feed and CO2 are never read, only overwritten. BM is
        /// compared with == against the whole numbers 1 to 33, so any other value, including 0,
        /// negatives, values above 33 and non-integers such as 2.5, takes the final else branch.
        /// ispHAdjusted is consulted only when BM is 1, 2 or 3.
        /// </summary>
        public static void Ion_Balance2_Patch2(ref _Ioncomposition CB2, ref double T_feed, ref _Uncharged Uncharged, ref double CO2, PhIonProfileSecond pHppm2, double T_pHppm2, double BM, FormulaWeights FW, ChargeFactors C, _Ioncomposition ppm, double T_Carbon, CarbonateSpeciesFractions MF, bool pass1TargetRecirculation = false, double Flowrawwater = 0.0, double Flowrecycle = 0.0, double RawCO2 = 0.0, double RecycleCO2 = 0.0, int stageIndex = 0, bool ispHAdjusted = false)
        {
            // Per-ion correction to add to pHppm2. Every branch sets all 17 fields, which C# needs
            // before xc2 reads them, so a new branch that skips a field will not compile.
            _Charge xc;
            // Mode 1 splits the imbalance evenly between the two sides: cations share -T_pHppm2/2
            // and anions share -T_pHppm2/2.
            if (BM == 1.0)
            {
                // With ispHAdjusted set, modes 1 to 3 apply no correction at all, so CB2 becomes
                // pHppm2 converted as it stands; modes 4 and above ignore the flag and always
                // correct.
                if (ispHAdjusted)
                {
                    xc.NH4 = 0.0;
                    xc.Na = 0.0;
                    xc.K = 0.0;
                    xc.Mg = 0.0;
                    xc.Ca = 0.0;
                    xc.Sr = 0.0;
                    xc.Ba = 0.0;
                    xc.Fe = 0.0;
                    xc.F = 0.0;
                    xc.Cl = 0.0;
                    xc.SO4 = 0.0;
                    xc.NO3 = 0.0;
                    xc.Br = 0.0;
                    xc.CO3 = 0.0;
                    xc.HCO3 = 0.0;
                    xc.B = 0.0;
                    xc.PO4 = 0.0;
                }
                else
                {
                    // Each of the eight cations takes a share of -T_pHppm2/2 in proportion to its
                    // value over the eight-cation sum. For example, Na=3, Ca=1, other cations 0
                    // and T_pHppm2=2 give Na -0.75 and Ca -0.25, together -1. If the eight cations
                    // sum to zero, the divisions give NaN or infinity.
                    xc.NH4 = pHppm2.NH4 / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2.0);
                    xc.Na = pHppm2.Na / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2.0);
                    xc.K = pHppm2.K / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2.0);
                    xc.Mg = pHppm2.Mg / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2.0);
                    xc.Ca = pHppm2.Ca / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2.0);
                    xc.Sr = pHppm2.Sr / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2.0);
                    xc.Ba = pHppm2.Ba / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2.0);
                    xc.Fe = pHppm2.Fe / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2.0);
                    // The anion share uses F, Cl, SO4, NO3, Br, B and PO4 as its denominator. CO3
                    // and HCO3 are left out of that sum and get no correction, so the carbonate
                    // species pass through at their pHppm2 values in every mode.
                    xc.F = pHppm2.F / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2.0);
                    xc.Cl = pHppm2.Cl / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2.0);
                    xc.SO4 = pHppm2.SO4 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2.0);
                    xc.NO3 = pHppm2.NO3 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2.0);
                    xc.Br = pHppm2.Br / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2.0);
                    xc.CO3 = 0.0;
                    xc.HCO3 = 0.0;
                    xc.B = pHppm2.B / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2.0);
                    xc.PO4 = pHppm2.PO4 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2.0);
                }
            }
            else if (BM == 2.0)
            {
                // Mode 2 puts the whole imbalance on the cations and leaves every anion as it is.
                if (ispHAdjusted)
                {
                    xc.NH4 = 0.0;
                    xc.Na = 0.0;
                    xc.K = 0.0;
                    xc.Mg = 0.0;
                    xc.Ca = 0.0;
                    xc.Sr = 0.0;
                    xc.Ba = 0.0;
                    xc.Fe = 0.0;
                    xc.F = 0.0;
                    xc.Cl = 0.0;
                    xc.SO4 = 0.0;
                    xc.NO3 = 0.0;
                    xc.Br = 0.0;
                    xc.CO3 = 0.0;
                    xc.HCO3 = 0.0;
                    xc.B = 0.0;
                    xc.PO4 = 0.0;
                }
                else
                {
                    // Same proportional split as mode 1 but with the full -T_pHppm2. For example,
                    // Na=3, Ca=1 and T_pHppm2=2 give Na -1.5 and Ca -0.5.
                    xc.NH4 = pHppm2.NH4 / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    xc.Na = pHppm2.Na / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    xc.K = pHppm2.K / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    xc.Mg = pHppm2.Mg / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    xc.Ca = pHppm2.Ca / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    xc.Sr = pHppm2.Sr / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    xc.Ba = pHppm2.Ba / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    xc.Fe = pHppm2.Fe / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    xc.F = 0.0;
                    xc.Cl = 0.0;
                    xc.SO4 = 0.0;
                    xc.NO3 = 0.0;
                    xc.Br = 0.0;
                    xc.CO3 = 0.0;
                    xc.HCO3 = 0.0;
                    xc.B = 0.0;
                    xc.PO4 = 0.0;
                }
            }
            else if (BM == 3.0)
            {
                // Mode 3 is the mirror of mode 2: the whole imbalance goes to the anions.
                if (ispHAdjusted)
                {
                    xc.NH4 = 0.0;
                    xc.Na = 0.0;
                    xc.K = 0.0;
                    xc.Mg = 0.0;
                    xc.Ca = 0.0;
                    xc.Sr = 0.0;
                    xc.Ba = 0.0;
                    xc.Fe = 0.0;
                    xc.F = 0.0;
                    xc.Cl = 0.0;
                    xc.SO4 = 0.0;
                    xc.NO3 = 0.0;
                    xc.Br = 0.0;
                    xc.CO3 = 0.0;
                    xc.HCO3 = 0.0;
                    xc.B = 0.0;
                    xc.PO4 = 0.0;
                }
                else
                {
                    // No cation is touched in this mode.
                    xc.NH4 = 0.0;
                    xc.Na = 0.0;
                    xc.K = 0.0;
                    xc.Mg = 0.0;
                    xc.Ca = 0.0;
                    xc.Sr = 0.0;
                    xc.Ba = 0.0;
                    xc.Fe = 0.0;
                    // Anions take shares of the full -T_pHppm2 over the same seven-anion
                    // denominator as mode 1, again excluding CO3 and HCO3. A zero sum there makes
                    // every anion correction NaN or infinite.
                    xc.F = pHppm2.F / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    xc.Cl = pHppm2.Cl / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    xc.SO4 = pHppm2.SO4 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    xc.NO3 = pHppm2.NO3 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    xc.Br = pHppm2.Br / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    xc.CO3 = 0.0;
                    xc.HCO3 = 0.0;
                    xc.B = pHppm2.B / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    xc.PO4 = pHppm2.PO4 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                }
            }
            else if (BM == 4.0)
            {
                // Modes 4 to 8 each load the full imbalance onto a single ion: Na, Mg, Ca, Cl and
                // SO4 in that order. No ratio is taken, so these modes cannot divide by zero.
                xc.NH4 = 0.0;
                // The whole -T_pHppm2 goes to sodium alone.
                xc.Na = -T_pHppm2;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 5.0)
            {
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                // The whole -T_pHppm2 goes to magnesium alone.
                xc.Mg = -T_pHppm2;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 6.0)
            {
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = 0.0;
                // The whole -T_pHppm2 goes to calcium alone.
                xc.Ca = -T_pHppm2;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 7.0)
            {
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                // The whole -T_pHppm2 goes to chloride alone.
                xc.Cl = -T_pHppm2;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 8.0)
            {
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                // The whole -T_pHppm2 goes to sulfate alone.
                xc.SO4 = -T_pHppm2;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 9.0)
            {
                // Mode 9 shares the full imbalance between Na and Mg only, in proportion to their
                // current values.
                xc.NH4 = 0.0;
                // For example, Na=30, Mg=10 and T_pHppm2=8 give Na -6 and Mg -2. If Na and Mg are
                // both zero, both results are NaN.
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg) * -T_pHppm2;
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg) * -T_pHppm2;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 10.0)
            {
                // Mode 10 is the same two-way proportional split as mode 9, but between Na and Ca.
                xc.NH4 = 0.0;
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Ca) * -T_pHppm2;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Ca) * -T_pHppm2;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 11.0)
            {
                // Modes 11, 12, 14, 15, 16 and 17 use fixed halves: one cation and one anion each
                // take exactly -T_pHppm2/2. The pairs are Na+Cl, Na+SO4, Mg+Cl, Mg+SO4, Ca+Cl and
                // Ca+SO4.
                xc.NH4 = 0.0;
                xc.Na = -T_pHppm2 / 2.0;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = -T_pHppm2 / 2.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 12.0)
            {
                // Sodium and sulfate each take half of the imbalance.
                xc.NH4 = 0.0;
                xc.Na = -T_pHppm2 / 2.0;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = -T_pHppm2 / 2.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 13.0)
            {
                // Mode 13 breaks the fixed-half run: Mg and Ca share the full imbalance in
                // proportion to their values, and no anion is changed.
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Mg + pHppm2.Ca) * -T_pHppm2;
                xc.Ca = pHppm2.Ca / (pHppm2.Mg + pHppm2.Ca) * -T_pHppm2;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 14.0)
            {
                // Magnesium and chloride each take half of the imbalance.
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = -T_pHppm2 / 2.0;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = -T_pHppm2 / 2.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 15.0)
            {
                // Magnesium and sulfate each take half of the imbalance.
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = -T_pHppm2 / 2.0;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = -T_pHppm2 / 2.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 16.0)
            {
                // Calcium and chloride each take half of the imbalance.
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = -T_pHppm2 / 2.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = -T_pHppm2 / 2.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 17.0)
            {
                // Calcium and sulfate each take half of the imbalance.
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = -T_pHppm2 / 2.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = -T_pHppm2 / 2.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 18.0)
            {
                // Mode 18 shares the full imbalance between Cl and SO4 only, in proportion to
                // their values. For example, Cl=6, SO4=2 and T_pHppm2=4 give Cl -3 and SO4 -1.
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * -T_pHppm2;
                xc.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * -T_pHppm2;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 19.0)
            {
                // Mode 19 shares the full imbalance among Na, Mg and Ca, in proportion to each
                // one's share of their three-way sum.
                xc.NH4 = 0.0;
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * -T_pHppm2;
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * -T_pHppm2;
                xc.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * -T_pHppm2;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 20.0)
            {
                // Modes 20 to 23 pair a proportional cation split on half the imbalance with a
                // single anion taking the other half. The combinations are Na/Mg with Cl, Na/Mg
                // with SO4, Na/Ca with Cl and Na/Ca with SO4.
                xc.NH4 = 0.0;
                // For example, Na=30, Mg=10 and T_pHppm2=8 give Na -3, Mg -1 and Cl -4, which
                // together make -8.
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2.0);
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2.0);
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = -T_pHppm2 / 2.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 21.0)
            {
                // Na/Mg split on half the imbalance; SO4 takes the other half.
                xc.NH4 = 0.0;
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2.0);
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2.0);
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = -T_pHppm2 / 2.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 22.0)
            {
                // Na/Ca split on half the imbalance; Cl takes the other half.
                xc.NH4 = 0.0;
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = -T_pHppm2 / 2.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 23.0)
            {
                // Na/Ca split on half the imbalance; SO4 takes the other half.
                xc.NH4 = 0.0;
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = -T_pHppm2 / 2.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 24.0)
            {
                // Mode 24 reverses the pattern: sodium takes a fixed half, and Cl and SO4 share
                // the other half in proportion to their values.
                xc.NH4 = 0.0;
                xc.Na = -T_pHppm2 / 2.0;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 25.0)
            {
                // Modes 25 and 26 split half the imbalance between Mg and Ca by their values and
                // give the other half to Cl or SO4 respectively.
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Ca = pHppm2.Ca / (pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = -T_pHppm2 / 2.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 26.0)
            {
                // Mg/Ca split on half the imbalance; SO4 takes the other half.
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Ca = pHppm2.Ca / (pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = -T_pHppm2 / 2.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 27.0)
            {
                // Modes 27 and 28 give a fixed half to Mg or Ca respectively, and the Cl/SO4
                // proportional split takes the other half.
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = -T_pHppm2 / 2.0;
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 28.0)
            {
                // Calcium takes a fixed half; Cl and SO4 share the rest by their values.
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = -T_pHppm2 / 2.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 29.0)
            {
                // Modes 29 and 30 split half the imbalance across Na, Mg and Ca by their values
                // and give the other half to Cl or SO4 respectively.
                xc.NH4 = 0.0;
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = -T_pHppm2 / 2.0;
                xc.SO4 = 0.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 30.0)
            {
                // Na/Mg/Ca split on half the imbalance; SO4 takes the other half.
                xc.NH4 = 0.0;
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = 0.0;
                xc.SO4 = -T_pHppm2 / 2.0;
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 31.0)
            {
                // Modes 31 to 33 use proportional splits on both sides. A cation pair (Na/Mg,
                // Na/Ca or Mg/Ca) shares half, and Cl/SO4 share the other half.
                xc.NH4 = 0.0;
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2.0);
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2.0);
                xc.Ca = 0.0;
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 32.0)
            {
                // Na/Ca proportional on half the imbalance, Cl/SO4 proportional on the other half.
                xc.NH4 = 0.0;
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.K = 0.0;
                xc.Mg = 0.0;
                xc.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else if (BM == 33.0)
            {
                xc.NH4 = 0.0;
                xc.Na = 0.0;
                xc.K = 0.0;
                // The denominators are written Ca+Mg and Mg+Ca, but they are the same sum, so the
                // two shares still add up to -T_pHppm2/2.
                xc.Mg = pHppm2.Mg / (pHppm2.Ca + pHppm2.Mg) * (-T_pHppm2 / 2.0);
                xc.Ca = pHppm2.Ca / (pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            else
            {
                // Any BM not matched above lands here. Na, Mg and Ca share half the imbalance by
                // their values, and Cl and SO4 share the other half by theirs. Both ratios need
                // nonzero sums, or the affected ions become NaN.
                xc.NH4 = 0.0;
                xc.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.K = 0.0;
                xc.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2.0);
                xc.Sr = 0.0;
                xc.Ba = 0.0;
                xc.Fe = 0.0;
                xc.F = 0.0;
                xc.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2.0);
                xc.NO3 = 0.0;
                xc.Br = 0.0;
                xc.CO3 = 0.0;
                xc.HCO3 = 0.0;
                xc.B = 0.0;
                xc.PO4 = 0.0;
            }
            // Corrected profile, formed by adding each correction to its pHppm2 value. Every
            // branch's corrections add up to exactly -T_pHppm2, or to zero in modes 1 to 3 under
            // ispHAdjusted. So the sum of all 17 fields here is the pHppm2 sum minus T_pHppm2,
            // which is zero whenever T_pHppm2 equals that pHppm2 sum.
            ChargeBalance xc2;
            xc2.NH4 = pHppm2.NH4 + xc.NH4;
            xc2.Na = pHppm2.Na + xc.Na;
            xc2.K = pHppm2.K + xc.K;
            xc2.Mg = pHppm2.Mg + xc.Mg;
            xc2.Ca = pHppm2.Ca + xc.Ca;
            xc2.Sr = pHppm2.Sr + xc.Sr;
            xc2.Ba = pHppm2.Ba + xc.Ba;
            xc2.Fe = pHppm2.Fe + xc.Fe;
            xc2.F = pHppm2.F + xc.F;
            xc2.Cl = pHppm2.Cl + xc.Cl;
            xc2.SO4 = pHppm2.SO4 + xc.SO4;
            xc2.NO3 = pHppm2.NO3 + xc.NO3;
            xc2.Br = pHppm2.Br + xc.Br;
            // Carbonate values always equal pHppm2's, since no mode corrects CO3 or HCO3.
            xc2.CO3 = pHppm2.CO3 + xc.CO3;
            xc2.HCO3 = pHppm2.HCO3 + xc.HCO3;
            xc2.B = pHppm2.B + xc.B;
            xc2.PO4 = pHppm2.PO4 + xc.PO4;
            double correctedCationSum = xc2.NH4 + xc2.Na + xc2.K + xc2.Mg + xc2.Ca + xc2.Sr + xc2.Ba + xc2.Fe;
            double correctedAnionSum = xc2.F + xc2.Cl + xc2.SO4 + xc2.NO3 + xc2.Br + xc2.CO3 + xc2.HCO3 + xc2.B + xc2.PO4;
            double correctedIonSum = correctedCationSum + correctedAnionSum;
            // Each corrected value is divided by the ion's factor in C and multiplied by its
            // weight in FW. For example, a corrected value of 0.5 with factor 2 and weight 40
            // gives 10. A zero factor in C yields infinity or NaN for that ion.
            CB2.NH4 = xc2.NH4 / C.NH4 * FW.NH4;
            CB2.Na = xc2.Na / C.Na * FW.Na;
            CB2.K = xc2.K / C.K * FW.K;
            CB2.Mg = xc2.Mg / C.Mg * FW.Mg;
            CB2.Ca = xc2.Ca / C.Ca * FW.Ca;
            CB2.Sr = xc2.Sr / C.Sr * FW.Sr;
            CB2.Ba = xc2.Ba / C.Ba * FW.Ba;
            CB2.Fe = xc2.Fe / C.Fe * FW.Fe;
            CB2.F = xc2.F / C.F * FW.F;
            CB2.Cl = xc2.Cl / C.Cl * FW.Cl;
            CB2.SO4 = xc2.SO4 / C.SO4 * FW.SO4;
            CB2.NO3 = xc2.NO3 / C.NO3 * FW.NO3;
            CB2.Br = xc2.Br / C.Br * FW.Br;
            CB2.CO3 = xc2.CO3 / C.CO3 * FW.CO3;
            CB2.HCO3 = xc2.HCO3 / C.HCO3 * FW.HCO3;
            CB2.B = xc2.B / C.B * FW.B;
            CB2.PO4 = xc2.PO4 / C.PO4 * FW.PO4;
            // Silica is copied from ppm, not from the corrected profile, so the charge correction
            // never changes it.
            CB2.SiO2 = ppm.SiO2;
            // With recirculation, CO2 is the flow-weighted mean of raw and recycle CO2. For
            // example, RawCO2=10 at flow 3 and RecycleCO2=2 at flow 1 give (30+2)/4 = 8, and zero
            // total flow gives NaN or infinity. Otherwise it is T_Carbon times the CO2 fraction
            // MF.CO2, scaled by 44.009 and by 1000.
            if (pass1TargetRecirculation)
                Uncharged.CO2 = (RawCO2 * Flowrawwater + RecycleCO2 * Flowrecycle) / (Flowrawwater + Flowrecycle);
            else
                Uncharged.CO2 = T_Carbon * MF.CO2 * 44.009 * 1000.0;

            // Uncharged boron is the boron total in ppm less the charged boron just placed in CB2,
            // so this must follow the CB2.B assignment. Nothing clamps the result, so it goes
            // negative when CB2.B exceeds ppm.B.
            Uncharged.BOH3 = ppm.B - CB2.B;
            // Uncharged ammonia is found the same way, from the NH4 total in ppm less CB2.NH4.
            Uncharged.NH3 = ppm.NH4 - CB2.NH4;
            // The feed total sums all 18 CB2 fields, including SiO2 and the carbonate species. The
            // Uncharged amounts, including CO2, BOH3 and NH3, are not added in.
            T_feed = CB2.NH4 + CB2.Na + CB2.K + CB2.Mg + CB2.Ca + CB2.Sr + CB2.Ba + CB2.Fe + CB2.F + CB2.Cl + CB2.SO4 + CB2.NO3 + CB2.Br + CB2.CO3 + CB2.HCO3 + CB2.B + CB2.PO4 + CB2.SiO2;
            // Sets the CO2 output from the same two formulas as Uncharged.CO2. Reordering the
            // first multiplication does not change the floating-point product, so both outputs
            // always end up equal.
            if (pass1TargetRecirculation)
                CO2 = (RawCO2 * Flowrawwater + RecycleCO2 * Flowrecycle) / (Flowrawwater + Flowrecycle);
            else
                CO2 = MF.CO2 * T_Carbon * 44.009 * 1000.0;
        }
    }
}
