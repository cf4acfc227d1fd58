/*
 * Rebalances an ion profile by spreading a charge imbalance over a chosen set of ions. It then
 * converts the result into the caller's ion composition and derives a total and a dissolved CO2
 * value. Ion_Balance2 reads the imbalance T_pHppm2 and the mode BM and fills a local _Charge
 * adjustment for each ion. It adds that adjustment to pHppm2 to form a ChargeBalance, then divides
 * each entry by its charge factor and multiplies it by its formula weight into CB2. CB2,
 * Uncharged, T_feed and CO2 are ref parameters written in place. Formulas and intermediate values
 * are appended to a text log kept per day, which is flushed and closed before return.
 */
using System;
using System.IO;

namespace QPlusLib
{
    public static partial class Q_Functions
    {
    
        /// <summary>
        /// Results leave only through the ref parameters: CB2 gets the eighteen ion fields written
        /// below, and Uncharged gets CO2, BOH3 and NH3. T_feed gets the sum of those CB2 fields,
        /// and CO2 gets the same value as Uncharged.CO2. Any other fields of these structs keep
        /// what the caller passed. BM is a double compared by exact equality, so only the whole
        /// numbers 1 to 33 pick a named branch; any other value, such as 0, 34 or 2.5, takes the
        /// final else. The flow and raw or recycle CO2 arguments are read only when
        /// pass1TargetRecirculation is true.
        /// </summary>
        public static void Ion_Balance2(ref _Ioncomposition CB2, ref double T_feed, ref _Uncharged Uncharged, ref double CO2, PhIonProfileSecond pHppm2, double T_pHppm2, double BM, FormulaWeights FW, ChargeFactors C, _Ioncomposition ppm, double T_Carbon, CarbonateSpeciesFractions MF, bool pass1TargetRecirculation = false, double Flowrawwater = 0, double Flowrecycle = 0, double RawCO2 = 0, double RecycleCO2 = 0, int stageIndex = 0)
        {

            // The ValueLog folder under the application base directory is created below if it is
            // missing, because StreamWriter does not create folders.
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\ValueLog\\";
            // The name joins the folder, the current local date as yyyyMMdd and the suffix
            // _Ion_Balance2 with a .txt extension. Every call on the same day therefore writes
            // into one file, and a new file starts when the date changes.
            string filePath = string.Format("{0}{1:yyyyMMdd}{2}.txt", path, DateTime.Now, "_Ion_Balance2");

            Directory.CreateDirectory(path);
            StreamWriter sw = null;
            // A missing file is created and an existing one is appended to, so the lines from
            // earlier calls that day are kept and each call adds its own lines after them.
            if (!(File.Exists(filePath)))
                sw = new StreamWriter(filePath, false);
            else
                sw = new StreamWriter(filePath, true);

            // Holds the adjustment for each ion. default(_Charge) starts every field at zero, and
            // the branch chosen below assigns the fields. Each adjustment carries the opposite
            // sign of T_pHppm2, so a positive imbalance lowers the chosen ions once the adjustment
            // is added in the ChargeBalance step.
            _Charge Charge = default(_Charge);

            // Mode 1 splits -T_pHppm2 in half: one half goes over all eight cations and the other
            // over the seven anions other than CO3 and HCO3. Each ion's share is in proportion to
            // its own value in pHppm2. Example: T_pHppm2 = 4, Na = 2, Ca = 6, Cl = 3, SO4 = 1 and
            // all others zero. The cation sum of 8 gives Na -0.5 and Ca -1.5, and the anion sum of
            // 4 gives Cl -1.5 and SO4 -0.5, so the shares total -4.
            if (BM == 1)
            {
                // Every cation share uses the same denominator, so the eight shares add up to
                // -T_pHppm2 / 2 when that sum is nonzero. If all eight cations are zero, the
                // division is 0/0 and gives NaN, which then carries into CB, CB2 and T_feed.
                Charge.NH4 = pHppm2.NH4 / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                Charge.Na = pHppm2.Na / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);


                // Only this mode writes the Ion_Balance2 header. Mode 4 logs its own Na lines
                // without a header, and every other mode logs nothing until the CB.Na lines after
                // the branches.
                sw.WriteLine("Ion_Balance2");
                sw.WriteLine("================================================");
                sw.WriteLine("BM = 1");
                sw.WriteLine("Charge.Na = pHppm2.Na / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);");
                sw.WriteLine("pHppm2.Na = " + pHppm2.Na);
                sw.WriteLine("pHppm2.NH4 = " + pHppm2.NH4);
                sw.WriteLine("pHppm2.K = " + pHppm2.K);
                sw.WriteLine("pHppm2.Mg = " + pHppm2.Mg);
                sw.WriteLine("pHppm2.Ca = " + pHppm2.Ca);
                sw.WriteLine("pHppm2.Sr = " + pHppm2.Sr);
                sw.WriteLine("pHppm2.Ba = " + pHppm2.Ba);
                sw.WriteLine("pHppm2.Fe = " + pHppm2.Fe);
                sw.WriteLine("T_pHppm2 = " + T_pHppm2);
                sw.WriteLine("Charge.Na = " + Charge.Na);

                Charge.K = pHppm2.K / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                Charge.Mg = pHppm2.Mg / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                Charge.Ca = pHppm2.Ca / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                Charge.Sr = pHppm2.Sr / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                Charge.Ba = pHppm2.Ba / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);
                Charge.Fe = pHppm2.Fe / (pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe) * (-T_pHppm2 / 2);

