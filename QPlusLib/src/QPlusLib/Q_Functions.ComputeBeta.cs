/*
 * Splits a feed water's ion concentrations into a fixed sequence of simple salts, and from them
 * derives a weighted Beta value and a per-ion IonPass ratio. Each ion in CB2 is first converted
 * with the FW weights. A chain of salt steps then runs in a set order: each step takes the smaller
 * of its cation and anion supplies, records the salt's moles, ppm and weighted beta, and hands a
 * full residual ion profile to the next step. Beta is the ppm-weighted average of the per-salt
 * constants, and each IonPass entry weights those constants by how much of that ion each salt
 * holds. Bicarbonate is handled outside the salt chain, as a multiple of the chloride result
 * chosen by the element flags and the feed total.
 */
using System;
using System.Windows.Forms;
using static System.Math;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QPlusLib
{
    public static partial class Q_Functions
    {
        #region :::: CALCULATION METHODS :::: ------------------------------------------------
        /// <summary>
        /// Beta and IonPass are outputs written through ref. CB2 supplies ppm values, and FW
        /// supplies the weights used both to convert them and to build each salt's formula weight.
        /// KSW, KBW and KNF only scale the bicarbonate entry. ion decides whether Beta keeps its
        /// computed value or is replaced by 1. isSWElement and isNFElement select the bicarbonate
        /// branch, and isSWElement is tested first, so it wins when both are true.
        /// </summary>
        public static void ComputeBeta(ref double Beta, ref _IonPass IonPass, _Ioncomposition CB2, FormulaWeights FW, double ion, double KSW, double KBW, double KNF, bool isNFElement = false, bool isSWElement = false)
        {

            // Zero magnesium and calcium are raised to 0.01 before conversion. With positive
            // weights this keeps Mgsum above zero and keeps the m.Mg and m.Ca divisors in the
            // IonPass lines from being zero. Strontium and barium get no such floor. The change is
            // made on CB2 itself, so the feed total ppmsums in the bicarbonate branch also counts
            // these 0.01 values.
            if (CB2.Mg == 0) CB2.Mg = 0.01;
            if (CB2.Ca == 0) CB2.Ca = 0.01;
            

            // m holds the starting amounts for the whole method. The sulfate split reads it
            // directly and every IonPass line divides by it, while the salt steps work on their
            // own residual copies and never write back to m.
            PpmIonProfile m;
            // Each feed value is divided by its FormulaWeights weight and then by 1000. For example,
            // 100 / 50 / 1000 gives 0.002. When an ion is absent the result is 0, and its IonPass
            // entry below then divides 0 by 0.
            m.NH4 = CB2.NH4 / FW.NH4 / 1000;
            m.Na = CB2.Na / FW.Na / 1000;
            m.K = CB2.K / FW.K / 1000;
            m.Mg = CB2.Mg / FW.Mg / 1000;
            m.Ca = CB2.Ca / FW.Ca / 1000;
            m.Sr = CB2.Sr / FW.Sr / 1000;
            m.Ba = CB2.Ba / FW.Ba / 1000;
            m.F = CB2.F / FW.F / 1000;
            // The chloride amount also includes bromide, so the chloride salts below consume
            // bromide as if it were chloride, and IonPass.Cl divides by this combined amount.
            m.Cl = (CB2.Cl / FW.Cl) / 1000 + (CB2.Br / FW.Br) / 1000;
            m.SO4 = CB2.SO4 / FW.SO4 / 1000;
            m.NO3 = CB2.NO3 / FW.NO3 / 1000;
            // m.Br is copied unchanged through every residual profile, because no salt step
            // subtracts from it.
            m.Br = CB2.Br / FW.Br / 1000;
            m.CO3 = CB2.CO3 / FW.CO3 / 1000;
            m.HCO3 = CB2.HCO3 / FW.HCO3 / 1000;
            m.B = CB2.B / FW.B / 1000;

            // Each salt is a value-type local built field by field. It holds its constant, its
            // moles, the cation and anion weights, the formula weight, ppm, beta and the full ion
            // residual left after that salt. The types name the constant and the moles either f
            // and mol or Fraction and Moles, so every later reference must use the name that
            // belongs to that salt's own type.
            _BaSO4 BaSO4;
            StrontiumSulfateSalt SrSO4;
            _CaSO4 CaSO4;
            MagnesiumSulfateSalt MgSO4;

            _BaCO3 BaCO3;
            CaCO3Composition CaCO3;
            StrontiumCarbonateSalt SrCO3;
            MagnesiumCarbonateSalt MgCO3;

            SodiumSulfateSalt Na2SO4;
            _K2SO4 K2SO4;
            AmmoniumSulfateSalt NH42SO4;

            _BaBOH42 BaBOH42;
            StrontiumBorateSalt SrBOH42;
            _CaBOH42 CaBOH42;
            MagnesiumBorateSalt MgBOH42;

            _BaCl2 BaCl2;
            StrontiumChlorideSalt SrCl2;
            _CaCl2 CaCl2;
            MagnesiumChlorideSalt MgCl2;

            _BaF2 BaF2;
            _CaF2 CaF2;
            StrontiumFluorideSalt SrF2;
            MagnesiumFluorideSalt MgF2;

            _BaHCO32 BaHCO32;
            _CaHCO32 CaHCO32;
            StrontiumBicarbonateSalt SrHCO32;
            MagnesiumBicarbonateSalt MgHCO32;

            _BaNO32 BaNO32;
            _CaNO32 CaNO32;
            StrontiumNitrateSalt SrNO32;
            MagnesiumNitrateSalt MgNO32;

            SodiumCarbonateSalt Na2CO3;
            _K2CO3 K2CO3;

            SodiumBorateSalt NaBOH4;
            _KBOH4 KBOH4;
            AmmoniumBorateSalt NH4BOH4;

            SodiumChlorideSalt NaCl;
            AmmoniumCarbonateSalt NH42CO3;
            SodiumBicarbonateSalt NaHCO3;
            SodiumFluorideSalt NaF;
            _KCl KCl;
            _KHCO3 KHCO3;
            _KF KF;
            AmmoniumChlorideSalt NH4Cl;
            AmmoniumBicarbonateSalt NH4HCO3;
            AmmoniumFluorideSalt NH4F;
            SodiumNitrateSalt NaNO3;
            PotassiumNitrateSalt KNO3;
            AmmoniumNitrateSalt NH4NO3;
            // Mgsum is the total amount of the four divalent cations, and each percentage below is
            // one cation's share of it. Example: Mg 0.004, Ca 0.003, Sr 0.002 and Ba 0.001 give
            // Mgsum 0.01 and shares of 40, 30, 20 and 10.
            double Mgsum = m.Mg + m.Ca + m.Sr + m.Ba;
            // The shares are taken from m, not from a residual, so the four sulfate steps give the
            // same moles whatever order they run in.
            double Mg = m.Mg / Mgsum * 100;
            double Ca = m.Ca / Mgsum * 100;
            double Sr = m.Sr / Mgsum * 100;
            double Ba = m.Ba / Mgsum * 100;

            #region * BaSO4 *
            // Sulfate is shared among barium, strontium, calcium and magnesium before any other
            // salt forms. When sulfate exceeds Mgsum, every divalent cation is paired in full.
            // Otherwise sulfate is split by the cation shares. Example: with the shares above and
            // SO4 at 0.005, BaSO4.mol is 10 / 100 × 0.005 = 0.0005, and the four steps together
            // take all 0.005.
            BaSO4.f = 0.090706001436654;
            // In the split branch a cation's take is its share of SO4, and SO4 is not above Mgsum,
            // so the take never exceeds the cation's own amount and no residual goes below zero. A
            // tie, Mgsum equal to SO4, goes to the split, which then takes each cation whole.
            if (Mgsum < m.SO4)
                BaSO4.mol = m.Ba;
            else
                BaSO4.mol = (Ba) / 100 * m.SO4;


            // Both ions appear once in this salt, so its formula weight is simply the cation
            // weight plus the anion weight. Salts with a doubled ion later multiply that ion's
            // weight by 2.
            BaSO4.cation = FW.Ba;
            BaSO4.anion = FW.SO4;
            BaSO4.sum = BaSO4.cation + BaSO4.anion;
            // ppm reverses the opening conversion: moles times formula weight times 1000. Example:
            // 0.0005 mol with a formula weight of 200 gives 100 ppm.
            BaSO4.ppm = BaSO4.mol * BaSO4.sum * 1000;
            // beta is the salt's ppm scaled by its own constant. The sum of all betas over the sum
            // of all ppm becomes Beta at the end.
            BaSO4.beta = BaSO4.ppm * BaSO4.f;

            // The residual profile starts as a copy of m with only barium and sulfate reduced.
            // Every later step copies the previous step's profile in the same way, so any step
            // inserted into the chain must read from its predecessor and be read by its successor,
            // or its subtraction is lost.
            BaSO4.NH4 = m.NH4;
            BaSO4.Na = m.Na;
            BaSO4.K = m.K;
            BaSO4.Mg = m.Mg;
            BaSO4.Ca = m.Ca;
            BaSO4.Sr = m.Sr;
            BaSO4.Ba = m.Ba - BaSO4.mol;
            BaSO4.F = m.F;
            BaSO4.Cl = m.Cl;
            BaSO4.SO4 = m.SO4 - BaSO4.mol;
            BaSO4.NO3 = m.NO3;
            BaSO4.Br = m.Br;
            BaSO4.CO3 = m.CO3;
            BaSO4.HCO3 = m.HCO3;
            BaSO4.B = m.B;
            #endregion

            #region * SrSO4 *
            // Strontium sulfate uses the same rule as barium and reads m and the percentage share.
            // Only its residual profile is chained from the barium sulfate step.
            SrSO4.Fraction = 0.0911087490709706;
            if (Mgsum < m.SO4)
                SrSO4.Moles = m.Sr;
            else
                SrSO4.Moles = (Sr) / 100 * m.SO4;

            SrSO4.cation = FW.Sr;
            SrSO4.anion = FW.SO4;
            SrSO4.sum = SrSO4.cation + SrSO4.anion;
            SrSO4.ppm = SrSO4.Moles * SrSO4.sum * 1000;
            SrSO4.beta = SrSO4.ppm * SrSO4.Fraction;

            // Copying from BaSO4 carries the barium and sulfate already taken, and this step then
            // lowers strontium and sulfate further.
            SrSO4.NH4 = BaSO4.NH4;
            SrSO4.Na = BaSO4.Na;
            SrSO4.K = BaSO4.K;
            SrSO4.Mg = BaSO4.Mg;
            SrSO4.Ca = BaSO4.Ca;
            SrSO4.Sr = BaSO4.Sr - SrSO4.Moles;
            SrSO4.Ba = BaSO4.Ba;
            SrSO4.F = BaSO4.F;
            SrSO4.Cl = BaSO4.Cl;
            SrSO4.SO4 = BaSO4.SO4 - SrSO4.Moles;
            SrSO4.NO3 = BaSO4.NO3;
            SrSO4.Br = BaSO4.Br;
            SrSO4.CO3 = BaSO4.CO3;
            SrSO4.HCO3 = BaSO4.HCO3;
            SrSO4.B = BaSO4.B;
            #endregion

            #region * CaSO4 *
            // Calcium sulfate follows the same share rule, and its residual lowers calcium and the
            // sulfate left after barium and strontium.
            CaSO4.f = 0.0912423455707402;
            if (Mgsum < m.SO4)
                CaSO4.mol = m.Ca;
            else
                CaSO4.mol = (Ca) / 100 * m.SO4;

            CaSO4.cation = FW.Ca;
            CaSO4.anion = FW.SO4;
            CaSO4.sum = CaSO4.cation + CaSO4.anion;
            CaSO4.ppm = CaSO4.mol * CaSO4.sum * 1000;
            CaSO4.beta = CaSO4.ppm * CaSO4.f;

            CaSO4.NH4 = SrSO4.NH4;
            CaSO4.Na = SrSO4.Na;
            CaSO4.K = SrSO4.K;
            CaSO4.Mg = SrSO4.Mg;
            CaSO4.Ca = SrSO4.Ca - CaSO4.mol;
            CaSO4.Sr = SrSO4.Sr;
            CaSO4.Ba = SrSO4.Ba;
            CaSO4.F = SrSO4.F;
            CaSO4.Cl = SrSO4.Cl;
            CaSO4.SO4 = SrSO4.SO4 - CaSO4.mol;
            CaSO4.NO3 = SrSO4.NO3;
            CaSO4.Br = SrSO4.Br;
            CaSO4.CO3 = SrSO4.CO3;
            CaSO4.HCO3 = SrSO4.HCO3;
            CaSO4.B = SrSO4.B;
            #endregion

            #region * MgSO4 *
            // After this last sulfate split, the sulfate left is SO4 − Mgsum when sulfate exceeded
            // Mgsum, and zero up to rounding otherwise.
            MgSO4.Fraction = 0.0917190926099345;
            if (Mgsum < m.SO4)
                MgSO4.Moles = m.Mg;
            else
                MgSO4.Moles = (Mg) / 100 * m.SO4;

            MgSO4.cation = FW.Mg;
            MgSO4.anion = FW.SO4;
            MgSO4.sum = MgSO4.cation + MgSO4.anion;
            MgSO4.ppm = MgSO4.Moles * MgSO4.sum * 1000;
            MgSO4.beta = MgSO4.ppm * MgSO4.Fraction;

            // This magnesium sulfate profile is the residual from which every remaining step,
            // starting with the carbonates, draws its cations and anions.
            MgSO4.NH4 = CaSO4.NH4;
            MgSO4.Na = CaSO4.Na;
            MgSO4.K = CaSO4.K;
            MgSO4.Mg = CaSO4.Mg - MgSO4.Moles;
            MgSO4.Ca = CaSO4.Ca;
            MgSO4.Sr = CaSO4.Sr;
            MgSO4.Ba = CaSO4.Ba;
            MgSO4.F = CaSO4.F;
            MgSO4.Cl = CaSO4.Cl;
            MgSO4.SO4 = CaSO4.SO4 - MgSO4.Moles;
            MgSO4.NO3 = CaSO4.NO3;
            MgSO4.Br = CaSO4.Br;
            MgSO4.CO3 = CaSO4.CO3;
            MgSO4.HCO3 = CaSO4.HCO3;
            MgSO4.B = CaSO4.B;
            #endregion

            #region * BaCO3 *
            // Carbonate pairing works on the residual one cation at a time. The salt takes the
            // smaller of the cation and the carbonate left, so whichever runs out drops to zero
            // and the other keeps the difference. Example: Ba left 0.0005 and CO3 0.0002 give
            // 0.0002 mol, leaving Ba 0.0003 and CO3 0.
            BaCO3.f = 0.101940495949118;
            // On a tie the else branch takes the carbonate value, which equals the cation value,
            // so the result is the same.
            if (MgSO4.Ba < MgSO4.CO3)
                BaCO3.mol = MgSO4.Ba;
            else
                BaCO3.mol = MgSO4.CO3;

            // Barium and carbonate pair one to one, so the formula weight counts each ion once.
            BaCO3.cation = FW.Ba;
            BaCO3.anion = FW.CO3;
            BaCO3.sum = BaCO3.cation + BaCO3.anion;
            BaCO3.ppm = BaCO3.mol * BaCO3.sum * 1000;
            BaCO3.beta = BaCO3.ppm * BaCO3.f;

            BaCO3.NH4 = MgSO4.NH4;
            BaCO3.Na = MgSO4.Na;
            BaCO3.K = MgSO4.K;
            BaCO3.Mg = MgSO4.Mg;
            BaCO3.Ca = MgSO4.Ca;
            BaCO3.Sr = MgSO4.Sr;
            BaCO3.Ba = MgSO4.Ba - BaCO3.mol;
            BaCO3.F = MgSO4.F;
            BaCO3.Cl = MgSO4.Cl;
            BaCO3.SO4 = MgSO4.SO4;
            BaCO3.NO3 = MgSO4.NO3;
            BaCO3.Br = MgSO4.Br;
            BaCO3.CO3 = MgSO4.CO3 - BaCO3.mol;
            BaCO3.HCO3 = MgSO4.HCO3;
            BaCO3.B = MgSO4.B;
            #endregion

            #region * CaCO3 *
            // The carbonate order is barium, calcium, strontium, magnesium, which puts calcium
            // ahead of strontium, unlike the sulfate order. Calcium only gets the carbonate that
            // barium left.
            CaCO3.f = 0.102451475878688;
            if (BaCO3.Ca < BaCO3.CO3)
                CaCO3.mol = BaCO3.Ca;
            else
                CaCO3.mol = BaCO3.CO3;

            CaCO3.cation = FW.Ca;
            CaCO3.anion = FW.CO3;
            CaCO3.sum = CaCO3.cation + CaCO3.anion;
            CaCO3.ppm = CaCO3.mol * CaCO3.sum * 1000;
            CaCO3.beta = CaCO3.ppm * CaCO3.f;

            CaCO3.NH4 = BaCO3.NH4;
            CaCO3.Na = BaCO3.Na;
            CaCO3.K = BaCO3.K;
            CaCO3.Mg = BaCO3.Mg;
            CaCO3.Ca = BaCO3.Ca - CaCO3.mol;
            CaCO3.Sr = BaCO3.Sr;
            CaCO3.Ba = BaCO3.Ba;
            CaCO3.F = BaCO3.F;
            CaCO3.Cl = BaCO3.Cl;
            CaCO3.SO4 = BaCO3.SO4;
            CaCO3.NO3 = BaCO3.NO3;
            CaCO3.Br = BaCO3.Br;
            CaCO3.CO3 = BaCO3.CO3 - CaCO3.mol;
            CaCO3.HCO3 = BaCO3.HCO3;
            CaCO3.B = BaCO3.B;
            #endregion

            #region * SrCO3 *
            // Strontium carbonate draws on the carbonate left after both barium and calcium.
            SrCO3.Fraction = 0.102706965843473;
            if (CaCO3.Sr < CaCO3.CO3)
                SrCO3.Moles = CaCO3.Sr;
            else
                SrCO3.Moles = CaCO3.CO3;

            SrCO3.cation = FW.Sr;
            SrCO3.anion = FW.CO3;
            SrCO3.sum = SrCO3.cation + SrCO3.anion;
            SrCO3.ppm = SrCO3.Moles * SrCO3.sum * 1000;
            SrCO3.beta = SrCO3.ppm * SrCO3.Fraction;

            SrCO3.NH4 = CaCO3.NH4;
            SrCO3.Na = CaCO3.Na;
            SrCO3.K = CaCO3.K;
            SrCO3.Mg = CaCO3.Mg;
            SrCO3.Ca = CaCO3.Ca;
            SrCO3.Sr = CaCO3.Sr - SrCO3.Moles;
            SrCO3.Ba = CaCO3.Ba;
            SrCO3.F = CaCO3.F;
            SrCO3.Cl = CaCO3.Cl;
            SrCO3.SO4 = CaCO3.SO4;
            SrCO3.NO3 = CaCO3.NO3;
            SrCO3.Br = CaCO3.Br;
            SrCO3.CO3 = CaCO3.CO3 - SrCO3.Moles;
            SrCO3.HCO3 = CaCO3.HCO3;
            SrCO3.B = CaCO3.B;
            #endregion

            #region * MgCO3 *
            // Magnesium is the last divalent carbonate. Any carbonate still left waits for sodium,
            // potassium and ammonium carbonate much later in the chain.
            MgCO3.Fraction = 0.103984415667396;
            if (SrCO3.Mg < SrCO3.CO3)
                MgCO3.Moles = SrCO3.Mg;
            else
                MgCO3.Moles = SrCO3.CO3;

            MgCO3.cation = FW.Mg;
            MgCO3.anion = FW.CO3;
            MgCO3.sum = MgCO3.cation + MgCO3.anion;
            MgCO3.ppm = MgCO3.Moles * MgCO3.sum * 1000;
            MgCO3.beta = MgCO3.ppm * MgCO3.Fraction;

            MgCO3.NH4 = SrCO3.NH4;
            MgCO3.Na = SrCO3.Na;
            MgCO3.K = SrCO3.K;
            MgCO3.Mg = SrCO3.Mg - MgCO3.Moles;
            MgCO3.Ca = SrCO3.Ca;
            MgCO3.Sr = SrCO3.Sr;
            MgCO3.Ba = SrCO3.Ba;
            MgCO3.F = SrCO3.F;
            MgCO3.Cl = SrCO3.Cl;
            MgCO3.SO4 = SrCO3.SO4;
            MgCO3.NO3 = SrCO3.NO3;
            MgCO3.Br = SrCO3.Br;
            MgCO3.CO3 = SrCO3.CO3 - MgCO3.Moles;
            MgCO3.HCO3 = SrCO3.HCO3;
            MgCO3.B = SrCO3.B;
            #endregion

            #region * Na2SO4 *
            // Sodium sulfate needs two sodium per sulfate, so sodium is halved for the comparison
            // and doubled when subtracted. Example: Na 0.004 and SO4 0.001 give 0.001 mol, leaving
            // Na 0.002 and SO4 0.
            Na2SO4.Fraction = 0.169414807630133;
            if ((MgCO3.Na / 2) < MgCO3.SO4)
                Na2SO4.Moles = MgCO3.Na / 2;
            else
                Na2SO4.Moles = MgCO3.SO4;

            Na2SO4.cation = FW.Na;
            Na2SO4.anion = FW.SO4;
            // The formula weight counts the sodium weight twice to match the two sodium ions in
            // the salt.
            Na2SO4.sum = 2 * Na2SO4.cation + Na2SO4.anion;
            Na2SO4.ppm = Na2SO4.Moles * Na2SO4.sum * 1000;
            Na2SO4.beta = Na2SO4.ppm * Na2SO4.Fraction;

            Na2SO4.NH4 = MgCO3.NH4;
            // Sodium drops by twice the moles while sulfate drops by the moles once, keeping the
            // two-to-one ratio.
            Na2SO4.Na = MgCO3.Na - (Na2SO4.Moles * 2);
            Na2SO4.K = MgCO3.K;
            Na2SO4.Mg = MgCO3.Mg;
            Na2SO4.Ca = MgCO3.Ca;
            Na2SO4.Sr = MgCO3.Sr;
            Na2SO4.Ba = MgCO3.Ba;
            Na2SO4.F = MgCO3.F;
            Na2SO4.Cl = MgCO3.Cl;
            Na2SO4.SO4 = MgCO3.SO4 - Na2SO4.Moles;
            Na2SO4.NO3 = MgCO3.NO3;
            Na2SO4.Br = MgCO3.Br;
            Na2SO4.CO3 = MgCO3.CO3;
            Na2SO4.HCO3 = MgCO3.HCO3;
            Na2SO4.B = MgCO3.B;
            #endregion

            #region * K2SO4 *
            // Potassium sulfate applies the same two-to-one rule to the sulfate that sodium left.
            K2SO4.f = 0.171271441152641;
            if ((Na2SO4.K / 2) < Na2SO4.SO4)
                K2SO4.mol = Na2SO4.K / 2;
            else
                K2SO4.mol = Na2SO4.SO4;

            K2SO4.cation = FW.K;
            K2SO4.anion = FW.SO4;
            K2SO4.sum = 2 * K2SO4.cation + K2SO4.anion;
            K2SO4.ppm = K2SO4.mol * K2SO4.sum * 1000;
            K2SO4.beta = K2SO4.ppm * K2SO4.f;

            K2SO4.NH4 = Na2SO4.NH4;
            K2SO4.Na = Na2SO4.Na;
            K2SO4.K = Na2SO4.K - (K2SO4.mol * 2);
            K2SO4.Mg = Na2SO4.Mg;
            K2SO4.Ca = Na2SO4.Ca;
            K2SO4.Sr = Na2SO4.Sr;
            K2SO4.Ba = Na2SO4.Ba;
            K2SO4.F = Na2SO4.F;
            K2SO4.Cl = Na2SO4.Cl;
            K2SO4.SO4 = Na2SO4.SO4 - K2SO4.mol;
            K2SO4.NO3 = Na2SO4.NO3;
            K2SO4.Br = Na2SO4.Br;
            K2SO4.CO3 = Na2SO4.CO3;
            K2SO4.HCO3 = Na2SO4.HCO3;
            K2SO4.B = Na2SO4.B;
            #endregion

            #region * NH42SO4 *
            // Ammonium sulfate is the last step that takes sulfate. Any sulfate still left after
            // it stays unassigned and adds nothing to IonPass.SO4.
            NH42SO4.Fraction = 0.175123866716263;
            if ((K2SO4.NH4 / 2) < K2SO4.SO4)
                NH42SO4.Moles = K2SO4.NH4 / 2;
            else
                NH42SO4.Moles = K2SO4.SO4;

            NH42SO4.cation = FW.NH4;
            NH42SO4.anion = FW.SO4;
            NH42SO4.sum = 2 * NH42SO4.cation + NH42SO4.anion;
            NH42SO4.ppm = NH42SO4.Moles * NH42SO4.sum * 1000;
            NH42SO4.beta = NH42SO4.ppm * NH42SO4.Fraction;

            NH42SO4.NH4 = K2SO4.NH4 - (NH42SO4.Moles * 2);
            NH42SO4.Na = K2SO4.Na;
            NH42SO4.K = K2SO4.K;
            NH42SO4.Mg = K2SO4.Mg;
            NH42SO4.Ca = K2SO4.Ca;
            NH42SO4.Sr = K2SO4.Sr;
            NH42SO4.Ba = K2SO4.Ba;
            NH42SO4.F = K2SO4.F;
            NH42SO4.Cl = K2SO4.Cl;
            NH42SO4.SO4 = K2SO4.SO4 - NH42SO4.Moles;
            NH42SO4.NO3 = K2SO4.NO3;
            NH42SO4.Br = K2SO4.Br;
            NH42SO4.CO3 = K2SO4.CO3;
            NH42SO4.HCO3 = K2SO4.HCO3;
            NH42SO4.B = K2SO4.B;
            #endregion

            #region * BaBOH42 *
            // Divalent borates take one cation per two boron, so here boron is halved instead of
            // the cation. Example: Ba 0.0003 and B 0.0004 give the smaller of 0.0003 and 0.0002,
            // which is 0.0002 mol, leaving Ba 0.0001 and B 0.
            BaBOH42.f = 0.25;

            if (NH42SO4.Ba < NH42SO4.B / 2)
                BaBOH42.mol = NH42SO4.Ba;
            else
                BaBOH42.mol = NH42SO4.B / 2;

            BaBOH42.cation = FW.Ba;
            BaBOH42.anion = FW.B;
            // The formula weight counts the boron weight twice, matching the two boron taken per
            // mole.
            BaBOH42.sum = BaBOH42.cation + 2 * BaBOH42.anion;
            BaBOH42.ppm = BaBOH42.mol * BaBOH42.sum * 1000;
            BaBOH42.beta = BaBOH42.ppm * BaBOH42.f;

            BaBOH42.NH4 = NH42SO4.NH4;
            BaBOH42.Na = NH42SO4.Na;
            BaBOH42.K = NH42SO4.K;
            BaBOH42.Mg = NH42SO4.Mg;
            BaBOH42.Ca = NH42SO4.Ca;
            BaBOH42.Sr = NH42SO4.Sr;
            BaBOH42.Ba = NH42SO4.Ba - BaBOH42.mol;
            BaBOH42.F = NH42SO4.F;
            BaBOH42.Cl = NH42SO4.Cl;
            BaBOH42.SO4 = NH42SO4.SO4;
            BaBOH42.NO3 = NH42SO4.NO3;
            BaBOH42.Br = NH42SO4.Br;
            BaBOH42.CO3 = NH42SO4.CO3;
            BaBOH42.HCO3 = NH42SO4.HCO3;
            // Boron drops by twice the moles, the counterpart of halving it in the comparison
            // above.
            BaBOH42.B = NH42SO4.B - (BaBOH42.mol * 2);
            #endregion

            #region * SrBOH42 *
            // Strontium borate uses the boron left after barium borate, with the same one-to-two
            // rule.
            SrBOH42.Fraction = 0.25;

            if (BaBOH42.Sr < BaBOH42.B / 2)
                SrBOH42.Moles = BaBOH42.Sr;
            else
                SrBOH42.Moles = BaBOH42.B / 2;

            SrBOH42.cation = FW.Sr;
            SrBOH42.anion = FW.B;
            SrBOH42.sum = SrBOH42.cation + 2 * SrBOH42.anion;
            SrBOH42.ppm = SrBOH42.Moles * SrBOH42.sum * 1000;
            SrBOH42.beta = SrBOH42.ppm * SrBOH42.Fraction;

            SrBOH42.NH4 = BaBOH42.NH4;
            SrBOH42.Na = BaBOH42.Na;
            SrBOH42.K = BaBOH42.K;
            SrBOH42.Mg = BaBOH42.Mg;
            SrBOH42.Ca = BaBOH42.Ca;
            // NH42SO4.Sr holds the same value as BaBOH42.Sr, because the barium borate step copies
            // strontium unchanged.
            SrBOH42.Sr = NH42SO4.Sr - SrBOH42.Moles;
            SrBOH42.Ba = BaBOH42.Ba;
            SrBOH42.F = BaBOH42.F;
            SrBOH42.Cl = BaBOH42.Cl;
            SrBOH42.SO4 = BaBOH42.SO4;
            SrBOH42.NO3 = BaBOH42.NO3;
            SrBOH42.Br = BaBOH42.Br;
            SrBOH42.CO3 = BaBOH42.CO3;
            SrBOH42.HCO3 = BaBOH42.HCO3;
            SrBOH42.B = BaBOH42.B - (SrBOH42.Moles * 2);
            #endregion

            #region * CaBOH42 *
            // Calcium borate takes boron after barium and strontium have had theirs.
            CaBOH42.f = 0.25;

            if (SrBOH42.Ca < SrBOH42.B / 2)
                CaBOH42.mol = SrBOH42.Ca;
            else
                CaBOH42.mol = SrBOH42.B / 2;

            CaBOH42.cation = FW.Ca;
            CaBOH42.anion = FW.B;
            CaBOH42.sum = CaBOH42.cation + 2 * CaBOH42.anion;
            CaBOH42.ppm = CaBOH42.mol * CaBOH42.sum * 1000;
            CaBOH42.beta = CaBOH42.ppm * CaBOH42.f;

            CaBOH42.NH4 = SrBOH42.NH4;
            CaBOH42.Na = SrBOH42.Na;
            CaBOH42.K = SrBOH42.K;
            CaBOH42.Mg = SrBOH42.Mg;
            CaBOH42.Ca = SrBOH42.Ca - CaBOH42.mol;
            CaBOH42.Sr = SrBOH42.Sr;
            CaBOH42.Ba = SrBOH42.Ba;
            CaBOH42.F = SrBOH42.F;
            CaBOH42.Cl = SrBOH42.Cl;
            CaBOH42.SO4 = SrBOH42.SO4;
            CaBOH42.NO3 = SrBOH42.NO3;
            CaBOH42.Br = SrBOH42.Br;
            CaBOH42.CO3 = SrBOH42.CO3;
            CaBOH42.HCO3 = SrBOH42.HCO3;
            CaBOH42.B = SrBOH42.B - (CaBOH42.mol * 2);
            #endregion

            #region * MgBOH42 *
            // Magnesium borate is the last divalent borate. The boron it leaves goes to the
            // sodium, potassium and ammonium borates later.
            MgBOH42.Fraction = 0.25;

            if (CaBOH42.Mg < CaBOH42.B / 2)
                MgBOH42.Moles = CaBOH42.Mg;
            else
                MgBOH42.Moles = CaBOH42.B / 2;

            MgBOH42.cation = FW.Mg;
            MgBOH42.anion = FW.B;
            MgBOH42.sum = MgBOH42.cation + 2 * MgBOH42.anion;
            MgBOH42.ppm = MgBOH42.Moles * MgBOH42.sum * 1000;
            MgBOH42.beta = MgBOH42.ppm * MgBOH42.Fraction;

            MgBOH42.NH4 = CaBOH42.NH4;
            MgBOH42.Na = CaBOH42.Na;
            MgBOH42.K = CaBOH42.K;
            MgBOH42.Mg = CaBOH42.Mg - MgBOH42.Moles;
            MgBOH42.Ca = CaBOH42.Ca;
            MgBOH42.Sr = CaBOH42.Sr;
            MgBOH42.Ba = CaBOH42.Ba;
            MgBOH42.F = CaBOH42.F;
            MgBOH42.Cl = CaBOH42.Cl;
            MgBOH42.SO4 = CaBOH42.SO4;
            MgBOH42.NO3 = CaBOH42.NO3;
            MgBOH42.Br = CaBOH42.Br;
            MgBOH42.CO3 = CaBOH42.CO3;
            MgBOH42.HCO3 = CaBOH42.HCO3;
            MgBOH42.B = CaBOH42.B - (MgBOH42.Moles * 2);
            #endregion

            #region * BaCl2 *
            // Chlorides pair one divalent cation with two chloride, so chloride is halved in the
            // comparison and doubled in the subtraction. The chloride amount still includes the
            // bromide folded in at the start.
            BaCl2.f = 0.330351690196501;

            if (MgBOH42.Ba < (MgBOH42.Cl / 2))
                BaCl2.mol = MgBOH42.Ba;
            else
                BaCl2.mol = MgBOH42.Cl / 2;

            BaCl2.cation = FW.Ba;
            BaCl2.anion = FW.Cl;
            // The formula weight uses the chloride weight twice, including for the bromide share
            // of the chloride amount.
            BaCl2.sum = BaCl2.cation + 2 * BaCl2.anion;
            BaCl2.ppm = BaCl2.mol * BaCl2.sum * 1000;
            BaCl2.beta = BaCl2.ppm * BaCl2.f;

            BaCl2.NH4 = MgBOH42.NH4;
            BaCl2.Na = MgBOH42.Na;
            BaCl2.K = MgBOH42.K;
            BaCl2.Mg = MgBOH42.Mg;
            BaCl2.Ca = MgBOH42.Ca;
            BaCl2.Sr = MgBOH42.Sr;
            BaCl2.Ba = MgBOH42.Ba - BaCl2.mol;
            BaCl2.F = MgBOH42.F;
            BaCl2.Cl = MgBOH42.Cl - (BaCl2.mol * 2);
            BaCl2.SO4 = MgBOH42.SO4;
            BaCl2.NO3 = MgBOH42.NO3;
            BaCl2.Br = MgBOH42.Br;
            BaCl2.CO3 = MgBOH42.CO3;
            BaCl2.HCO3 = MgBOH42.HCO3;
            BaCl2.B = MgBOH42.B;
            #endregion

            #region * SrCl2 *
            // Strontium chloride works on the chloride that barium chloride left.
            SrCl2.Fraction = 0.331520476135338;

            if (BaCl2.Sr < BaCl2.Cl / 2)
                SrCl2.Moles = BaCl2.Sr;
            else
                SrCl2.Moles = BaCl2.Cl / 2;

            SrCl2.cation = FW.Sr;
            SrCl2.anion = FW.Cl;
            SrCl2.sum = SrCl2.cation + 2 * SrCl2.anion;
            SrCl2.ppm = SrCl2.Moles * SrCl2.sum * 1000;
            SrCl2.beta = SrCl2.ppm * SrCl2.Fraction;

            SrCl2.NH4 = BaCl2.NH4;
            SrCl2.Na = BaCl2.Na;
            SrCl2.K = BaCl2.K;
            SrCl2.Mg = BaCl2.Mg;
            SrCl2.Ca = BaCl2.Ca;
            SrCl2.Sr = BaCl2.Sr - SrCl2.Moles;
            SrCl2.Ba = BaCl2.Ba;
            SrCl2.F = BaCl2.F;
            SrCl2.Cl = BaCl2.Cl - (SrCl2.Moles * 2);
            SrCl2.SO4 = BaCl2.SO4;
            SrCl2.NO3 = BaCl2.NO3;
            SrCl2.Br = BaCl2.Br;
            SrCl2.CO3 = BaCl2.CO3;
            SrCl2.HCO3 = BaCl2.HCO3;
            SrCl2.B = BaCl2.B;
            #endregion

            #region * CaCl2 *
            // Calcium chloride comes third in the chloride order, after barium and strontium.
            CaCl2.f = 0.331588036342446;
            if (SrCl2.Ca < SrCl2.Cl / 2)
                CaCl2.mol = SrCl2.Ca;
            else
                CaCl2.mol = SrCl2.Cl / 2;

            CaCl2.cation = FW.Ca;
            CaCl2.anion = FW.Cl;
            CaCl2.sum = CaCl2.cation + 2 * CaCl2.anion;
            CaCl2.ppm = CaCl2.mol * CaCl2.sum * 1000;
            CaCl2.beta = CaCl2.ppm * CaCl2.f;

            CaCl2.NH4 = SrCl2.NH4;
            CaCl2.Na = SrCl2.Na;
            CaCl2.K = SrCl2.K;
            CaCl2.Mg = SrCl2.Mg;
            CaCl2.Ca = SrCl2.Ca - CaCl2.mol;
            CaCl2.Sr = SrCl2.Sr;
            CaCl2.Ba = SrCl2.Ba;
            CaCl2.F = SrCl2.F;
            CaCl2.Cl = SrCl2.Cl - (CaCl2.mol * 2);
            CaCl2.SO4 = SrCl2.SO4;
            CaCl2.NO3 = SrCl2.NO3;
            CaCl2.Br = SrCl2.Br;
            CaCl2.CO3 = SrCl2.CO3;
            CaCl2.HCO3 = SrCl2.HCO3;
            CaCl2.B = SrCl2.B;
            #endregion

            #region * MgCl2 *
            // Magnesium chloride closes the divalent chlorides. The chloride left goes to NaCl,
            // KCl and NH4Cl later.
            MgCl2.Fraction = 0.333857497100161;
            if (CaCl2.Mg < CaCl2.Cl / 2)
                MgCl2.Moles = CaCl2.Mg;
            else
                MgCl2.Moles = CaCl2.Cl / 2;

            MgCl2.cation = FW.Mg;
            MgCl2.anion = FW.Cl;
            MgCl2.sum = MgCl2.cation + 2 * MgCl2.anion;
            MgCl2.ppm = MgCl2.Moles * MgCl2.sum * 1000;
            MgCl2.beta = MgCl2.ppm * MgCl2.Fraction;

            MgCl2.NH4 = CaCl2.NH4;
            MgCl2.Na = CaCl2.Na;
            MgCl2.K = CaCl2.K;
            MgCl2.Mg = CaCl2.Mg - MgCl2.Moles;
            MgCl2.Ca = CaCl2.Ca;
            MgCl2.Sr = CaCl2.Sr;
            MgCl2.Ba = CaCl2.Ba;
            MgCl2.F = CaCl2.F;
            MgCl2.Cl = CaCl2.Cl - (MgCl2.Moles * 2);
            MgCl2.SO4 = CaCl2.SO4;
            MgCl2.NO3 = CaCl2.NO3;
            MgCl2.Br = CaCl2.Br;
            MgCl2.CO3 = CaCl2.CO3;
            MgCl2.HCO3 = CaCl2.HCO3;
            MgCl2.B = CaCl2.B;
            #endregion

            #region * BaF2 *
            // Fluorides pair one divalent cation with two fluoride, in the order barium, calcium,
            // strontium, magnesium. Each step sees only the cations left after sulfates,
            // carbonates, borates and chlorides.
            BaF2.f = 0.34604664271239;

            if (MgCl2.Ba < MgCl2.F / 2)
                BaF2.mol = MgCl2.Ba;
            else
                BaF2.mol = MgCl2.F / 2;

            BaF2.cation = FW.Ba;
            BaF2.anion = FW.F;
            BaF2.sum = BaF2.cation + 2 * BaF2.anion;
            BaF2.ppm = BaF2.mol * BaF2.sum * 1000;
            BaF2.beta = BaF2.ppm * BaF2.f;

            BaF2.NH4 = MgCl2.NH4;
            BaF2.Na = MgCl2.Na;
            BaF2.K = MgCl2.K;
            BaF2.Mg = MgCl2.Mg;
            BaF2.Ca = MgCl2.Ca;
            BaF2.Sr = MgCl2.Sr;
            BaF2.Ba = MgCl2.Ba - BaF2.mol;
            BaF2.F = MgCl2.F - (BaF2.mol * 2);
            BaF2.Cl = MgCl2.Cl;
            BaF2.SO4 = MgCl2.SO4;
            BaF2.NO3 = MgCl2.NO3;
            BaF2.Br = MgCl2.Br;
            BaF2.CO3 = MgCl2.CO3;
            BaF2.HCO3 = MgCl2.HCO3;
            BaF2.B = MgCl2.B;
            #endregion

            #region *CaF2 *
            // Calcium fluoride draws on the fluoride barium left, and its calcium is whatever
            // calcium chloride did not take.
            CaF2.f = 0.347165997781353;

            if (BaF2.Ca < BaF2.F / 2)
                CaF2.mol = BaF2.Ca;
            else
                CaF2.mol = BaF2.F / 2;

            CaF2.cation = FW.Ca;
            CaF2.anion = FW.F;
            CaF2.sum = CaF2.cation + 2 * CaF2.anion;
            CaF2.ppm = CaF2.mol * CaF2.sum * 1000;
            CaF2.beta = CaF2.ppm * CaF2.f;

            CaF2.NH4 = BaF2.NH4;
            CaF2.Na = BaF2.Na;
            CaF2.K = BaF2.K;
            CaF2.Mg = BaF2.Mg;
            CaF2.Ca = BaF2.Ca - CaF2.mol;
            CaF2.Sr = BaF2.Sr;
            CaF2.Ba = BaF2.Ba;
            CaF2.F = BaF2.F - (CaF2.mol * 2);
            CaF2.Cl = BaF2.Cl;
            CaF2.SO4 = BaF2.SO4;
            CaF2.NO3 = BaF2.NO3;
            CaF2.Br = BaF2.Br;
            CaF2.CO3 = BaF2.CO3;
            CaF2.HCO3 = BaF2.HCO3;
            CaF2.B = BaF2.B;
            #endregion

            #region * SrF2 *
            // Moles and Fraction here play the roles that mol and f play in the barium and calcium
            // fluoride types.
            SrF2.Fraction = 0.34729908630964;

            // Strontium fluoride draws on the fluoride left after calcium fluoride.
            if (CaF2.Sr < CaF2.F / 2)
                SrF2.Moles = CaF2.Sr;
            else
                SrF2.Moles = CaF2.F / 2;

            SrF2.cation = FW.Sr;
            SrF2.anion = FW.F;

            SrF2.sum = SrF2.cation + 2 * SrF2.anion;
            SrF2.ppm = SrF2.Moles * SrF2.sum * 1000;
            SrF2.beta = SrF2.ppm * SrF2.Fraction;

            SrF2.NH4 = CaF2.NH4;
            SrF2.Na = CaF2.Na;
            SrF2.K = CaF2.K;
            SrF2.Mg = CaF2.Mg;
            SrF2.Ca = CaF2.Ca;
            SrF2.Sr = CaF2.Sr - SrF2.Moles;
            SrF2.Ba = CaF2.Ba;
            SrF2.F = CaF2.F - (SrF2.Moles * 2);
            SrF2.Cl = CaF2.Cl;
            SrF2.SO4 = CaF2.SO4;
            SrF2.NO3 = CaF2.NO3;
            SrF2.Br = CaF2.Br;
            SrF2.CO3 = CaF2.CO3;
            SrF2.HCO3 = CaF2.HCO3;
            SrF2.B = CaF2.B;
            #endregion

            #region * MgF2 *
            // Magnesium fluoride is the last divalent fluoride. The fluoride it leaves goes to
            // NaF, KF and NH4F.
            MgF2.Fraction = 0.34914401253515;

            if (SrF2.Mg < SrF2.F / 2)
                MgF2.Moles = SrF2.Mg;
            else
                MgF2.Moles = SrF2.F / 2;

            MgF2.cation = FW.Mg;
            MgF2.anion = FW.F;
            MgF2.sum = MgF2.cation + 2 * MgF2.anion;
            MgF2.ppm = MgF2.Moles * MgF2.sum * 1000;
            MgF2.beta = MgF2.ppm * MgF2.Fraction;

            MgF2.NH4 = SrF2.NH4;
            MgF2.Na = SrF2.Na;
            MgF2.K = SrF2.K;
            MgF2.Mg = SrF2.Mg - MgF2.Moles;
            MgF2.Ca = SrF2.Ca;
            MgF2.Sr = SrF2.Sr;
            MgF2.Ba = SrF2.Ba;
            MgF2.F = SrF2.F - (MgF2.Moles * 2);
            MgF2.Cl = SrF2.Cl;
            MgF2.SO4 = SrF2.SO4;
            MgF2.NO3 = SrF2.NO3;
            MgF2.Br = SrF2.Br;
            MgF2.CO3 = SrF2.CO3;
            MgF2.HCO3 = SrF2.HCO3;
            MgF2.B = SrF2.B;
            #endregion

            #region * BaHCO32 *
            // Bicarbonates take one divalent cation per two bicarbonate, so the bicarbonate supply
            // is halved in the comparison. The formula weight counts the bicarbonate weight twice.
            BaHCO32.f = 0.375194888969121;

            if (MgF2.Ba < MgF2.HCO3 / 2)
                BaHCO32.mol = MgF2.Ba;
            else
                BaHCO32.mol = MgF2.HCO3 / 2;

            BaHCO32.cation = FW.Ba;
            BaHCO32.anion = FW.HCO3;
            BaHCO32.sum = BaHCO32.cation + 2 * BaHCO32.anion;
            BaHCO32.ppm = BaHCO32.mol * BaHCO32.sum * 1000;
            BaHCO32.beta = BaHCO32.ppm * BaHCO32.f;

            BaHCO32.NH4 = MgF2.NH4;
            BaHCO32.Na = MgF2.Na;
            BaHCO32.K = MgF2.K;
            BaHCO32.Mg = MgF2.Mg;
            BaHCO32.Ca = MgF2.Ca;
            BaHCO32.Sr = MgF2.Sr;
            BaHCO32.Ba = MgF2.Ba - BaHCO32.mol;
            BaHCO32.F = MgF2.F;
            BaHCO32.Cl = MgF2.Cl;
            BaHCO32.SO4 = MgF2.SO4;
            BaHCO32.NO3 = MgF2.NO3;
            BaHCO32.Br = MgF2.Br;
            BaHCO32.CO3 = MgF2.CO3;
            BaHCO32.HCO3 = MgF2.HCO3 - (BaHCO32.mol * 2);
            BaHCO32.B = MgF2.B;
            #endregion

            #region * CaHCO32 *
            // Calcium bicarbonate takes bicarbonate after barium, using the calcium left from
            // every earlier calcium salt.
            CaHCO32.f = 0.3760714086119;

            if (BaHCO32.Ca < BaHCO32.HCO3 / 2)
                CaHCO32.mol = BaHCO32.Ca;
            else
                CaHCO32.mol = BaHCO32.HCO3 / 2;

            CaHCO32.cation = FW.Ca;
            CaHCO32.anion = FW.HCO3;
            CaHCO32.sum = CaHCO32.cation + 2 * CaHCO32.anion;
            CaHCO32.ppm = CaHCO32.mol * CaHCO32.sum * 1000;
            CaHCO32.beta = CaHCO32.ppm * CaHCO32.f;

            CaHCO32.NH4 = BaHCO32.NH4;
            CaHCO32.Na = BaHCO32.Na;
            CaHCO32.K = BaHCO32.K;
            CaHCO32.Mg = BaHCO32.Mg;
            CaHCO32.Ca = BaHCO32.Ca - CaHCO32.mol;
            CaHCO32.Sr = BaHCO32.Sr;
            CaHCO32.Ba = BaHCO32.Ba;
            CaHCO32.F = BaHCO32.F;
            CaHCO32.Cl = BaHCO32.Cl;
            CaHCO32.SO4 = BaHCO32.SO4;
            CaHCO32.NO3 = BaHCO32.NO3;
            CaHCO32.Br = BaHCO32.Br;
            CaHCO32.CO3 = BaHCO32.CO3;
            CaHCO32.HCO3 = BaHCO32.HCO3 - (CaHCO32.mol * 2);
            CaHCO32.B = BaHCO32.B;
            #endregion

            #region * SrHCO32 *
            // Strontium bicarbonate comes third, after barium and calcium bicarbonate.
            SrHCO32.Fraction = 0.37619680754775;

            if (CaHCO32.Sr < CaHCO32.HCO3 / 2)
                SrHCO32.Moles = CaHCO32.Sr;
            else
                SrHCO32.Moles = CaHCO32.HCO3 / 2;

            SrHCO32.cation = FW.Sr;
            SrHCO32.anion = FW.HCO3;
            SrHCO32.sum = SrHCO32.cation + 2 * SrHCO32.anion;
            SrHCO32.ppm = SrHCO32.Moles * SrHCO32.sum * 1000;
            SrHCO32.beta = SrHCO32.ppm * SrHCO32.Fraction;

            SrHCO32.NH4 = CaHCO32.NH4;
            SrHCO32.Na = CaHCO32.Na;
            SrHCO32.K = CaHCO32.K;
            SrHCO32.Mg = CaHCO32.Mg;
            SrHCO32.Ca = CaHCO32.Ca;
            SrHCO32.Sr = CaHCO32.Sr - SrHCO32.Moles;
            SrHCO32.Ba = CaHCO32.Ba;
            SrHCO32.F = CaHCO32.F;
            SrHCO32.Cl = CaHCO32.Cl;
            SrHCO32.SO4 = CaHCO32.SO4;
            SrHCO32.NO3 = CaHCO32.NO3;
            SrHCO32.Br = CaHCO32.Br;
            SrHCO32.CO3 = CaHCO32.CO3;
            SrHCO32.HCO3 = CaHCO32.HCO3 - (SrHCO32.Moles * 2);
            SrHCO32.B = CaHCO32.B;
            #endregion

            #region * MgHCO32 *
            // Magnesium bicarbonate leaves the bicarbonate that NaHCO3, KHCO3 and NH4HCO3 share
            // later.
            MgHCO32.Fraction = 0.378203190521338;

            if (SrHCO32.Mg < SrHCO32.HCO3 / 2)
                MgHCO32.Moles = SrHCO32.Mg;
            else
                MgHCO32.Moles = SrHCO32.HCO3 / 2;

            MgHCO32.cation = FW.Mg;
            MgHCO32.anion = FW.HCO3;
            MgHCO32.sum = MgHCO32.cation + 2 * MgHCO32.anion;
            MgHCO32.ppm = MgHCO32.Moles * MgHCO32.sum * 1000;
            MgHCO32.beta = MgHCO32.ppm * MgHCO32.Fraction;

            MgHCO32.NH4 = SrHCO32.NH4;
            MgHCO32.Na = SrHCO32.Na;
            MgHCO32.K = SrHCO32.K;
            MgHCO32.Mg = SrHCO32.Mg - MgHCO32.Moles;
            MgHCO32.Ca = SrHCO32.Ca;
            MgHCO32.Sr = SrHCO32.Sr;
            MgHCO32.Ba = SrHCO32.Ba;
            MgHCO32.F = SrHCO32.F;
            MgHCO32.Cl = SrHCO32.Cl;
            MgHCO32.SO4 = SrHCO32.SO4;
            MgHCO32.NO3 = SrHCO32.NO3;
            MgHCO32.Br = SrHCO32.Br;
            MgHCO32.CO3 = SrHCO32.CO3;
            MgHCO32.HCO3 = SrHCO32.HCO3 - (MgHCO32.Moles * 2);
            MgHCO32.B = SrHCO32.B;
            #endregion

            #region * BaNO32 *
            // Nitrates take one divalent cation per two nitrate. They are the last divalent salts,
            // so each cation here gets only what all earlier steps left.
            BaNO32.f = 0.479291377519694;

            if (MgHCO32.Ba < MgHCO32.NO3 / 2)
                BaNO32.mol = MgHCO32.Ba;
            else
                BaNO32.mol = MgHCO32.NO3 / 2;

            BaNO32.cation = FW.Ba;
            BaNO32.anion = FW.NO3;
            BaNO32.sum = BaNO32.cation + 2 * BaNO32.anion;
            BaNO32.ppm = BaNO32.mol * BaNO32.sum * 1000;
            BaNO32.beta = BaNO32.ppm * BaNO32.f;

            BaNO32.NH4 = MgHCO32.NH4;
            BaNO32.Na = MgHCO32.Na;
            BaNO32.K = MgHCO32.K;
            BaNO32.Mg = MgHCO32.Mg;
            BaNO32.Ca = MgHCO32.Ca;
            BaNO32.Sr = MgHCO32.Sr;
            BaNO32.Ba = MgHCO32.Ba - BaNO32.mol;
            BaNO32.F = MgHCO32.F;
            BaNO32.Cl = MgHCO32.Cl;
            BaNO32.SO4 = MgHCO32.SO4;
            BaNO32.NO3 = MgHCO32.NO3 - (BaNO32.mol * 2);
            BaNO32.Br = MgHCO32.Br;
            BaNO32.CO3 = MgHCO32.CO3;
            BaNO32.HCO3 = MgHCO32.HCO3;
            BaNO32.B = MgHCO32.B;
            #endregion

            #region * CaNO32 *
            // Calcium nitrate follows barium nitrate and uses the nitrate left by it.
            CaNO32.f = 0.480691381543412;

            if (BaNO32.Ca < BaNO32.NO3 / 2)
                CaNO32.mol = BaNO32.Ca;
            else
                CaNO32.mol = BaNO32.NO3 / 2;

            CaNO32.cation = FW.Ca;
            CaNO32.anion = FW.NO3;
            CaNO32.sum = CaNO32.cation + 2 * CaNO32.anion;
            CaNO32.ppm = CaNO32.mol * CaNO32.sum * 1000;
            CaNO32.beta = CaNO32.ppm * CaNO32.f;

            CaNO32.NH4 = BaNO32.NH4;
            CaNO32.Na = BaNO32.Na;
            CaNO32.K = BaNO32.K;
            CaNO32.Mg = BaNO32.Mg;
            CaNO32.Ca = BaNO32.Ca - CaNO32.mol;
            CaNO32.Sr = BaNO32.Sr;
            CaNO32.Ba = BaNO32.Ba;
            CaNO32.F = BaNO32.F;
            CaNO32.Cl = BaNO32.Cl;
            CaNO32.SO4 = BaNO32.SO4;
            CaNO32.NO3 = BaNO32.NO3 - (CaNO32.mol * 2);
            CaNO32.Br = BaNO32.Br;
            CaNO32.CO3 = BaNO32.CO3;
            CaNO32.HCO3 = BaNO32.HCO3;
            CaNO32.B = BaNO32.B;
            #endregion

            #region * SrNO32 *
            // Strontium nitrate uses the strontium left after every earlier strontium salt.
            SrNO32.Fraction = 0.480823454128735;

            if (CaNO32.Sr < CaNO32.NO3 / 2)
                SrNO32.Moles = CaNO32.Sr;
            else
                SrNO32.Moles = CaNO32.NO3 / 2;

            SrNO32.cation = FW.Sr;
            SrNO32.anion = FW.NO3;
            SrNO32.sum = SrNO32.cation + 2 * SrNO32.anion;
            SrNO32.ppm = SrNO32.Moles * SrNO32.sum * 1000;
            SrNO32.beta = SrNO32.ppm * SrNO32.Fraction;

            SrNO32.NH4 = CaNO32.NH4;
            SrNO32.Na = CaNO32.Na;
            SrNO32.K = CaNO32.K;
            SrNO32.Mg = CaNO32.Mg;
            SrNO32.Ca = CaNO32.Ca;
            SrNO32.Sr = CaNO32.Sr - SrNO32.Moles;
            SrNO32.Ba = CaNO32.Ba;
            SrNO32.F = CaNO32.F;
            SrNO32.Cl = CaNO32.Cl;
            SrNO32.SO4 = CaNO32.SO4;
            SrNO32.NO3 = CaNO32.NO3 - (SrNO32.Moles * 2);
            SrNO32.Br = CaNO32.Br;
            SrNO32.CO3 = CaNO32.CO3;
            SrNO32.HCO3 = CaNO32.HCO3;
            SrNO32.B = CaNO32.B;
            #endregion

            #region * MgNO32 *
            // After magnesium nitrate, any divalent cation still left goes into no later salt and
            // counts in no IonPass numerator.
            MgNO32.Fraction = 0.484276808980454;

            if (SrNO32.Mg < SrNO32.NO3 / 2)
                MgNO32.Moles = SrNO32.Mg;
            else
                MgNO32.Moles = SrNO32.NO3 / 2;

            MgNO32.cation = FW.Mg;
            MgNO32.anion = FW.NO3;
            MgNO32.sum = MgNO32.cation + 2 * MgNO32.anion;
            MgNO32.ppm = MgNO32.Moles * MgNO32.sum * 1000;
            MgNO32.beta = MgNO32.ppm * MgNO32.Fraction;

            MgNO32.NH4 = SrNO32.NH4;
            MgNO32.Na = SrNO32.Na;
            MgNO32.K = SrNO32.K;
            MgNO32.Mg = SrNO32.Mg - MgNO32.Moles;
            MgNO32.Ca = SrNO32.Ca;
            MgNO32.Sr = SrNO32.Sr;
            MgNO32.Ba = SrNO32.Ba;
            MgNO32.F = SrNO32.F;
            MgNO32.Cl = SrNO32.Cl;
            MgNO32.SO4 = SrNO32.SO4;
            MgNO32.NO3 = SrNO32.NO3 - (MgNO32.Moles * 2);
            MgNO32.Br = SrNO32.Br;
            MgNO32.CO3 = SrNO32.CO3;
            MgNO32.HCO3 = SrNO32.HCO3;
            MgNO32.B = SrNO32.B;
            #endregion

            #region * Na2CO3 *
            // Sodium carbonate comes after all the divalent salts, so sodium only gets the
            // carbonate that barium, calcium, strontium and magnesium left. Two sodium per
            // carbonate: sodium is halved in the comparison and doubled in the subtraction.
            Na2CO3.Fraction = 0.658653129215105;

            if ((MgNO32.Na / 2) < MgNO32.CO3)
                Na2CO3.Moles = MgNO32.Na / 2;
            else
                Na2CO3.Moles = MgNO32.CO3;

            Na2CO3.cation = FW.Na;
            Na2CO3.anion = FW.CO3;
            Na2CO3.sum = 2 * Na2CO3.cation + Na2CO3.anion;
            Na2CO3.ppm = Na2CO3.Moles * Na2CO3.sum * 1000;
            Na2CO3.beta = Na2CO3.ppm * Na2CO3.Fraction;

            Na2CO3.NH4 = MgNO32.NH4;
            Na2CO3.Na = MgNO32.Na - (Na2CO3.Moles * 2);
            Na2CO3.K = MgNO32.K;
            Na2CO3.Mg = MgNO32.Mg;
            Na2CO3.Ca = MgNO32.Ca;
            Na2CO3.Sr = MgNO32.Sr;
            Na2CO3.Ba = MgNO32.Ba;
            Na2CO3.F = MgNO32.F;
            Na2CO3.Cl = MgNO32.Cl;
            Na2CO3.SO4 = MgNO32.SO4;
            Na2CO3.NO3 = MgNO32.NO3;
            Na2CO3.Br = MgNO32.Br;
            Na2CO3.CO3 = MgNO32.CO3 - Na2CO3.Moles;
            Na2CO3.HCO3 = MgNO32.HCO3;
            Na2CO3.B = MgNO32.B;
            #endregion

            #region * K2CO3 *
            // Potassium carbonate applies the same two-to-one rule to the carbonate that sodium
            // carbonate left.
            K2CO3.f = 0.843372373754485;

            if ((Na2CO3.K / 2) < Na2CO3.CO3)
                K2CO3.mol = Na2CO3.K / 2;
            else
                K2CO3.mol = Na2CO3.CO3;

            K2CO3.cation = FW.K;
            K2CO3.anion = FW.CO3;
            K2CO3.sum = 2 * K2CO3.cation + K2CO3.anion;
            K2CO3.ppm = K2CO3.mol * K2CO3.sum * 1000;
            K2CO3.beta = K2CO3.ppm * K2CO3.f;

            K2CO3.NH4 = Na2CO3.NH4;
            K2CO3.Na = Na2CO3.Na;
            K2CO3.K = Na2CO3.K - (K2CO3.mol * 2);
            K2CO3.Mg = Na2CO3.Mg;
            K2CO3.Ca = Na2CO3.Ca;
            K2CO3.Sr = Na2CO3.Sr;
            K2CO3.Ba = Na2CO3.Ba;
            K2CO3.F = Na2CO3.F;
            K2CO3.Cl = Na2CO3.Cl;
            K2CO3.SO4 = Na2CO3.SO4;
            K2CO3.NO3 = Na2CO3.NO3;
            K2CO3.Br = Na2CO3.Br;
            K2CO3.CO3 = Na2CO3.CO3 - K2CO3.mol;
            K2CO3.HCO3 = Na2CO3.HCO3;
            K2CO3.B = Na2CO3.B;
            #endregion

            #region * NaBOH4 *
            // The monovalent borates pair one cation with one boron, so neither side is scaled.
            // Example: Na 0.002 and B 0.0005 give 0.0005 mol, leaving Na 0.0015 and B 0.
            NaBOH4.Fraction = 0.88;

            if (K2CO3.Na < K2CO3.B)
                NaBOH4.Moles = K2CO3.Na;
            else
                NaBOH4.Moles = K2CO3.B;

            NaBOH4.cation = FW.Na;
            NaBOH4.anion = FW.B;
            NaBOH4.sum = NaBOH4.cation + NaBOH4.anion;
            NaBOH4.ppm = NaBOH4.Moles * NaBOH4.sum * 1000;
            NaBOH4.beta = NaBOH4.ppm * NaBOH4.Fraction;

            NaBOH4.NH4 = K2CO3.NH4;
            NaBOH4.Na = K2CO3.Na - NaBOH4.Moles;
            NaBOH4.K = K2CO3.K;
            NaBOH4.Mg = K2CO3.Mg;
            NaBOH4.Ca = K2CO3.Ca;
            NaBOH4.Sr = K2CO3.Sr;
            NaBOH4.Ba = K2CO3.Ba;
            NaBOH4.F = K2CO3.F;
            NaBOH4.Cl = K2CO3.Cl;
            NaBOH4.SO4 = K2CO3.SO4;
            NaBOH4.NO3 = K2CO3.NO3;
            NaBOH4.Br = K2CO3.Br;
            NaBOH4.CO3 = K2CO3.CO3;
            NaBOH4.HCO3 = K2CO3.HCO3;
            NaBOH4.B = K2CO3.B - NaBOH4.Moles;
            #endregion

            #region * KBOH4 *
            // Potassium borate uses the boron left after sodium borate.
            KBOH4.f = 0.89;

            if (NaBOH4.K < NaBOH4.B)
                KBOH4.mol = NaBOH4.K;
            else
                KBOH4.mol = NaBOH4.B;

            KBOH4.cation = FW.K;
            KBOH4.anion = FW.B;
            KBOH4.sum = KBOH4.cation + KBOH4.anion;
            KBOH4.ppm = KBOH4.mol * KBOH4.sum * 1000;
            KBOH4.beta = KBOH4.ppm * KBOH4.f;

            KBOH4.NH4 = NaBOH4.NH4;
            KBOH4.Na = NaBOH4.Na;
            KBOH4.K = NaBOH4.K - KBOH4.mol;
            KBOH4.Mg = NaBOH4.Mg;
            KBOH4.Ca = NaBOH4.Ca;
            KBOH4.Sr = NaBOH4.Sr;
            KBOH4.Ba = NaBOH4.Ba;
            KBOH4.F = NaBOH4.F;
            KBOH4.Cl = NaBOH4.Cl;
            KBOH4.SO4 = NaBOH4.SO4;
            KBOH4.NO3 = NaBOH4.NO3;
            KBOH4.Br = NaBOH4.Br;
            KBOH4.CO3 = NaBOH4.CO3;
            KBOH4.HCO3 = NaBOH4.HCO3;
            KBOH4.B = NaBOH4.B - KBOH4.mol;
            #endregion

            #region * NH4BOH4 *
            // Ammonium borate is the last step that takes boron. Boron still left after it counts
            // in no IonPass.B numerator.
            NH4BOH4.Fraction = 0.97;

            if (KBOH4.NH4 < KBOH4.B)
                NH4BOH4.Moles = KBOH4.NH4;
            else
                NH4BOH4.Moles = KBOH4.B;

            NH4BOH4.cation = FW.NH4;
            NH4BOH4.anion = FW.B;
            NH4BOH4.sum = NH4BOH4.cation + NH4BOH4.anion;
            NH4BOH4.ppm = NH4BOH4.Moles * NH4BOH4.sum * 1000;
            NH4BOH4.beta = NH4BOH4.ppm * NH4BOH4.Fraction;

            NH4BOH4.NH4 = KBOH4.NH4 - NH4BOH4.Moles;
            NH4BOH4.Na = KBOH4.Na;
            NH4BOH4.K = KBOH4.K;
            NH4BOH4.Mg = KBOH4.Mg;
            NH4BOH4.Ca = KBOH4.Ca;
            NH4BOH4.Sr = KBOH4.Sr;
            NH4BOH4.Ba = KBOH4.Ba;
            NH4BOH4.F = KBOH4.F;
            NH4BOH4.Cl = KBOH4.Cl;
            NH4BOH4.SO4 = KBOH4.SO4;
            NH4BOH4.NO3 = KBOH4.NO3;
            NH4BOH4.Br = KBOH4.Br;
            NH4BOH4.CO3 = KBOH4.CO3;
            NH4BOH4.HCO3 = KBOH4.HCO3;
            NH4BOH4.B = KBOH4.B - NH4BOH4.Moles;
            #endregion

            #region * NaCl *
            // With a constant of 1, NaCl's beta equals its ppm, so sodium chloride pulls Beta
            // toward 1 in proportion to its share of the total ppm.
            NaCl.Fraction = 1;

            // Example: Na 0.0015 and Cl 0.001 left give 0.001 mol, leaving Na 0.0005 for the
            // bicarbonate, fluoride and nitrate steps and no chloride for KCl or NH4Cl.
            if (NH4BOH4.Na < NH4BOH4.Cl)
                NaCl.Moles = NH4BOH4.Na;
            else
                NaCl.Moles = NH4BOH4.Cl;

            NaCl.cation = FW.Na;
            NaCl.anion = FW.Cl;
            NaCl.sum = NaCl.cation + NaCl.anion;
            NaCl.ppm = NaCl.Moles * NaCl.sum * 1000;
            NaCl.beta = NaCl.ppm * NaCl.Fraction;

            NaCl.NH4 = NH4BOH4.NH4;
            NaCl.Na = NH4BOH4.Na - NaCl.Moles;
            NaCl.K = NH4BOH4.K;
            NaCl.Mg = NH4BOH4.Mg;
            NaCl.Ca = NH4BOH4.Ca;
            NaCl.Sr = NH4BOH4.Sr;
            NaCl.Ba = NH4BOH4.Ba;
            NaCl.F = NH4BOH4.F;
            NaCl.Cl = NH4BOH4.Cl - NaCl.Moles;
            NaCl.SO4 = NH4BOH4.SO4;
            NaCl.NO3 = NH4BOH4.NO3;
            NaCl.Br = NH4BOH4.Br;
            NaCl.CO3 = NH4BOH4.CO3;
            NaCl.HCO3 = NH4BOH4.HCO3;
            NaCl.B = NH4BOH4.B;
            #endregion

            #region * NH42CO3 *
            // Ammonium carbonate is the last step that takes carbonate. It uses two ammonium per
            // carbonate and gets only the carbonate that sodium and potassium carbonate left.
            NH42CO3.Fraction = 1.06360472339895;

            if ((NaCl.NH4 / 2) < NaCl.CO3)
                NH42CO3.Moles = NaCl.NH4 / 2;
            else
                NH42CO3.Moles = NaCl.CO3;

            NH42CO3.cation = FW.NH4;
            NH42CO3.anion = FW.CO3;
            NH42CO3.sum = 2 * NH42CO3.cation + NH42CO3.anion;
            NH42CO3.ppm = NH42CO3.Moles * NH42CO3.sum * 1000;
            NH42CO3.beta = NH42CO3.ppm * NH42CO3.Fraction;

            NH42CO3.NH4 = NaCl.NH4 - (NH42CO3.Moles * 2);
            NH42CO3.Na = NaCl.Na;
            NH42CO3.K = NaCl.K;
            NH42CO3.Mg = NaCl.Mg;
            NH42CO3.Ca = NaCl.Ca;
            NH42CO3.Sr = NaCl.Sr;
            NH42CO3.Ba = NaCl.Ba;
            NH42CO3.F = NaCl.F;
            NH42CO3.Cl = NaCl.Cl;
            NH42CO3.SO4 = NaCl.SO4;
            NH42CO3.NO3 = NaCl.NO3;
            NH42CO3.Br = NaCl.Br;
            NH42CO3.CO3 = NaCl.CO3 - NH42CO3.Moles;
            NH42CO3.HCO3 = NaCl.HCO3;
            NH42CO3.B = NaCl.B;
            #endregion

            #region * NaHCO3 *
            // Sodium bicarbonate pairs one to one with the bicarbonate left after the divalent
            // bicarbonates.
            NaHCO3.Fraction = 1.06727034301297;

            if (NH42CO3.Na < NH42CO3.HCO3)
                NaHCO3.Moles = NH42CO3.Na;
            else
                NaHCO3.Moles = NH42CO3.HCO3;

            NaHCO3.cation = FW.Na;
            NaHCO3.anion = FW.HCO3;
            NaHCO3.sum = NaHCO3.cation + NaHCO3.anion;
            NaHCO3.ppm = NaHCO3.Moles * NaHCO3.sum * 1000;
            NaHCO3.beta = NaHCO3.ppm * NaHCO3.Fraction;

            NaHCO3.NH4 = NH42CO3.NH4;
            NaHCO3.Na = NH42CO3.Na - NaHCO3.Moles;
            NaHCO3.K = NH42CO3.K;
            NaHCO3.Mg = NH42CO3.Mg;
            NaHCO3.Ca = NH42CO3.Ca;
            NaHCO3.Sr = NH42CO3.Sr;
            NaHCO3.Ba = NH42CO3.Ba;
            NaHCO3.F = NH42CO3.F;
            NaHCO3.Cl = NH42CO3.Cl;
            NaHCO3.SO4 = NH42CO3.SO4;
            NaHCO3.NO3 = NH42CO3.NO3;
            NaHCO3.Br = NH42CO3.Br;
            NaHCO3.CO3 = NH42CO3.CO3;
            NaHCO3.HCO3 = NH42CO3.HCO3 - NaHCO3.Moles;
            NaHCO3.B = NH42CO3.B;
            #endregion

            #region * NaF *
            // Sodium takes fluoride before potassium and ammonium, so NaF can leave KF and NH4F
            // with none.
            NaF.Fraction = 1.0860006466214;

            if (NaHCO3.Na < NaHCO3.F)
                NaF.Moles = NaHCO3.Na;
            else
                NaF.Moles = NaHCO3.F;

            NaF.cation = FW.Na;
            NaF.anion = FW.F;
            NaF.sum = NaF.cation + NaF.anion;
            NaF.ppm = NaF.Moles * NaF.sum * 1000;
            NaF.beta = NaF.ppm * NaF.Fraction;

            NaF.NH4 = NaHCO3.NH4;
            NaF.Na = NaHCO3.Na - NaF.Moles;
            NaF.K = NaHCO3.K;
            NaF.Mg = NaHCO3.Mg;
            NaF.Ca = NaHCO3.Ca;
            NaF.Sr = NaHCO3.Sr;
            NaF.Ba = NaHCO3.Ba;
            NaF.F = NaHCO3.F - NaF.Moles;
            NaF.Cl = NaHCO3.Cl;
            NaF.SO4 = NaHCO3.SO4;
            NaF.NO3 = NaHCO3.NO3;
            NaF.Br = NaHCO3.Br;
            NaF.CO3 = NaHCO3.CO3;
            NaF.HCO3 = NaHCO3.HCO3;
            NaF.B = NaHCO3.B;
            #endregion

            #region * KCl *
            // Potassium chloride uses the chloride NaCl left. Its potassium is what the sulfate,
            // carbonate and borate steps left.
            KCl.f = 1.15308830414197;

            if (NaF.K < NaF.Cl)
                KCl.mol = NaF.K;
            else
                KCl.mol = NaF.Cl;

            KCl.cation = FW.K;
            KCl.anion = FW.Cl;
            KCl.sum = KCl.cation + KCl.anion;
            KCl.ppm = KCl.mol * KCl.sum * 1000;
            KCl.beta = KCl.ppm * KCl.f;

            KCl.NH4 = NaF.NH4;
            KCl.Na = NaF.Na;
            KCl.K = NaF.K - KCl.mol;
            KCl.Mg = NaF.Mg;
            KCl.Ca = NaF.Ca;
            KCl.Sr = NaF.Sr;
            KCl.Ba = NaF.Ba;
            KCl.F = NaF.F;
            KCl.Cl = NaF.Cl - KCl.mol;
            KCl.SO4 = NaF.SO4;
            KCl.NO3 = NaF.NO3;
            KCl.Br = NaF.Br;
            KCl.CO3 = NaF.CO3;
            KCl.HCO3 = NaF.HCO3;
            KCl.B = NaF.B;
            #endregion

            #region * KHCO3 *
            // Potassium bicarbonate takes bicarbonate after sodium bicarbonate.
            KHCO3.f = 1.23129215110378;

            if (KCl.K < KCl.HCO3)
                KHCO3.mol = KCl.K;
            else
                KHCO3.mol = KCl.HCO3;

            KHCO3.cation = FW.K;
            KHCO3.anion = FW.HCO3;
            KHCO3.sum = KHCO3.cation + KHCO3.anion;
            KHCO3.ppm = KHCO3.mol * KHCO3.sum * 1000;
            KHCO3.beta = KHCO3.ppm * KHCO3.f;

            KHCO3.NH4 = KCl.NH4;
            KHCO3.Na = KCl.Na;
            KHCO3.K = KCl.K - KHCO3.mol;
            KHCO3.Mg = KCl.Mg;
            KHCO3.Ca = KCl.Ca;
            KHCO3.Sr = KCl.Sr;
            KHCO3.Ba = KCl.Ba;
            KHCO3.F = KCl.F;
            KHCO3.Cl = KCl.Cl;
            KHCO3.SO4 = KCl.SO4;
            KHCO3.NO3 = KCl.NO3;
            KHCO3.Br = KCl.Br;
            KHCO3.CO3 = KCl.CO3;
            KHCO3.HCO3 = KCl.HCO3 - KHCO3.mol;
            KHCO3.B = KCl.B;
            #endregion

            #region * KF *
            // Potassium fluoride uses the fluoride left by the divalent fluorides and NaF.
            KF.f = 1.26923353227101;

            if (KHCO3.K < KHCO3.F)
                KF.mol = KHCO3.K;
            else
                KF.mol = KHCO3.F;

            KF.cation = FW.K;
            KF.anion = FW.F;
            KF.sum = KF.cation + KF.anion;
            KF.ppm = KF.mol * KF.sum * 1000;
            KF.beta = KF.ppm * KF.f;

            KF.NH4 = KHCO3.NH4;
            KF.Na = KHCO3.Na;
            KF.K = KHCO3.K - KF.mol;
            KF.Mg = KHCO3.Mg;
            KF.Ca = KHCO3.Ca;
            KF.Sr = KHCO3.Sr;
            KF.Ba = KHCO3.Ba;
            KF.F = KHCO3.F - KF.mol;
            KF.Cl = KHCO3.Cl;
            KF.SO4 = KHCO3.SO4;
            KF.NO3 = KHCO3.NO3;
            KF.Br = KHCO3.Br;
            KF.CO3 = KHCO3.CO3;
            KF.HCO3 = KHCO3.HCO3;
            KF.B = KHCO3.B;
            #endregion

            #region * NH4Cl *
            // Ammonium chloride is the last step that takes chloride. Chloride still left after it
            // stays unassigned.
            NH4Cl.Fraction = 1.31322297229349;

            if (KF.NH4 < KF.Cl)
                NH4Cl.Moles = KF.NH4;
            else
                NH4Cl.Moles = KF.Cl;

            NH4Cl.cation = FW.NH4;
            NH4Cl.anion = FW.Cl;
            NH4Cl.sum = NH4Cl.cation + NH4Cl.anion;
            NH4Cl.ppm = NH4Cl.Moles * NH4Cl.sum * 1000;
            NH4Cl.beta = NH4Cl.ppm * NH4Cl.Fraction;

            NH4Cl.NH4 = KF.NH4 - NH4Cl.Moles;
            NH4Cl.Na = KF.Na;
            NH4Cl.K = KF.K;
            NH4Cl.Mg = KF.Mg;
            NH4Cl.Ca = KF.Ca;
            NH4Cl.Sr = KF.Sr;
            NH4Cl.Ba = KF.Ba;
            NH4Cl.F = KF.F;
            NH4Cl.Cl = KF.Cl - NH4Cl.Moles;
            NH4Cl.SO4 = KF.SO4;
            NH4Cl.NO3 = KF.NO3;
            NH4Cl.Br = KF.Br;
            NH4Cl.CO3 = KF.CO3;
            NH4Cl.HCO3 = KF.HCO3;
            NH4Cl.B = KF.B;
            #endregion

            #region * NH4HCO3 *
            // Ammonium bicarbonate is the last step that takes bicarbonate.
            NH4HCO3.Fraction = 1.40246169853801;

            if (NH4Cl.NH4 < NH4Cl.HCO3)
                NH4HCO3.Moles = NH4Cl.NH4;
            else
                NH4HCO3.Moles = NH4Cl.HCO3;

            NH4HCO3.cation = FW.NH4;
            NH4HCO3.anion = FW.HCO3;
            NH4HCO3.sum = NH4HCO3.cation + NH4HCO3.anion;
            NH4HCO3.ppm = NH4HCO3.Moles * NH4HCO3.sum * 1000;
            NH4HCO3.beta = NH4HCO3.ppm * NH4HCO3.Fraction;

            NH4HCO3.NH4 = NH4Cl.NH4 - NH4HCO3.Moles;
            NH4HCO3.Na = NH4Cl.Na;
            NH4HCO3.K = NH4Cl.K;
            NH4HCO3.Mg = NH4Cl.Mg;
            NH4HCO3.Ca = NH4Cl.Ca;
            NH4HCO3.Sr = NH4Cl.Sr;
            NH4HCO3.Ba = NH4Cl.Ba;
            NH4HCO3.F = NH4Cl.F;
            NH4HCO3.Cl = NH4Cl.Cl;
            NH4HCO3.SO4 = NH4Cl.SO4;
            NH4HCO3.NO3 = NH4Cl.NO3;
            NH4HCO3.Br = NH4Cl.Br;
            NH4HCO3.CO3 = NH4Cl.CO3;
            NH4HCO3.HCO3 = NH4Cl.HCO3 - NH4HCO3.Moles;
            NH4HCO3.B = NH4Cl.B;
            #endregion

            #region * NH4F *
            // Ammonium fluoride is the last step that takes fluoride.
            NH4F.Fraction = 1.463211413434;

            if (NH4HCO3.NH4 < NH4HCO3.F)
                NH4F.Moles = NH4HCO3.NH4;
            else
                NH4F.Moles = NH4HCO3.F;

            NH4F.cation = FW.NH4;
            NH4F.anion = FW.F;
            NH4F.sum = NH4F.cation + NH4F.anion;
            NH4F.ppm = NH4F.Moles * NH4F.sum * 1000;
            NH4F.beta = NH4F.ppm * NH4F.Fraction;

            NH4F.NH4 = NH4HCO3.NH4 - NH4F.Moles;
            NH4F.Na = NH4HCO3.Na;
            NH4F.K = NH4HCO3.K;
            NH4F.Mg = NH4HCO3.Mg;
            NH4F.Ca = NH4HCO3.Ca;
            NH4F.Sr = NH4HCO3.Sr;
            NH4F.Ba = NH4HCO3.Ba;
            NH4F.F = NH4HCO3.F - NH4F.Moles;
            NH4F.Cl = NH4HCO3.Cl;
            NH4F.SO4 = NH4HCO3.SO4;
            NH4F.NO3 = NH4HCO3.NO3;
            NH4F.Br = NH4HCO3.Br;
            NH4F.CO3 = NH4HCO3.CO3;
            NH4F.HCO3 = NH4HCO3.HCO3;
            NH4F.B = NH4HCO3.B;
            #endregion

            #region * NaNO3 *
            // Sodium nitrate uses the nitrate left after the divalent nitrates, one to one.
            NaNO3.Fraction = 3.45877788554801;

            if (NH4F.Na < NH4F.NO3)
                NaNO3.Moles = NH4F.Na;
            else
                NaNO3.Moles = NH4F.NO3;

            NaNO3.cation = FW.Na;
            NaNO3.anion = FW.NO3;
            NaNO3.sum = NaNO3.cation + NaNO3.anion;
            NaNO3.ppm = NaNO3.Moles * NaNO3.sum * 1000;
            NaNO3.beta = NaNO3.ppm * NaNO3.Fraction;

            NaNO3.NH4 = NH4F.NH4;
            NaNO3.Na = NH4F.Na - NaNO3.Moles;
            NaNO3.K = NH4F.K;
            NaNO3.Mg = NH4F.Mg;
            NaNO3.Ca = NH4F.Ca;
            NaNO3.Sr = NH4F.Sr;
            NaNO3.Ba = NH4F.Ba;
            NaNO3.F = NH4F.F;
            NaNO3.Cl = NH4F.Cl;
            NaNO3.SO4 = NH4F.SO4;
            NaNO3.NO3 = NH4F.NO3 - NaNO3.Moles;
            NaNO3.Br = NH4F.Br;
            NaNO3.CO3 = NH4F.CO3;
            NaNO3.HCO3 = NH4F.HCO3;
            NaNO3.B = NH4F.B;
            #endregion

            #region * KNO3 *
            // Potassium nitrate takes nitrate after sodium nitrate.
            KNO3.Fraction = 6.95274609500442;

            if (NaNO3.K < NaNO3.NO3)
                KNO3.Moles = NaNO3.K;
            else
                KNO3.Moles = NaNO3.NO3;

            KNO3.cation = FW.K;
            KNO3.anion = FW.NO3;
            KNO3.sum = KNO3.cation + KNO3.anion;
            KNO3.ppm = KNO3.Moles * KNO3.sum * 1000;
            KNO3.beta = KNO3.ppm * KNO3.Fraction;

            KNO3.NH4 = NaNO3.NH4;
            KNO3.Na = NaNO3.Na;
            KNO3.K = NaNO3.K - KNO3.Moles;
            KNO3.Mg = NaNO3.Mg;
            KNO3.Ca = NaNO3.Ca;
            KNO3.Sr = NaNO3.Sr;
            KNO3.Ba = NaNO3.Ba;
            KNO3.F = NaNO3.F;
            KNO3.Cl = NaNO3.Cl;
            KNO3.SO4 = NaNO3.SO4;
            KNO3.NO3 = NaNO3.NO3 - KNO3.Moles;
            KNO3.Br = NaNO3.Br;
            KNO3.CO3 = NaNO3.CO3;
            KNO3.HCO3 = NaNO3.HCO3;
            KNO3.B = NaNO3.B;
            #endregion

            #region * NH4NO3 *
            // Ammonium nitrate is the final salt. Any ammonium or nitrate left after it is counted
            // in no salt.
            NH4NO3.Fraction = 8.27;

            if (KNO3.NH4 < KNO3.NO3)
                NH4NO3.Moles = KNO3.NH4;
            else
                NH4NO3.Moles = KNO3.NO3;

            NH4NO3.cation = FW.NH4;
            NH4NO3.anion = FW.NO3;
            NH4NO3.sum = NH4NO3.cation + NH4NO3.anion;
            NH4NO3.ppm = NH4NO3.Moles * NH4NO3.sum * 1000;
            NH4NO3.beta = NH4NO3.ppm * NH4NO3.Fraction;

            // No code reads this last residual profile, so whatever ions remain here only affect
            // the results through the m divisors in the IonPass lines.
            NH4NO3.NH4 = KNO3.NH4 - NH4NO3.Moles;
            NH4NO3.K = KNO3.K;
            NH4NO3.Mg = KNO3.Mg;
            NH4NO3.Ca = KNO3.Ca;
            NH4NO3.Sr = KNO3.Sr;
            NH4NO3.Ba = KNO3.Ba;
            NH4NO3.F = KNO3.F;
            NH4NO3.Cl = KNO3.Cl;
            NH4NO3.SO4 = KNO3.SO4;
            NH4NO3.NO3 = KNO3.NO3 - NH4NO3.Moles;
            NH4NO3.Br = KNO3.Br;
            NH4NO3.CO3 = KNO3.CO3;
            NH4NO3.HCO3 = KNO3.HCO3;
            NH4NO3.B = KNO3.B;
            #endregion

            // Each IonPass entry adds, over the salts holding that ion, moles times the salt's
            // constant times how many of that ion the salt contains, then divides by the ion's
            // starting amount. Example: if all 0.002 of ammonium forms 0.001 mol of NH42SO4, the
            // entry is 0.001 × 0.175123866716263 × 2 / 0.002 ≈ 0.1751, that salt's own constant.
            // Ammonium left unpaired adds nothing to the numerator and so lowers the result.
            IonPass.NH4 = ((NH42SO4.Moles * NH42SO4.Fraction * 2) + (NH42CO3.Moles * NH42CO3.Fraction * 2) + (NH4Cl.Moles * NH4Cl.Fraction) + (NH4HCO3.Moles * NH4HCO3.Fraction) + (NH4F.Moles * NH4F.Fraction) + (NH4NO3.Moles * NH4NO3.Fraction) + (NH4BOH4.Moles * NH4BOH4.Fraction)) / m.NH4;
            // Sodium sulfate and sodium carbonate carry two sodium each, hence the factor 2 on
            // those two terms only.
            IonPass.Na = ((Na2SO4.Moles * Na2SO4.Fraction * 2) + (Na2CO3.Moles * Na2CO3.Fraction * 2) + (NaBOH4.Moles * NaBOH4.Fraction) + (NaCl.Moles * NaCl.Fraction) + (NaHCO3.Moles * NaHCO3.Fraction) + (NaF.Moles * NaF.Fraction) + (NaNO3.Moles * NaNO3.Fraction)) / m.Na;
            // Potassium nitrate is read through Moles and Fraction because its type uses those
            // names, unlike the other potassium salts.
            IonPass.K = ((K2SO4.mol * K2SO4.f * 2) + (K2CO3.mol * K2CO3.f * 2) + (KBOH4.mol * KBOH4.f) + (KCl.mol * KCl.f) + (KHCO3.mol * KHCO3.f) + (KF.mol * KF.f) + (KNO3.Moles * KNO3.Fraction)) / m.K;
            // The magnesium divisor m.Mg is never zero, because of the 0.01 floor set at the
            // start.
            IonPass.Mg = ((MgSO4.Moles * MgSO4.Fraction) + (MgCO3.Moles * MgCO3.Fraction) + (MgBOH42.Moles * MgBOH42.Fraction) + (MgCl2.Moles * MgCl2.Fraction) + (MgHCO32.Moles * MgHCO32.Fraction) + (MgNO32.Moles * MgNO32.Fraction)) / m.Mg;
            IonPass.Ca = ((CaSO4.mol * CaSO4.f) + (CaCO3.mol * CaCO3.f) + (CaBOH42.mol * CaBOH42.f) + (CaCl2.mol * CaCl2.f) + (CaF2.mol * CaF2.f) + (CaHCO32.mol * CaHCO32.f) + (CaNO32.mol * CaNO32.f)) / m.Ca;
            IonPass.Sr = ((SrSO4.Moles * SrSO4.Fraction) + (SrCO3.Moles * SrCO3.Fraction) + (SrBOH42.Moles * SrBOH42.Fraction) + (SrCl2.Moles * SrCl2.Fraction) + (SrF2.Moles * SrF2.Fraction) + (SrHCO32.Moles * SrHCO32.Fraction) + (SrNO32.Moles * SrNO32.Fraction)) / m.Sr;
            IonPass.Ba = ((BaSO4.mol * BaSO4.f) + (BaCO3.mol * BaCO3.f) + (BaBOH42.mol * BaBOH42.f) + (BaCl2.mol * BaCl2.f) + (BaF2.mol * BaF2.f) + (BaHCO32.mol * BaHCO32.f) + (BaNO32.mol * BaNO32.f)) / m.Ba;
            // Fluoride is counted twice in each divalent fluoride and once in the sodium,
            // potassium and ammonium fluorides.
            IonPass.F = ((BaF2.mol * BaF2.f * 2) + (CaF2.mol * CaF2.f * 2) + (SrF2.Moles * SrF2.Fraction * 2) + (MgF2.Moles * MgF2.Fraction * 2) + (NaF.Moles * NaF.Fraction) + (KF.mol * KF.f) + (NH4F.Moles * NH4F.Fraction)) / m.F;
            // The divisor m.Cl includes the bromide folded in at the start, matching the chloride
            // salts that consumed it.
            IonPass.Cl = ((BaCl2.mol * BaCl2.f * 2) + (SrCl2.Moles * SrCl2.Fraction * 2) + (CaCl2.mol * CaCl2.f * 2) + (MgCl2.Moles * MgCl2.Fraction * 2) + (NaCl.Moles * NaCl.Fraction) + (KCl.mol * KCl.f) + (NH4Cl.Moles * NH4Cl.Fraction)) / m.Cl;
            // Every sulfate salt holds a single sulfate, so no term here is doubled, even for the
            // two-cation salts.
            IonPass.SO4 = ((BaSO4.mol * BaSO4.f) + (SrSO4.Moles * SrSO4.Fraction) + (CaSO4.mol * CaSO4.f) + (MgSO4.Moles * MgSO4.Fraction) + (Na2SO4.Moles * Na2SO4.Fraction) + (K2SO4.mol * K2SO4.f) + (NH42SO4.Moles * NH42SO4.Fraction)) / m.SO4;
            IonPass.NO3 = ((BaNO32.mol * BaNO32.f * 2) + (CaNO32.mol * CaNO32.f * 2) + (SrNO32.Moles * SrNO32.Fraction * 2) + (MgNO32.Moles * MgNO32.Fraction * 2) + (NaNO3.Moles * NaNO3.Fraction) + (KNO3.Moles * KNO3.Fraction) + (NH4NO3.Moles * NH4NO3.Fraction)) / m.NO3;
            // As with sulfate, each carbonate salt holds one carbonate, so all terms are taken
            // once.
            IonPass.CO3 = ((BaCO3.mol * BaCO3.f) + (CaCO3.mol * CaCO3.f) + (SrCO3.Moles * SrCO3.Fraction) + (MgCO3.Moles * MgCO3.Fraction) + (Na2CO3.Moles * Na2CO3.Fraction) + (K2CO3.mol * K2CO3.f) + (NH42CO3.Moles * NH42CO3.Fraction)) / m.CO3;

            // Only a positive bicarbonate feed reaches the Log calls below, since Math.Log returns
            // negative infinity at zero and NaN below it.
            if (CB2.HCO3 > 0)
            {
                // The SW flag is tested before the NF flag, so KNF is used only when isSWElement
                // is false.
                if (isSWElement)
                {
                    // 0.43429 times the natural log is the base-10 log. At 10 ppm the factor is 3
                    // − 1 = 2, so the entry is 2 × KSW × IonPass.Cl. At 100 ppm it would be 3 − 2
                    // = 1, the same value the else branch uses.
                    if (CB2.HCO3 < 100)
                        IonPass.HCO3 = KSW * IonPass.Cl * (3 - 0.43429 * Log(CB2.HCO3));
                    else
                        IonPass.HCO3 = KSW * IonPass.Cl;
                }
                else if (isNFElement)
                    IonPass.HCO3 = KNF * IonPass.Cl;
                else
                {

                    // The feed total is a plain ppm sum of CB2, including Fe, PO4 and SiO2, which
                    // take part in no salt step. It includes the 0.01 floors given to magnesium
                    // and calcium.
                    double ppmsums = CB2.NH4 + CB2.Na + CB2.K + CB2.Mg + CB2.Ca + CB2.Sr + CB2.Ba + CB2.Fe + CB2.F + CB2.Cl + CB2.SO4 + CB2.NO3 + CB2.Br + CB2.CO3 + CB2.HCO3 + CB2.B + CB2.PO4 + CB2.SiO2;

                    // The four ranges, at least 3000, 1500 to 3000, 750 to 1500 and below 750, do
                    // not overlap and cover every non-negative total, so exactly one of them sets
                    // IonPass.HCO3.
                    if (ppmsums >= 3000)
                    {
                        // Example: at 50 ppm bicarbonate, ln 50 ≈ 3.912, so the factor is 1.83071
                        // − 0.24424 × 3.912 ≈ 0.875, which multiplies KBW × IonPass.Cl.
                        if (CB2.HCO3 < 100)
                            IonPass.HCO3 = KBW * IonPass.Cl * (1.83071 - 0.24424 * Log(CB2.HCO3));
                        else
                            IonPass.HCO3 = KBW * IonPass.Cl;
                    }
                    else if (ppmsums >= 1500 && ppmsums < 3000)
                    {
                        // The log form is used up to 1100 ppm here. Example: at 100 ppm the factor
                        // is 2.63789 − 0.23388 × 4.605 ≈ 1.561.
                        if (CB2.HCO3 < 1100)
                            IonPass.HCO3 = KBW * IonPass.Cl * (2.63789 - 0.23388 * Log(CB2.HCO3));
                        else
                            IonPass.HCO3 = KBW * IonPass.Cl;
                    }
                    else if (ppmsums >= 750 && ppmsums < 1500)
                    {
                        // Example: at 100 ppm the factor is 3.45683 − 0.35082 × 4.605 ≈ 1.841.
                        // From 1100 ppm upward the plain KBW × IonPass.Cl applies.
                        if (CB2.HCO3 < 1100)
                            IonPass.HCO3 = KBW * IonPass.Cl * (3.45683 - 0.35082 * Log(CB2.HCO3));
                        else
                            IonPass.HCO3 = KBW * IonPass.Cl;
                    }
                    else if (ppmsums < 750)
                    {
                        // For the lowest feed totals the log form applies up to 750 ppm. Example:
                        // at 100 ppm the factor is 3.72981 − 0.3898 × 4.605 ≈ 1.935.
                        if (CB2.HCO3 < 750)
                            IonPass.HCO3 = KBW * IonPass.Cl * (3.72981 - 0.3898 * Log(CB2.HCO3));
                        else
                            IonPass.HCO3 = KBW * IonPass.Cl;
                    }
                }
            }
            else if (isNFElement)
                IonPass.HCO3 = KNF * IonPass.Cl;
            else
                IonPass.HCO3 = 2.45 * IonPass.Cl;

            // The divalent borates hold two boron each and the monovalent borates one. This is
            // computed after bicarbonate, but it does not depend on it.
            IonPass.B = ((BaBOH42.mol * BaBOH42.f * 2) + (SrBOH42.Moles * SrBOH42.Fraction * 2) + (CaBOH42.mol * CaBOH42.f * 2) + (MgBOH42.Moles * MgBOH42.Fraction * 2) + (NaBOH4.Moles * NaBOH4.Fraction) + (KBOH4.mol * KBOH4.f) + (NH4BOH4.Moles * NH4BOH4.Fraction)) / m.B;
            // ppmsum is the total ppm of the salts actually formed. It differs from the feed total
            // ppmsums, which counts raw CB2 values including ions no salt consumed.
            double ppmsum = BaSO4.ppm + SrSO4.ppm + CaSO4.ppm + MgSO4.ppm
                + BaCO3.ppm + CaCO3.ppm + SrCO3.ppm + MgCO3.ppm
                + Na2SO4.ppm + K2SO4.ppm + NH42SO4.ppm + BaBOH42.ppm
                + SrBOH42.ppm + CaBOH42.ppm + MgBOH42.ppm + BaCl2.ppm
                + SrCl2.ppm + CaCl2.ppm + MgCl2.ppm + BaF2.ppm
                + CaF2.ppm + SrF2.ppm + MgF2.ppm + BaHCO32.ppm
                + CaHCO32.ppm + SrHCO32.ppm + MgHCO32.ppm + BaNO32.ppm
                + CaNO32.ppm + SrNO32.ppm + MgNO32.ppm + Na2CO3.ppm
                + K2CO3.ppm + NaBOH4.ppm + KBOH4.ppm + NH4BOH4.ppm
                + NaCl.ppm + NH42CO3.ppm + NaHCO3.ppm + NaF.ppm
                + KCl.ppm + KHCO3.ppm + KF.ppm + NH4Cl.ppm
                + NH4HCO3.ppm + NH4F.ppm + NaNO3.ppm + KNO3.ppm + NH4NO3.ppm;

            // betas sums each salt's ppm times its constant, so the ratio below is a ppm-weighted
            // average of the constants.
            double betas = BaSO4.beta + SrSO4.beta + CaSO4.beta + MgSO4.beta
                + BaCO3.beta + CaCO3.beta + SrCO3.beta + MgCO3.beta
                + Na2SO4.beta + K2SO4.beta + NH42SO4.beta
                + BaBOH42.beta + SrBOH42.beta + CaBOH42.beta + MgBOH42.beta
                + BaCl2.beta + SrCl2.beta + CaCl2.beta + MgCl2.beta
                + BaF2.beta + CaF2.beta + SrF2.beta + MgF2.beta
                + BaHCO32.beta + CaHCO32.beta + SrHCO32.beta + MgHCO32.beta
                + BaNO32.beta + CaNO32.beta + SrNO32.beta + MgNO32.beta
                + Na2CO3.beta + K2CO3.beta + NaBOH4.beta + KBOH4.beta + NH4BOH4.beta
                + NaCl.beta + NH42CO3.beta + NaHCO3.beta + NaF.beta
                + KCl.beta + KHCO3.beta + KF.beta + NH4Cl.beta + NH4HCO3.beta + NH4F.beta
                + NaNO3.beta + KNO3.beta + NH4NO3.beta;

            // Example: NaCl at 300 ppm with constant 1 and CaSO4 at 100 ppm with constant
            // 0.0912423455707402 give (300 + 9.124) / 400 ≈ 0.7728. If no salt formed, both sums
            // are zero and the ratio is NaN.
            Beta = (betas / ppmsum);

            // Any ion value other than 2 replaces the computed ratio with 1. The IonPass entries
            // are computed the same way in either case.
            if (ion != 2)
            { Beta = 1; }

            // Every IonPass entry goes through SetMinusToZero only after all of them are computed.
            // IonPass.HCO3 was therefore built from the chloride value as it stood before this
            // pass.
            IonPass.NH4 = SetMinusToZero(IonPass.NH4);
            IonPass.Na = SetMinusToZero(IonPass.Na);
            IonPass.K = SetMinusToZero(IonPass.K);
            IonPass.Mg = SetMinusToZero(IonPass.Mg);
            IonPass.Ca = SetMinusToZero(IonPass.Ca);
            IonPass.Sr = SetMinusToZero(IonPass.Sr);
            IonPass.Ba = SetMinusToZero(IonPass.Ba);
            IonPass.F = SetMinusToZero(IonPass.F);
            IonPass.Cl = SetMinusToZero(IonPass.Cl);
            IonPass.SO4 = SetMinusToZero(IonPass.SO4);
            IonPass.NO3 = SetMinusToZero(IonPass.NO3);
            IonPass.CO3 = SetMinusToZero(IonPass.CO3);
            IonPass.HCO3 = SetMinusToZero(IonPass.HCO3);
            IonPass.B = SetMinusToZero(IonPass.B);
        }
        #endregion

    }
}
