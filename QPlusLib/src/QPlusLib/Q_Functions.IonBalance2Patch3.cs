/*
 * Adjusts a per-ion charge profile by a total correction of -T_pHppm2. The correction is spread
 * over chosen cations and anions according to the mode number BM, the ispHAdjusted flag and, for
 * BM 1 to 3, the chemical code. The shares are added onto pHppm2 to form CB. Each ion is then
 * converted into CB2 by dividing by its charge factor in C and multiplying by its formula weight
 * in FW. From CB2 and the reference composition ppm it derives uncharged boric acid, ammonia and
 * CO2, the total T_feed and the CO2 output, while appending intermediate values to a dated text
 * log that is opened first and closed last.
 */
using System;
using System.IO;

namespace QPlusLib
{
    public static partial class Q_Functions
    {
        /// <summary>
        /// Results leave only through the ref parameters: CB2 gets the converted ion values, T_feed
        /// their sum, Uncharged its CO2, BOH3 and NH3 values, and CO2 the same figure as
        /// Uncharged.CO2. The incoming T_feed and CO2 are overwritten without being read. BM is a
        /// double compared by equality with whole numbers 1 to 33, so any other value, fractional
        /// ones included, takes the final else branch. The flow and CO2 blend arguments are read
        /// only when pass1TargetRecirculation is true.
        /// </summary>
        public static void Ion_Balance2_patch3(ref _Ioncomposition CB2, ref double T_feed, ref _Uncharged Uncharged, ref double CO2, PhIonProfileSecond pHppm2, double T_pHppm2, double BM, FormulaWeights FW, ChargeFactors C, _Ioncomposition ppm, double T_Carbon, CarbonateSpeciesFractions MF, bool pass1TargetRecirculation = false, double Flowrawwater = 0, double Flowrecycle = 0, double RawCO2 = 0, double RecycleCO2 = 0, int stageIndex = 0, bool ispHAdjusted = false, double chemical = 0)
        {
            // Holds the signed adjustment per ion; the branch chosen below decides which fields
            // get a share of -T_pHppm2 and zeroes the rest. CO3 and HCO3 are set to zero in every
            // branch, so carbonate species are never adjusted here.
            _Charge Charge = new _Charge();
            // Receives pHppm2 plus the Charge share for each ion, filled in the block after the BM
            // branches and read only by the unit conversion into CB2.
            ChargeBalance CB = default(ChargeBalance);
            // StreamWriter does not create directories, so the ValueLog folder is created
            // before the writer is opened when it is missing.
            string testPath = AppDomain.CurrentDomain.BaseDirectory + @"\ValueLog\";
            // The name is the current date in yyyyMMdd form followed by _Ion_Balance2 and .txt, so
            // every call on the same calendar day writes to one shared file.
            string path = string.Format(@"{0}{1:yyyyMMdd}{2}.txt", testPath, DateTime.Now, "_Ion_Balance2");
            // Assigned in both branches below, so every later WriteLine has an open writer.
            StreamWriter sw = null;



            // CreateDirectory returns without error when the folder already exists, so it is
            // called on every run before the writer is opened.
            Directory.CreateDirectory(testPath);
            if (!File.Exists(path))
            {
                // First call of the day: the file does not exist yet, so it is created with append
                // set to false.
                sw = new StreamWriter(path, false);
            }
            else
            {
                // Later calls append, so earlier entries written on the same day are kept and each
                // call adds its lines after them.
                sw = new StreamWriter(path, true);
            }


            // BM picks which ions absorb the correction. Only BM 1 to 3 look at ispHAdjusted and
            // chemical; every other mode ignores both.
            if (BM == 1)
            {
                // With ispHAdjusted true, the whole correction goes to one ion chosen by chemical:
                // 1 puts -T_pHppm2 on Cl, 2 on SO4 and 3 on Na. Any other code leaves every field
                // at zero, so CB equals pHppm2. This sub-branch is the same for BM 1, 2 and 3,
                // except that only BM 1 writes log lines.
                if (ispHAdjusted == true)
                {
                    Charge.NH4 = 0;

                    if (chemical == 3) Charge.Na = -T_pHppm2;
                    else Charge.Na = 0;

                    // The formula line for Na is written whatever chemical is; the value line
                    // after it shows whether the Na assignment took effect (zero when chemical is
                    // not 3).
                    sw.WriteLine("Ion_Balance2_patch3");
                    sw.WriteLine("================================================");
                    sw.WriteLine("ispHAdjusted = " + ispHAdjusted.ToString());
                    sw.WriteLine("BM = 1");
                    sw.WriteLine("Charge.Na = (-T_pHppm2)");
                    sw.WriteLine("T_pHppm2 = " + T_pHppm2.ToString());
                    sw.WriteLine("Charge.Na = " + Charge.Na.ToString());

                    Charge.K = 0;
                    Charge.Mg = 0;
                    Charge.Ca = 0;
                    Charge.Sr = 0;
                    Charge.Ba = 0;
                    Charge.Fe = 0;
                    Charge.F = 0;

                    if (chemical == 1) Charge.Cl = -T_pHppm2;
                    else Charge.Cl = 0;
                    if (chemical == 2) Charge.SO4 = -T_pHppm2;
                    else Charge.SO4 = 0;

                    Charge.NO3 = 0;
                    Charge.Br = 0;
                    Charge.CO3 = 0;
                    Charge.HCO3 = 0;
                    Charge.B = 0;
                    Charge.PO4 = 0;
                }
                else
                {
                    // Splits the correction in half between the cation group and the anion group.
                    // Within the cations, each ion gets its share of the cation sum in pHppm2.
                    // Example with T_pHppm2 = -2 and Na 3, K 1, other cations 0: the cation half
                    // is 1, so Na gets 0.75 and K 0.25. The shares assume a nonzero cation sum.
                    Charge.NH4 = pHppm2.NH4 / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                    Charge.Na = pHppm2.Na / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                    Charge.K = pHppm2.K / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                    Charge.Mg = pHppm2.Mg / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                    Charge.Ca = pHppm2.Ca / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                    Charge.Sr = pHppm2.Sr / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                    Charge.Ba = pHppm2.Ba / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                    Charge.Fe = pHppm2.Fe / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                    // The anion half is split the same way over F, Cl, SO4, NO3, Br, B and PO4;
                    // CO3 and HCO3 are neither in the divisor nor adjusted. With T_pHppm2 = -2, Cl
                    // 1, SO4 1 and the rest 0, Cl and SO4 each get 0.5, and both groups together
                    // add 2.
                    Charge.F = pHppm2.F / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                    Charge.Cl = pHppm2.Cl / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                    Charge.SO4 = pHppm2.SO4 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                    Charge.NO3 = pHppm2.NO3 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                    Charge.Br = pHppm2.Br / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                    Charge.CO3 = 0;
                    Charge.HCO3 = 0;
                    Charge.B = pHppm2.B / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                    Charge.PO4 = pHppm2.PO4 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                }
            }
            else if (BM == 2)
            {
                // Same pH-adjusted rule as BM 1, without the log lines.
                if (ispHAdjusted == true)
                {
                    Charge.NH4 = 0;

                    if (chemical == 3) Charge.Na = -T_pHppm2;
                    else Charge.Na = 0;

                    Charge.K = 0;
                    Charge.Mg = 0;
                    Charge.Ca = 0;
                    Charge.Sr = 0;
                    Charge.Ba = 0;
                    Charge.Fe = 0;
                    Charge.F = 0;

                    if (chemical == 1) Charge.Cl = -T_pHppm2;
                    else Charge.Cl = 0;
                    if (chemical == 2) Charge.SO4 = -T_pHppm2;
                    else Charge.SO4 = 0;

                    Charge.NO3 = 0;
                    Charge.Br = 0;
                    Charge.CO3 = 0;
                    Charge.HCO3 = 0;
                    Charge.B = 0;
                    Charge.PO4 = 0;
                }
                else
                {
                    // BM 2 without pH adjustment puts the full -T_pHppm2, not half, on the eight
                    // cations by their pHppm2 proportions and leaves every anion unchanged. With
                    // Ca 1, Mg 1 and T_pHppm2 = -2, each gains 1.
                    Charge.NH4 = pHppm2.NH4 / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    Charge.Na = pHppm2.Na / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    Charge.K = pHppm2.K / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    Charge.Mg = pHppm2.Mg / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    Charge.Ca = pHppm2.Ca / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    Charge.Sr = pHppm2.Sr / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    Charge.Ba = pHppm2.Ba / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    Charge.Fe = pHppm2.Fe / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * -T_pHppm2;
                    Charge.F = 0;
                    Charge.Cl = 0;
                    Charge.SO4 = 0;
                    Charge.NO3 = 0;
                    Charge.Br = 0;
                    Charge.CO3 = 0;
                    Charge.HCO3 = 0;
                    Charge.B = 0;
                    Charge.PO4 = 0;
                }
            }
            else if (BM == 3)
            {
                // Same pH-adjusted rule as BM 1, without the log lines.
                if (ispHAdjusted == true)
                {
                    Charge.NH4 = 0;

                    if (chemical == 3) Charge.Na = -T_pHppm2;
                    else Charge.Na = 0;

                    Charge.K = 0;
                    Charge.Mg = 0;
                    Charge.Ca = 0;
                    Charge.Sr = 0;
                    Charge.Ba = 0;
                    Charge.Fe = 0;
                    Charge.F = 0;

                    if (chemical == 1) Charge.Cl = -T_pHppm2;
                    else Charge.Cl = 0;
                    if (chemical == 2) Charge.SO4 = -T_pHppm2;
                    else Charge.SO4 = 0;

                    Charge.NO3 = 0;
                    Charge.Br = 0;
                    Charge.CO3 = 0;
                    Charge.HCO3 = 0;
                    Charge.B = 0;
                    Charge.PO4 = 0;
                }
                else
                {
                    // BM 3 without pH adjustment is the anion mirror of BM 2: cations stay at
                    // their pHppm2 values.
                    Charge.NH4 = 0;
                    Charge.Na = 0;
                    Charge.K = 0;
                    Charge.Mg = 0;
                    Charge.Ca = 0;
                    Charge.Sr = 0;
                    Charge.Ba = 0;
                    Charge.Fe = 0;

                    // The full correction is shared over F, Cl, SO4, NO3, Br, B and PO4 by their
                    // proportions of the anion sum, which must be nonzero.
                    Charge.F = pHppm2.F / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    Charge.Cl = pHppm2.Cl / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    Charge.SO4 = pHppm2.SO4 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    Charge.NO3 = pHppm2.NO3 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    Charge.Br = pHppm2.Br / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    Charge.CO3 = 0;
                    Charge.HCO3 = 0;
                    Charge.B = pHppm2.B / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                    Charge.PO4 = pHppm2.PO4 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * -T_pHppm2;
                }
            }
            else if (BM == 4)
            {
                // BM 4 to 8 put the whole correction on a single ion: 4 Na, 5 Mg, 6 Ca, 7 Cl, 8
                // SO4. For T_pHppm2 = -1.5, BM 4 raises Na by 1.5 and leaves every other ion as it
                // is.
                Charge.NH4 = 0;
                Charge.Na = -T_pHppm2;
                // Among the single-ion modes, only BM 4 logs its adjustment.
                sw.WriteLine("BM = 4");
                sw.WriteLine("Charge.Na = (-T_pHppm2);");
                sw.WriteLine("T_pHppm2 = " + T_pHppm2.ToString());
                sw.WriteLine("Charge.Na = " + Charge.Na.ToString());
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 5)
            {
                // Mg carries the whole correction, whatever its existing amount, even zero.
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = -T_pHppm2;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 6)
            {
                // Ca carries the whole correction.
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = -T_pHppm2;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 7)
            {
                // Cl carries the whole correction.
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = -T_pHppm2;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 8)
            {
                // SO4 carries the whole correction.
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = -T_pHppm2;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 9)
            {
                // BM 9, 10, 13 and 19 spread the full correction over cations by their pHppm2
                // ratio: 9 over Na and Mg, 10 over Na and Ca, 13 over Mg and Ca, 19 over Na, Mg
                // and Ca. For BM 9 with Na 2, Mg 6 and T_pHppm2 = -4, Na gets 1 and Mg 3. The
                // divisor holds only the chosen ions, so the shares add up to the whole
                // correction.
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg) * -T_pHppm2;
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg) * -T_pHppm2;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 10)
            {
                // Same proportional rule as BM 9 with Ca in place of Mg; the divisor is Na plus Ca
                // only, so other cations do not dilute the shares.
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Ca) * -T_pHppm2;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Ca) * -T_pHppm2;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 11)
            {
                // BM 11, 12 and 14 to 17 split the correction evenly between one cation and one
                // anion: 11 Na with Cl, 12 Na with SO4, 14 Mg with Cl, 15 Mg with SO4, 16 Ca with
                // Cl and 17 Ca with SO4. For T_pHppm2 = -3, BM 11 adds 1.5 to both Na and Cl,
                // regardless of their existing amounts.
                Charge.NH4 = 0;
                Charge.Na = -T_pHppm2 / 2;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = -T_pHppm2 / 2;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 12)
            {
                Charge.NH4 = 0;
                Charge.Na = -T_pHppm2 / 2;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = -T_pHppm2 / 2;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 13)
            {
                // Mg and Ca share the full correction by their pHppm2 ratio; Mg 1, Ca 3 and
                // T_pHppm2 = -2 give Mg 0.5 and Ca 1.5.
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Mg + pHppm2.Ca) * -T_pHppm2;
                Charge.Ca = pHppm2.Ca / (pHppm2.Mg + pHppm2.Ca) * -T_pHppm2;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 14)
            {
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = -T_pHppm2 / 2;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = -T_pHppm2 / 2;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 15)
            {
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = -T_pHppm2 / 2;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = -T_pHppm2 / 2;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 16)
            {
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = -T_pHppm2 / 2;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = -T_pHppm2 / 2;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 17)
            {
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = -T_pHppm2 / 2;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = -T_pHppm2 / 2;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 18)
            {
                // BM 18 is the anion counterpart of the proportional cation modes: the full
                // correction goes to Cl and SO4 by their pHppm2 ratio, and cations are unchanged.
                // Cl 1, SO4 3 and T_pHppm2 = -4 give Cl 1 and SO4 3.
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * -T_pHppm2;
                Charge.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * -T_pHppm2;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 19)
            {
                // Na, Mg and Ca share the full correction; with Na 2, Mg 1, Ca 1 and T_pHppm2 =
                // -4, the shares are 2, 1 and 1.
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * -T_pHppm2;
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * -T_pHppm2;
                Charge.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * -T_pHppm2;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 20)
            {
                // BM 20 to 33 and the final else always give half the correction to cations and
                // half to anions. Within each half the share goes either to one fixed ion or to a
                // group by ratio. Here Na and Mg share the cation half by ratio and Cl takes the
                // whole anion half: Na 1, Mg 1 and T_pHppm2 = -4 give Na 1, Mg 1, Cl 2.
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2);
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2);
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = -T_pHppm2 / 2;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 21)
            {
                // Same cation split as BM 20, with the anion half on SO4 instead of Cl.
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2);
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2);
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = -T_pHppm2 / 2;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 22)
            {
                // BM 22 and 23 repeat BM 20 and 21 with Ca in place of Mg in the cation pair; 22
                // sends the anion half to Cl, 23 to SO4.
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = -T_pHppm2 / 2;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 23)
            {
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = -T_pHppm2 / 2;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 24)
            {
                // Na takes the cation half, and Cl and SO4 share the anion half by ratio. With Cl
                // 3, SO4 1 and T_pHppm2 = -2, Na gains 1, Cl 0.75 and SO4 0.25.
                Charge.NH4 = 0;
                Charge.Na = -T_pHppm2 / 2;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 25)
            {
                // BM 25 and 26 share the cation half between Mg and Ca by ratio; 25 puts the anion
                // half on Cl and 26 on SO4.
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Ca = pHppm2.Ca / (pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = -T_pHppm2 / 2;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 26)
            {
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Ca = pHppm2.Ca / (pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = -T_pHppm2 / 2;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 27)
            {
                // BM 27 and 28 put the cation half on Mg or Ca alone and split the anion half
                // between Cl and SO4 by ratio.
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = -T_pHppm2 / 2;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 28)
            {
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = -T_pHppm2 / 2;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 29)
            {
                // Na, Mg and Ca share the cation half by ratio; BM 29 sends the anion half to Cl
                // and BM 30 to SO4. Na 2, Mg 1, Ca 1 and T_pHppm2 = -4 give Na 1, Mg 0.5, Ca 0.5
                // and Cl 2.
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = -T_pHppm2 / 2;
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 30)
            {
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = 0;
                Charge.SO4 = -T_pHppm2 / 2;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 31)
            {
                // BM 31 to 33 split both halves by ratio. The cation pair is Na and Mg, Na and Ca,
                // or Mg and Ca, and the anion pair is Cl and SO4 in all three modes.
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2);
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg) * (-T_pHppm2 / 2);
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 32)
            {
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else if (BM == 33)
            {
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                // The divisor is written Ca plus Mg here and Mg plus Ca on the next line; the sum
                // is the same, so the two shares still add to the cation half.
                Charge.Mg = pHppm2.Mg / (pHppm2.Ca + pHppm2.Mg) * (-T_pHppm2 / 2);
                Charge.Ca = pHppm2.Ca / (pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else
            {
                // Any BM not matched above, including zero, negatives, fractions or values over
                // 33, shares the cation half over Na, Mg and Ca and the anion half over Cl and
                // SO4, each by ratio. With T_pHppm2 = -2, Na 2, Mg 1, Ca 1, Cl 1 and SO4 1, the
                // shares are Na 0.5, Mg 0.25, Ca 0.25, Cl 0.5 and SO4 0.5.
                Charge.NH4 = 0;
                Charge.Na = pHppm2.Na / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.K = 0;
                Charge.Mg = pHppm2.Mg / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Ca = pHppm2.Ca / (pHppm2.Na + pHppm2.Mg + pHppm2.Ca) * (-T_pHppm2 / 2);
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

                Charge.F = 0;
                Charge.Cl = pHppm2.Cl / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.SO4 = pHppm2.SO4 / (pHppm2.Cl + pHppm2.SO4) * (-T_pHppm2 / 2);
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            
            // Each balanced value is the pHppm2 value plus its Charge share, so ions with a zero
            // share pass through unchanged. With nonzero divisors, the changes add up to
            // -T_pHppm2. The exception is the pH-adjusted branches with a chemical code other than
            // 1, 2 or 3, where nothing changes.
            CB.NH4 = pHppm2.NH4 + Charge.NH4;
            CB.Na = pHppm2.Na + Charge.Na;
            // The Na step is logged on every call, whatever BM is, tracing the value that feeds
            // CB2.Na.
            sw.WriteLine("CB.Na = pHppm2.Na + Charge.Na;");
            sw.WriteLine("pHppm2.Na = " + pHppm2.Na.ToString());
            sw.WriteLine("CB.Na = " + CB.Na.ToString());
            CB.K = pHppm2.K + Charge.K;
            CB.Mg = pHppm2.Mg + Charge.Mg;
            CB.Ca = pHppm2.Ca + Charge.Ca;
            CB.Sr = pHppm2.Sr + Charge.Sr;
            CB.Ba = pHppm2.Ba + Charge.Ba;
            CB.Fe = pHppm2.Fe + Charge.Fe;
            CB.F = pHppm2.F + Charge.F;
            CB.Cl = pHppm2.Cl + Charge.Cl;
            CB.SO4 = pHppm2.SO4 + Charge.SO4;
            CB.NO3 = pHppm2.NO3 + Charge.NO3;
            CB.Br = pHppm2.Br + Charge.Br;
            CB.CO3 = pHppm2.CO3 + Charge.CO3;
            CB.HCO3 = pHppm2.HCO3 + Charge.HCO3;
            CB.B = pHppm2.B + Charge.B;
            CB.PO4 = pHppm2.PO4 + Charge.PO4;
            
            // Converts each balanced value by dividing by the ion's charge factor in C and
            // multiplying by its formula weight in FW; CB.Ca 3 with C.Ca 2 and FW.Ca 40 gives 60.
            // C needs a nonzero factor for every ion listed here. Each conversion is followed by
            // log lines for the formula, the factor, the weight and the result.
            CB2.NH4 = CB.NH4 / C.NH4 * FW.NH4;
            sw.WriteLine("CB2.NH4 = CB.NH4 / C.NH4 * FW.NH4;");
            sw.WriteLine("C.NH4 = " + C.NH4.ToString());
            sw.WriteLine("FW.NH4 = " + FW.NH4.ToString());
            sw.WriteLine("CB2.NH4 = " + CB2.NH4.ToString());
            CB2.Na = CB.Na / C.Na * FW.Na;
            sw.WriteLine("CB2.Na = CB.Na / C.Na * FW.Na;");
            sw.WriteLine("C.Na = " + C.Na.ToString());
            sw.WriteLine("FW.Na = " + FW.Na.ToString());
            sw.WriteLine("CB2.Na = " + CB2.Na.ToString());
            CB2.K = CB.K / C.K * FW.K;
            sw.WriteLine("CB2.K = CB.K / C.K * FW.K;");
            sw.WriteLine("C.K = " + C.K.ToString());
            sw.WriteLine("FW.K = " + FW.K.ToString());
            sw.WriteLine("CB2.K = " + CB2.K.ToString());
            CB2.Mg = CB.Mg / C.Mg * FW.Mg;
            sw.WriteLine("CB2.Mg = CB.Mg / C.Mg * FW.Mg;");
            sw.WriteLine("C.Mg = " + C.Mg.ToString());
            sw.WriteLine("FW.Mg = " + FW.Mg.ToString());
            sw.WriteLine("CB2.Mg = " + CB2.Mg.ToString());
            CB2.Ca = CB.Ca / C.Ca * FW.Ca;
            sw.WriteLine("CB2.Ca = CB.Ca / C.Ca * FW.Ca;");
            sw.WriteLine("C.Ca = " + C.Ca.ToString());
            sw.WriteLine("FW.Ca = " + FW.Ca.ToString());
            sw.WriteLine("CB2.Ca = " + CB2.Ca.ToString());
            CB2.Sr = CB.Sr / C.Sr * FW.Sr;
            sw.WriteLine("CB2.Sr = CB.Sr / C.Sr * FW.Sr;");
            sw.WriteLine("C.Sr = " + C.Sr.ToString());
            sw.WriteLine("FW.Sr = " + FW.Sr.ToString());
            sw.WriteLine("CB2.Sr = " + CB2.Sr.ToString());
            CB2.Ba = CB.Ba / C.Ba * FW.Ba;
            sw.WriteLine("CB2.Ba = CB.Ba / C.Ba * FW.Ba;");
            sw.WriteLine("C.Ba = " + C.Ba.ToString());
            sw.WriteLine("FW.Ba = " + FW.Ba.ToString());
            sw.WriteLine("CB2.Ba = " + CB2.Ba.ToString());
            CB2.Fe = CB.Fe / C.Fe * FW.Fe;
            sw.WriteLine("CB2.Fe = CB.Fe / C.Fe * FW.Fe;");
            sw.WriteLine("C.Fe = " + C.Fe.ToString());
            sw.WriteLine("FW.Fe = " + FW.Fe.ToString());
            sw.WriteLine("CB2.Fe = " + CB2.Fe.ToString());
            CB2.F = CB.F / C.F * FW.F;
            sw.WriteLine("CB2.F = CB.F / C.F * FW.F;");
            sw.WriteLine("C.F = " + C.F.ToString());
            sw.WriteLine("FW.F = " + FW.F.ToString());
            sw.WriteLine("CB2.F = " + CB2.F.ToString());
            CB2.Cl = CB.Cl / C.Cl * FW.Cl;
            sw.WriteLine("CB2.Cl = CB.Cl / C.Cl * FW.Cl;");
            sw.WriteLine("C.Cl = " + C.Cl.ToString());
            sw.WriteLine("FW.Cl = " + FW.Cl.ToString());
            sw.WriteLine("CB2.Cl = " + CB2.Cl.ToString());
            CB2.SO4 = CB.SO4 / C.SO4 * FW.SO4;
            sw.WriteLine("CB2.SO4 = CB.SO4 / C.SO4 * FW.SO4;");
            sw.WriteLine("C.SO4 = " + C.SO4.ToString());
            sw.WriteLine("FW.SO4 = " + FW.SO4.ToString());
            sw.WriteLine("CB2.SO4 = " + CB2.SO4.ToString());
            CB2.NO3 = CB.NO3 / C.NO3 * FW.NO3;
            sw.WriteLine("CB2.NO3 = CB.NO3 / C.NO3 * FW.NO3;");
            sw.WriteLine("C.NO3 = " + C.NO3.ToString());
            sw.WriteLine("FW.NO3 = " + FW.NO3.ToString());
            sw.WriteLine("CB2.NO3 = " + CB2.NO3.ToString());
            CB2.Br = CB.Br / C.Br * FW.Br;
            sw.WriteLine("CB2.Br = CB.Br / C.Br * FW.Br;");
            sw.WriteLine("C.Br = " + C.Br.ToString());
            sw.WriteLine("FW.Br = " + FW.Br.ToString());
            sw.WriteLine("CB2.Br = " + CB2.Br.ToString());
            CB2.CO3 = CB.CO3 / C.CO3 * FW.CO3;
            sw.WriteLine("CB2.CO3 = CB.CO3 / C.CO3 * FW.CO3;");
            sw.WriteLine("C.CO3 = " + C.CO3.ToString());
            sw.WriteLine("FW.CO3 = " + FW.CO3.ToString());
            sw.WriteLine("CB2.CO3 = " + CB2.CO3.ToString());
            CB2.HCO3 = CB.HCO3 / C.HCO3 * FW.HCO3;
            sw.WriteLine("CB2.HCO3 = CB.HCO3 / C.HCO3 * FW.HCO3;");
            sw.WriteLine("C.HCO3 = " + C.HCO3.ToString());
            sw.WriteLine("FW.HCO3 = " + FW.HCO3.ToString());
            sw.WriteLine("CB2.HCO3 = " + CB2.HCO3.ToString());
            CB2.B = CB.B / C.B * FW.B;
            sw.WriteLine("CB2.B = CB.B / C.B * FW.B;");
            sw.WriteLine("C.B = " + C.B.ToString());
            sw.WriteLine("FW.B = " + FW.B.ToString());
            sw.WriteLine("CB2.B = " + CB2.B.ToString());
            CB2.PO4 = CB.PO4 / C.PO4 * FW.PO4;
            sw.WriteLine("CB2.PO4 = CB.PO4 / C.PO4 * FW.PO4;");
            sw.WriteLine("C.PO4 = " + C.PO4.ToString());
            sw.WriteLine("FW.PO4 = " + FW.PO4.ToString());
            sw.WriteLine("CB2.PO4 = " + CB2.PO4.ToString());
            // SiO2 takes no part in the charge balance; its ppm value is copied unchanged into CB2
            // and is later counted in T_feed.
            CB2.SiO2 = ppm.SiO2;
            sw.WriteLine("CB2.SiO2 = ppm.SiO2;");
            sw.WriteLine("ppm.SiO2 = " + ppm.SiO2.ToString());
            sw.WriteLine("CB2.SiO2 = " + CB2.SiO2.ToString());
            
            // Uncharged CO2 is either a flow-weighted blend of raw and recycle CO2 or is derived
            // from the carbon total; the same choice is repeated below for the CO2 output.
            if (pass1TargetRecirculation == true)
            {
                // Flow-weighted mean: RawCO2 10 at flow 3 and RecycleCO2 20 at flow 1 give (30 +
                // 20) / 4 = 12.5. The flows default to zero, so a caller that enables
                // recirculation must pass a nonzero total flow, or the result is NaN.
                Uncharged.CO2 = (RawCO2 * Flowrawwater + RecycleCO2 * Flowrecycle) / (Flowrawwater + Flowrecycle);
            }
            else
            {
                // Multiplies total carbon by the CO2 fraction from MF, then by 44.009, the molar
                // mass of CO2 in g/mol, and by 1000; T_Carbon 0.001 with MF.CO2 0.5 gives 22.0045.
                Uncharged.CO2 = T_Carbon * MF.CO2 * 44.009 * 1000;
            }

            // Boric acid is the part of the reference boron in ppm that is not held in CB2.B;
            // ppm.B 5 with CB2.B 1.2 leaves 3.8. The balancing step can move CB2.B away from
            // ppm.B, so this value follows the adjustment and goes negative if CB2.B exceeds
            // ppm.B.
            Uncharged.BOH3 = ppm.B - CB2.B;
            // Ammonia is derived the same way, as reference NH4 minus the converted CB2.NH4.
            Uncharged.NH3 = ppm.NH4 - CB2.NH4;

            // T_feed sums all eighteen CB2 entries, SiO2 included; the uncharged CO2, BOH3 and NH3
            // values are not part of it.
            T_feed = CB2.NH4 + CB2.Na + CB2.K + CB2.Mg + CB2.Ca + CB2.Sr + CB2.Ba + CB2.Fe + CB2.F + CB2.Cl + CB2.SO4 + CB2.NO3 + CB2.Br + CB2.CO3 + CB2.HCO3 + CB2.B + CB2.PO4 + CB2.SiO2;

            // Evaluates the same expressions as Uncharged.CO2 above, so the CO2 output and
            // Uncharged.CO2 hold equal values. A change to one formula must be mirrored in the
            // other.
            if (pass1TargetRecirculation == true)
            {
                CO2 = (RawCO2 * Flowrawwater + RecycleCO2 * Flowrecycle) / (Flowrawwater + Flowrecycle);
            }
            else
            {
                // Same product as the Uncharged.CO2 line; only the order of the first two factors
                // differs, and multiplication gives the same result either way.
                CO2 = (MF.CO2 * T_Carbon) * 44.009 * 1000;
            }
            // Flush and Close run only when every step above has completed; closing writes the
            // buffered log lines to the file and releases it for the next call on the same day.
            sw.Flush();
            sw.Close();
        }
    }
}