                // The anion half is divided by the sum of F, Cl, SO4, NO3, Br, B and PO4.
                // Carbonate species stay out of both the sum and the adjustment.
                Charge.F = pHppm2.F / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                Charge.Cl = pHppm2.Cl / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                Charge.SO4 = pHppm2.SO4 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                Charge.NO3 = pHppm2.NO3 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                Charge.Br = pHppm2.Br / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                Charge.CO3 = 0;
                Charge.HCO3 = 0;
                Charge.B = pHppm2.B / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);
                Charge.PO4 = pHppm2.PO4 / (pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.B + pHppm2.PO4) * (-T_pHppm2 / 2);

            }else if (BM == 2)
            {
                // Mode 2 puts the whole imbalance on the cations, each in proportion to its share
                // of the eight-cation sum, and sets every anion adjustment to zero. Example:
                // T_pHppm2 = 3 with Na = 1, Mg = 2 and the rest zero gives Na -1 and Mg -2.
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

            }else if (BM == 3)
            {
                // Mode 3 mirrors mode 2: the cations get nothing, and the seven non-carbonate
                // anions share the full -T_pHppm2 by proportion.
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
                Charge.Mg = 0;
                Charge.Ca = 0;
                Charge.Sr = 0;
                Charge.Ba = 0;
                Charge.Fe = 0;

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
            else if (BM == 4)
            {
                // Modes 4 to 8 put all of -T_pHppm2 on one ion regardless of that ion's current
                // value: Na here, then Mg, Ca, Cl and SO4 in modes 5 to 8. With T_pHppm2 = 2 and
                // Na = 0.5, CB.Na becomes -1.5, since nothing clamps the sum at zero.
                Charge.NH4 = 0;
                Charge.Na = -T_pHppm2;
                // Mode 4 is the only single-ion mode that logs. Its lines carry no header, so in
                // the file they follow directly after whatever the previous call wrote.
                sw.WriteLine("BM = 4");
                sw.WriteLine("Charge.Na = (-T_pHppm2);");
                sw.WriteLine("T_pHppm2 = " + T_pHppm2);
                sw.WriteLine("Charge.Na = " + Charge.Na);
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
                // Mode 5: all of -T_pHppm2 goes to Mg.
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
                // Mode 6: all of -T_pHppm2 goes to Ca.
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
                // Mode 7: all of -T_pHppm2 goes to Cl.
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
                // Mode 8: all of -T_pHppm2 goes to SO4.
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
                // Modes 9 and 10 split the full adjustment between Na and one other cation by
                // their ratio: Mg here, Ca in mode 10. With Na = 3, Mg = 1 and T_pHppm2 = 2, Na
                // gets -1.5 and Mg gets -0.5. If both values are zero, the ratio is 0/0 and both
                // shares are NaN.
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
                // Mode 10 uses the same proportional split as mode 9, between Na and Ca.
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
                // Modes 11, 12 and 14 to 17 split the imbalance equally, half to one cation and
                // half to one anion, without regard to their current values. Here Na and Cl each
                // get -T_pHppm2 / 2, so with T_pHppm2 = 4 both drop by 2.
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
                // Mode 12: Na and SO4 each take half of -T_pHppm2.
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
                // Mode 13 breaks the equal-half pattern. The full -T_pHppm2 is shared between Mg
                // and Ca in proportion to their values, and no anion is adjusted.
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
                // Mode 14: Mg and Cl each take half.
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
                // Mode 15: Mg and SO4 each take half.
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
                // Mode 16: Ca and Cl each take half.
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
                // Mode 17: Ca and SO4 each take half.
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
                // Mode 18 places the full adjustment on the anions only, split between Cl and SO4
                // by their ratio. Cl = 6, SO4 = 2 and T_pHppm2 = 4 give Cl -3 and SO4 -1.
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
                // Mode 19 spreads the full adjustment over Na, Mg and Ca by proportion and leaves
                // the anions alone.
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
                // Modes 20 to 33 pair a cation group with an anion group, each group taking half
                // of -T_pHppm2. Within a group of more than one ion, that half is shared by
                // proportion. Here Na and Mg share the cation half and Cl takes the whole anion
                // half.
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
                // Mode 21: Na and Mg share the cation half, and SO4 takes the anion half.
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
                // Mode 22: Na and Ca share the cation half, and Cl takes the anion half.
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
                // Mode 23: Na and Ca share the cation half, and SO4 takes the anion half.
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
                // Mode 24: Na alone takes the cation half, while Cl and SO4 share the anion half
                // by proportion.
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
                // Mode 25: Mg and Ca share the cation half, and Cl takes the anion half.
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
                // Mode 26: Mg and Ca share the cation half, and SO4 takes the anion half.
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
                // Mode 27: Mg alone takes the cation half, while Cl and SO4 share the anion half.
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
                // Mode 28: Ca alone takes the cation half, while Cl and SO4 share the anion half.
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
                // Mode 29: Na, Mg and Ca share the cation half, and Cl takes the anion half.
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
                // Mode 30: Na, Mg and Ca share the cation half, and SO4 takes the anion half.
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
                // Mode 31: Na and Mg share the cation half, while Cl and SO4 share the anion half.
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
                // Mode 32: Na and Ca share the cation half, while Cl and SO4 share the anion half.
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
                // Mode 33: Mg and Ca share the cation half, while Cl and SO4 share the anion half.
                // The Mg denominator lists Ca first, which gives the same sum.
                Charge.NH4 = 0;
                Charge.Na = 0;
                Charge.K = 0;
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
                // Any BM not matched above lands here. Na, Mg and Ca share the cation half, and Cl
                // and SO4 share the anion half, each by proportion. Example: T_pHppm2 = 2, Na = 1,
                // Mg = 1, Ca = 2, Cl = 3 and SO4 = 1 give Na -0.25, Mg -0.25, Ca -0.5, Cl -0.75
                // and SO4 -0.25.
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
            // CB is the balanced profile in the same units as pHppm2: each field is the input
            // value plus its adjustment. Continuing the mode 1 example, pHppm2.Na = 2 and
            // Charge.Na = -0.5 give CB.Na = 1.5.
            ChargeBalance CB = default(ChargeBalance);
            // Among the cations, NH4, K, Sr, Ba and Fe receive a nonzero adjustment only in modes
            // 1 and 2. In all other modes these entries equal their pHppm2 values.
            CB.NH4 = pHppm2.NH4 + Charge.NH4;
            CB.Na = pHppm2.Na + Charge.Na;
            // These Na lines are logged in every mode, including the modes that wrote nothing
            // inside their branch.
            sw.WriteLine("CB.Na = pHppm2.Na + Charge.Na;");
            sw.WriteLine("pHppm2.Na = " + pHppm2.Na);
            sw.WriteLine("CB.Na = " + CB.Na);
            CB.K = pHppm2.K + Charge.K;
            CB.Mg = pHppm2.Mg + Charge.Mg;
            CB.Ca = pHppm2.Ca + Charge.Ca;
            CB.Sr = pHppm2.Sr + Charge.Sr;
            CB.Ba = pHppm2.Ba + Charge.Ba;
            CB.Fe = pHppm2.Fe + Charge.Fe;

            // Among the anions, F, NO3, Br, B and PO4 are adjusted only in modes 1 and 3. CO3 and
            // HCO3 adjustments are zero in every branch, so those two always pass through
            // unchanged.
            CB.F = pHppm2.F + Charge.F;
            CB.Cl = pHppm2.Cl + Charge.Cl;
            CB.SO4 = pHppm2.SO4 + Charge.SO4;
            CB.NO3 = pHppm2.NO3 + Charge.NO3;
            CB.Br = pHppm2.Br + Charge.Br;
            CB.CO3 = pHppm2.CO3 + Charge.CO3;
            CB.HCO3 = pHppm2.HCO3 + Charge.HCO3;
            CB.B = pHppm2.B + Charge.B;
            CB.PO4 = pHppm2.PO4 + Charge.PO4;

            // Each CB2 entry divides the balanced value by the ion's charge factor C and
            // multiplies it by its formula weight FW. The formula, both factors and the result are
            // then logged in turn. Example: CB.Na = 1.5 with C.Na = 1 and FW.Na = 23 gives CB2.Na
            // = 34.5.
            CB2.NH4 = CB.NH4 / C.NH4 * FW.NH4;
            sw.WriteLine("CB2.NH4 = CB.NH4 / C.NH4 * FW.NH4;");
            sw.WriteLine("C.NH4 = " + C.NH4);
            sw.WriteLine("FW.NH4 = " + FW.NH4);
            sw.WriteLine("CB2.NH4 = " + CB2.NH4);
            CB2.Na = CB.Na / C.Na * FW.Na;
            sw.WriteLine("CB2.Na = CB.Na / C.Na * FW.Na;");
            sw.WriteLine("C.Na = " + C.Na);
            sw.WriteLine("FW.Na = " + FW.Na);
            sw.WriteLine("CB2.Na = " + CB2.Na);
            CB2.K = CB.K / C.K * FW.K;
            sw.WriteLine("CB2.K = CB.K / C.K * FW.K;");
            sw.WriteLine("C.K = " + C.K);
            sw.WriteLine("FW.K = " + FW.K);
            sw.WriteLine("CB2.K = " + CB2.K);
            CB2.Mg = CB.Mg / C.Mg * FW.Mg;
            sw.WriteLine("CB2.Mg = CB.Mg / C.Mg * FW.Mg;");
            sw.WriteLine("C.Mg = " + C.Mg);
            sw.WriteLine("FW.Mg = " + FW.Mg);
            sw.WriteLine("CB2.Mg = " + CB2.Mg);
            CB2.Ca = CB.Ca / C.Ca * FW.Ca;
            sw.WriteLine("CB2.Ca = CB.Ca / C.Ca * FW.Ca;");
            sw.WriteLine("C.Ca = " + C.Ca);
            sw.WriteLine("FW.Ca = " + FW.Ca);
            sw.WriteLine("CB2.Ca = " + CB2.Ca);
            CB2.Sr = CB.Sr / C.Sr * FW.Sr;
            sw.WriteLine("CB2.Sr = CB.Sr / C.Sr * FW.Sr;");
            sw.WriteLine("C.Sr = " + C.Sr);
            sw.WriteLine("FW.Sr = " + FW.Sr);
            sw.WriteLine("CB2.Sr = " + CB2.Sr);
            CB2.Ba = CB.Ba / C.Ba * FW.Ba;
            sw.WriteLine("CB2.Ba = CB.Ba / C.Ba * FW.Ba;");
            sw.WriteLine("C.Ba = " + C.Ba);
            sw.WriteLine("FW.Ba = " + FW.Ba);
            sw.WriteLine("CB2.Ba = " + CB2.Ba);
            CB2.Fe = CB.Fe / C.Fe * FW.Fe;
            sw.WriteLine("CB2.Fe = CB.Fe / C.Fe * FW.Fe;");
            sw.WriteLine("C.Fe = " + C.Fe);
            sw.WriteLine("FW.Fe = " + FW.Fe);
            sw.WriteLine("CB2.Fe = " + CB2.Fe);

            CB2.F = CB.F / C.F * FW.F;
            sw.WriteLine("CB2.F = CB.F / C.F * FW.F;");
            sw.WriteLine("C.F = " + C.F);
            sw.WriteLine("FW.F = " + FW.F);
            sw.WriteLine("CB2.F = " + CB2.F);
            CB2.Cl = CB.Cl / C.Cl * FW.Cl;
            sw.WriteLine("CB2.Cl = CB.Cl / C.Cl * FW.Cl;");
            sw.WriteLine("C.Cl = " + C.Cl);
            sw.WriteLine("FW.Cl = " + FW.Cl);
            sw.WriteLine("CB2.Cl = " + CB2.Cl);

            CB2.SO4 = CB.SO4 / C.SO4 * FW.SO4;
            sw.WriteLine("CB2.SO4 = CB.SO4 / C.SO4 * FW.SO4;");
            sw.WriteLine("C.SO4 = " + C.SO4);
            sw.WriteLine("FW.SO4 = " + FW.SO4);
            sw.WriteLine("CB2.SO4 = " + CB2.SO4);
            CB2.NO3 = CB.NO3 / C.NO3 * FW.NO3;
            sw.WriteLine("CB2.NO3 = CB.NO3 / C.NO3 * FW.NO3;");
            sw.WriteLine("C.NO3 = " + C.NO3);
            sw.WriteLine("FW.NO3 = " + FW.NO3);
            sw.WriteLine("CB2.NO3 = " + CB2.NO3);
            CB2.Br = CB.Br / C.Br * FW.Br;
            sw.WriteLine("CB2.Br = CB.Br / C.Br * FW.Br;");
            sw.WriteLine("C.Br = " + C.Br);
            sw.WriteLine("FW.Br = " + FW.Br);
            sw.WriteLine("CB2.Br = " + CB2.Br);

            CB2.CO3 = CB.CO3 / C.CO3 * FW.CO3;
            sw.WriteLine("CB2.CO3 = CB.CO3 / C.CO3 * FW.CO3;");
            sw.WriteLine("C.CO3 = " + C.CO3);
            sw.WriteLine("FW.CO3 = " + FW.CO3);
            sw.WriteLine("CB2.CO3 = " + CB2.CO3);
            CB2.HCO3 = CB.HCO3 / C.HCO3 * FW.HCO3;
            sw.WriteLine("CB2.HCO3 = CB.HCO3 / C.HCO3 * FW.HCO3;");
            sw.WriteLine("C.HCO3 = " + C.HCO3);
            sw.WriteLine("FW.HCO3 = " + FW.HCO3);
            sw.WriteLine("CB2.HCO3 = " + CB2.HCO3);
            CB2.B = CB.B / C.B * FW.B;
            sw.WriteLine("CB2.B = CB.B / C.B * FW.B;");
            sw.WriteLine("C.B = " + C.B);
            sw.WriteLine("FW.B = " + FW.B);
            sw.WriteLine("CB2.B = " + CB2.B);
            CB2.PO4 = CB.PO4 / C.PO4 * FW.PO4;
            sw.WriteLine("CB2.PO4 = CB.PO4 / C.PO4 * FW.PO4;");
            sw.WriteLine("C.PO4 = " + C.PO4);
            sw.WriteLine("FW.PO4 = " + FW.PO4);
            sw.WriteLine("CB2.PO4 = " + CB2.PO4);
            // SiO2 has no charge entry, so it is copied straight from ppm and the balancing does
            // not touch it.
            CB2.SiO2 = ppm.SiO2;
            sw.WriteLine("CB2.SiO2 = ppm.SiO2");
            sw.WriteLine("ppm.SiO2 = " + ppm.SiO2);
            sw.WriteLine("CB2.SiO2 = " + CB2.SiO2);

            // Only an exact zero is replaced by 0.01; negative Mg or Ca values left by a large
            // adjustment pass through unchanged. This floor runs before T_feed is summed, so a
            // replaced value adds 0.01 to the total.
            if (CB2.Mg == 0) { CB2.Mg = 0.01; }
            if (CB2.Ca == 0) { CB2.Ca = 0.01; }

            // With pass1TargetRecirculation, the CO2 is the flow-weighted mean of the raw-water
            // and recycle values. RawCO2 = 10 at flow 3 and RecycleCO2 = 2 at flow 1 give (30 + 2)
            // / 4 = 8. If both flows are zero, as with the default arguments, the quotient is 0/0
            // and yields NaN.
            if (pass1TargetRecirculation) {
                Uncharged.CO2 = (RawCO2 * Flowrawwater + RecycleCO2 * Flowrecycle)/(Flowrawwater + Flowrecycle);
            } else
            {
                // Otherwise the CO2 is the total carbon times the CO2 fraction from MF, scaled by
                // 44.009 and 1000. T_Carbon and MF are read only on this path.
                Uncharged.CO2 = T_Carbon * MF.CO2 * 44.009 * 1000;
            }

            // The uncharged boron and ammonia are what remains of ppm.B and ppm.NH4 after the
            // balanced CB2 amounts are taken out. Nothing stops either difference from going
            // negative.
            Uncharged.BOH3 = ppm.B - CB2.B;
            Uncharged.NH3 = ppm.NH4 - CB2.NH4;
            // T_feed is the sum of all eighteen CB2 fields written above, including SiO2 and the
            // Mg and Ca floors. The uncharged species and CO2 are not part of it.
            T_feed = CB2.NH4 + CB2.Na + CB2.K + CB2.Mg + CB2.Ca + CB2.Sr + CB2.Ba + CB2.Fe + CB2.F + CB2.Cl + CB2.SO4 + CB2.NO3 + CB2.Br + CB2.CO3 + CB2.HCO3 + CB2.B + CB2.PO4 + CB2.SiO2;

            // The ref CO2 output repeats the choice made for Uncharged.CO2 with the same inputs,
            // so the two values end up equal.
            if (pass1TargetRecirculation) {
                CO2 = (RawCO2 * Flowrawwater + RecycleCO2 * Flowrecycle)/(Flowrawwater + Flowrecycle);
            } else
            {
                CO2 = MF.CO2 * T_Carbon * 44.009 * 1000;
            }

            // Flush and Close push the logged lines to disk and release the file, so the next call
            // on the same day can open it again for appending.
            sw.Flush();
            sw.Close();
        }

    }
}
