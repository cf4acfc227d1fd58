/*
 * Works out an ion composition and scaling indices for water. Ion_Balance4 takes the per-ion
 * values in pHppm2 and takes the dose T_pHppm2 off the carbonate species. It then converts each
 * ion with its charge factor and formula weight and fills the ref outputs CB2, Uncharged, T_feed
 * and CO2. Solubility turns an adjusted-feed and a concentrate composition into molarities, ionic
 * strength, temperature-dependent constants and activity terms, then writes percent saturations
 * and the Langelier and Stiff-Davis indices into S_AdjFeed and S_Conc. The two methods share no
 * state, and each prints its inputs to the console before computing. The feed and concentrate
 * halves of Solubility run the same formulas and differ only in their input composition and pH
 * source.
 */
using System;
using System.Linq;

namespace QPlusLib
{
    public static partial class Q_Functions
    {
        /// <summary>
        /// CB2, T_feed, Uncharged and CO2 are ref results; fields of CB2 and Uncharged that are not
        /// assigned here, such as the pH that Solubility reads from a composition, keep the values
        /// the caller passed in.
        /// </summary>
        public static void Ion_Balance4(ref _Ioncomposition CB2, ref double T_feed, ref _Uncharged Uncharged, ref double CO2,
        PhIonProfileSecond pHppm2, double T_pHppm2, double chemical, FormulaWeights FW, ChargeFactors C, _Ioncomposition ppm, double T_Carbon, CarbonateSpeciesFractions MF)
        {
            // Prints every input to the console for tracing; none of the results depend on this
            // output.
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine("Ion_Balance4 INPUT -----------------------");
            Console.WriteLine("pHppm2");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(pHppm2)));
            Console.WriteLine(string.Format("T_pHppm2:{0}", T_pHppm2));
            Console.WriteLine(string.Format("chemical:{0}", chemical));
            Console.WriteLine("FW");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(FW)));
            Console.WriteLine("C");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(C)));
            Console.WriteLine("ppm");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(ppm)));
            Console.WriteLine(string.Format("T_Carbon:{0}", T_Carbon));
            Console.WriteLine("MF");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(MF)));
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine();

            // Charge and CB are struct locals without an initializer, so both branches assign
            // every field before any is read, as C# definite assignment needs.
            _Charge Charge;
            ChargeBalance CB;
            // Only chemical == 3 splits the dose between CO3 and HCO3. For T_pHppm2 = 4 this gives
            // CO3 = -2 and HCO3 = -2, while any other value of chemical gives HCO3 = -4 and CO3 =
            // 0.
            if (chemical == 3)
            {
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
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = -T_pHppm2 / 2; // 탄산나트륨 사용 시.
                Charge.HCO3 = -(T_pHppm2) / 2; // 탄산나트륨 사용 시.
                Charge.B = 0;
                Charge.PO4 = 0;
            }
            else
            {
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
                Charge.SO4 = 0;
                Charge.NO3 = 0;
                Charge.Br = 0;
                Charge.CO3 = 0;
                Charge.HCO3 = -T_pHppm2;
                Charge.B = 0;
                Charge.PO4 = 0;
            }

            // Each CB field is the pHppm2 value plus its Charge adjustment, so only CO3 and HCO3
            // can change; every other ion passes through unchanged.
            CB.NH4 = pHppm2.NH4 + Charge.NH4;
            CB.Na = pHppm2.Na + Charge.Na;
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

            // Each ion is divided by its charge factor and multiplied by its formula weight. For
            // example, CB.Ca = 2, C.Ca = 2 and FW.Ca = 40.08 give CB2.Ca = 40.08. A zero charge
            // factor yields infinity or NaN as a double rather than an exception.
            CB2.NH4 = (CB.NH4 / C.NH4) * FW.NH4;
            CB2.Na = (CB.Na / C.Na) * FW.Na;
            CB2.K = (CB.K / C.K) * FW.K;
            CB2.Mg = (CB.Mg / C.Mg) * FW.Mg;
            CB2.Ca = (CB.Ca / C.Ca) * FW.Ca;
            CB2.Sr = (CB.Sr / C.Sr) * FW.Sr;
            CB2.Ba = (CB.Ba / C.Ba) * FW.Ba;
            CB2.Fe = (CB.Fe / C.Fe) * FW.Fe;
            CB2.F = (CB.F / C.F) * FW.F;
            CB2.Cl = (CB.Cl / C.Cl) * FW.Cl;
            CB2.SO4 = (CB.SO4 / C.SO4) * FW.SO4;
            CB2.NO3 = (CB.NO3 / C.NO3) * FW.NO3;
            CB2.Br = (CB.Br / C.Br) * FW.Br;
            CB2.CO3 = (CB.CO3 / C.CO3) * FW.CO3;
            CB2.HCO3 = (CB.HCO3 / C.HCO3) * FW.HCO3;
            CB2.B = (CB.B / C.B) * FW.B;
            CB2.PO4 = (CB.PO4 / C.PO4) * FW.PO4;
            // SiO2 has no charge entry, so it is copied straight from ppm.
            CB2.SiO2 = ppm.SiO2;

            Uncharged.CO2 = T_Carbon * MF.CO2 * 44.009 * 1000;
            // The uncharged parts are what remains of the ppm totals after the charged parts. As a
            // result CB2.B + BOH3 sums to exactly ppm.B and CB2.NH4 + NH3 to ppm.NH4 inside
            // T_feed, however the split falls.
            Uncharged.BOH3 = ppm.B - CB2.B;
            Uncharged.NH3 = ppm.NH4 - CB2.NH4;

            // T_feed sums every charged ion in CB2, the three uncharged species, PO4 and SiO2.
            T_feed = CB2.NH4 + CB2.Na + CB2.K + CB2.Mg + CB2.Ca + CB2.Sr + CB2.Ba + CB2.Fe + CB2.F + CB2.Cl + CB2.SO4 + CB2.NO3 + CB2.Br + CB2.CO3 + CB2.HCO3 + CB2.B + Uncharged.CO2 + Uncharged.BOH3 + Uncharged.NH3 + CB2.PO4 + CB2.SiO2;
            // Holds the same product as Uncharged.CO2, returned separately through its own ref
            // parameter.
            CO2 = MF.CO2 * T_Carbon * 44.009 * 1000;
        }



        /// <summary>
        /// Results go into S_AdjFeed and S_Conc. The feed half uses the pH argument and the
        /// concentrate half uses Conc.pH. Both halves test Feed.Ca for the Langelier guard, and T
        /// is added to 273.15 as a Celsius temperature.
        /// </summary>
        public static void Solubility(ref _S_AdjFeed S_AdjFeed, ref _S_Conc S_Conc, _AdjFeed AdjFeed, FormulaWeights FW, ChargeFactors C, double T, _Ioncomposition Feed, _Ioncomposition Conc, double pH)
        {
            Console.WriteLine("==Solubility==");
            Console.WriteLine("AdjFeed");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(AdjFeed)));
            Console.WriteLine("FW");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(FW)));
            Console.WriteLine("C");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(C)));
            Console.WriteLine("T");
            Console.WriteLine(T.ToString());
            Console.WriteLine("Feed");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Feed)));
            Console.WriteLine("Conc");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Conc)));
            Console.WriteLine("pH");
            Console.WriteLine(pH.ToString());
            Console.WriteLine("==Solubility==");


            // Only AdjFeed_M is zeroed with default. The other struct locals, such as AdjFeed_IS,
            // Conc_M and Conc_IS, have every field assigned before use.
            _AdjFeed_M AdjFeed_M = default(_AdjFeed_M);
            _AdjFeed_IS AdjFeed_IS;

            double AdjFeed_T_IS;
            double AdjFeed_Ksp_i;
            double AdjFeed_Ksp_ii;
            double AdjFeed_Ksp_iv;
            double AdjFeed_Ksp_v;
            double AdjFeed_Ksp_vi;
            double AdjFeed_Ksp_vii;
            double AdjFeed_Ksp_vii_;
            double AdjFeed_Ksp_viii;
            double AdjFeed_pKsp_SiO2_pH_7_or_8;
            double AdjFeed_pK_T;

            double AdjFeed_debye_huckel_Ca;
            double AdjFeed_Ksp_CaF2;
            double AdjFeed_debye_huckel_F;
            double AdjFeed_Debye_Huckel_coef_A;
            double AdjFeed_Debye_Huckel_coef_B;
            double AdjFeed_T_OH;
            double AdjFeed_T_H;
            double AdjFeed_CO3_pH_lt_9;
            double AdjFeed_HCO3_pH_lt_9;
            double AdjFeed_CaCO3_sat_10_pH;
            double AdjFeed_CaCO3_sat_9_pH;
            double AdjFeed_Davis_R;
            double AdjFeed_Davis_S_T;
            double AdjFeed_T_Ca;
            double AdjFeed_5F10;

            _Conc_IS Conc_IS;

            double Conc_T_IS;
            double Conc_Ksp_i;
            double Conc_Ksp_ii;
            double Conc_Ksp_iv;
            double Conc_Ksp_v;
            double Conc_Ksp_vi;
            double Conc_Ksp_vii;
            double Conc_Ksp_vii_;
            double Conc_Ksp_viii;
            double Conc_pKsp_SiO2_pH_7_or_8;
            double Conc_pK_T;

            double Conc_debye_huckel_Ca;
            double Conc_Ksp_CaF2;
            double Conc_debye_huckel_F;
            double Conc_Debye_Huckel_coef_A;
            double Conc_Debye_Huckel_coef_B;
            double Conc_T_OH;
            double Conc_T_H;
            double Conc_CO3_pH_lt_9;
            double Conc_HCO3_pH_lt_9;
            double Conc_CaCO3_sat_10_pH;
            double Conc_CaCO3_sat_9_pH;
            double Conc_Davis_R;
            double Conc_Davis_S_T;
            _Conc_M Conc_M;
            double Conc_5F10 = 0;

            //AdjFeed 몰농도와 이온강도  → s
            AdjFeed_M.NH4 = AdjFeed.NH4 / FW.NH4 / 1000;
            // Each concentration is divided by its formula weight and by 1000. For example, a Ca
            // value of 40.08 with FW.Ca = 40.08 becomes 0.001.
            AdjFeed_M.Na = AdjFeed.Na / FW.Na / 1000;
            AdjFeed_M.K = AdjFeed.K / FW.K / 1000;
            AdjFeed_M.Mg = AdjFeed.Mg / FW.Mg / 1000;
            AdjFeed_M.Ca = AdjFeed.Ca / FW.Ca / 1000;
            AdjFeed_M.Sr = AdjFeed.Sr / FW.Sr / 1000;
            AdjFeed_M.Ba = AdjFeed.Ba / FW.Ba / 1000;
            AdjFeed_M.Fe = AdjFeed.Fe / FW.Fe / 1000;
            AdjFeed_M.F = AdjFeed.F / FW.F / 1000;
            AdjFeed_M.Cl = AdjFeed.Cl / FW.Cl / 1000;
            AdjFeed_M.SO4 = AdjFeed.SO4 / FW.SO4 / 1000;
            AdjFeed_M.NO3 = AdjFeed.NO3 / FW.NO3 / 1000;
            AdjFeed_M.Br = AdjFeed.Br / FW.Br / 1000;
            AdjFeed_M.CO3 = AdjFeed.CO3 / FW.CO3 / 1000;
            AdjFeed_M.HCO3 = AdjFeed.HCO3 / FW.HCO3 / 1000;
            AdjFeed_M.B = AdjFeed.B / FW.B / 1000;
            AdjFeed_M.PO4 = AdjFeed.PO4 / FW.PO4 / 1000;

            // Each molarity is weighted by its squared charge factor (MathPow(C, 2)), so a signed
            // charge factor contributes the same as a positive one.
            AdjFeed_IS.NH4 = AdjFeed_M.NH4 * Q_Math.MathPow(C.NH4, 2);
            AdjFeed_IS.Na = AdjFeed_M.Na * Q_Math.MathPow(C.Na, 2);
            AdjFeed_IS.K = AdjFeed_M.K * Q_Math.MathPow(C.K, 2);
            AdjFeed_IS.Mg = AdjFeed_M.Mg * Q_Math.MathPow(C.Mg, 2);
            AdjFeed_IS.Ca = AdjFeed_M.Ca * Q_Math.MathPow(C.Ca, 2);
            AdjFeed_IS.Sr = AdjFeed_M.Sr * Q_Math.MathPow(C.Sr, 2);
            AdjFeed_IS.Ba = AdjFeed_M.Ba * Q_Math.MathPow(C.Ba, 2);
            AdjFeed_IS.Fe = AdjFeed_M.Fe * Q_Math.MathPow(C.Fe, 2);
            AdjFeed_IS.F = AdjFeed_M.F * Q_Math.MathPow(C.F, 2);
            AdjFeed_IS.Cl = AdjFeed_M.Cl * Q_Math.MathPow(C.Cl, 2);
            AdjFeed_IS.SO4 = AdjFeed_M.SO4 * Q_Math.MathPow(C.SO4, 2);
            AdjFeed_IS.NO3 = AdjFeed_M.NO3 * Q_Math.MathPow(C.NO3, 2);
            AdjFeed_IS.Br = AdjFeed_M.Br * Q_Math.MathPow(C.Br, 2);
            AdjFeed_IS.CO3 = AdjFeed_M.CO3 * Q_Math.MathPow(C.CO3, 2);
            AdjFeed_IS.HCO3 = AdjFeed_M.HCO3 * Q_Math.MathPow(C.HCO3, 2);
            AdjFeed_IS.B = AdjFeed_M.B * Q_Math.MathPow(C.B, 2);
            AdjFeed_IS.PO4 = AdjFeed_M.PO4 * Q_Math.MathPow(C.PO4, 2);


            // Ionic strength is half the weighted sum. For example, Ca at 0.001 with C = 2 and SO4
            // at 0.001 with C = 2 give (0.004 + 0.004) / 2 = 0.004.
            AdjFeed_T_IS = (AdjFeed_IS.NH4 + AdjFeed_IS.Na + AdjFeed_IS.K + AdjFeed_IS.Mg + AdjFeed_IS.Ca + AdjFeed_IS.Sr + AdjFeed_IS.Ba + AdjFeed_IS.Fe
            + AdjFeed_IS.F + AdjFeed_IS.Cl + AdjFeed_IS.SO4 + AdjFeed_IS.NO3 + AdjFeed_IS.Br + AdjFeed_IS.CO3 + AdjFeed_IS.HCO3 + AdjFeed_IS.B + AdjFeed_IS.PO4)
                        / 2;
            // These start as raw molar ion products and are overwritten with percent saturations
            // further down, so the ion-product step must come first.
            S_AdjFeed.CaSO4 = AdjFeed_M.Ca * AdjFeed_M.SO4;
            S_AdjFeed.SrSO4 = AdjFeed_M.Sr * AdjFeed_M.SO4;
            S_AdjFeed.BaSO4 = AdjFeed_M.Ba * AdjFeed_M.SO4;
            // This is a cubic polynomial in ionic strength. At I = 0.1 it gives 0.0001 * (0.00118
            // - 0.06615 + 2.2163 + 0.6981) ≈ 2.849e-4.
            AdjFeed_Ksp_i = 0.0001 * ((1.1802 * Q_Math.MathPow(AdjFeed_T_IS, 3)) - (6.6149 * Q_Math.MathPow(AdjFeed_T_IS, 2)) + (22.163 * AdjFeed_T_IS) + 0.6981);   // (cacso4)sp @25 T     

            // Ionic strength up to and including 0.3 uses the quartic. At I = 0.1 it gives (15.29
            // - 51.02 + 38.72 + 221.63 + 25.32) * 1e-8 ≈ 2.50e-6.
            if (AdjFeed_T_IS <= 0.3)
            {
                AdjFeed_Ksp_ii = ((152941 * Q_Math.MathPow(AdjFeed_T_IS, 4)) - (51018 * Q_Math.MathPow(AdjFeed_T_IS, 3)) + (3871.8 * Q_Math.MathPow(AdjFeed_T_IS, 2)) + (2216.3 * AdjFeed_T_IS) + 25.318)
                        * 1e-08;  // (crso4)sp @25 T       
            }
            else
            {
                // Strengths above 0.3 switch to a separate cubic, so the two curves meet only as
                // closely as their coefficients make them.
                AdjFeed_Ksp_ii = ((507.35 * Q_Math.MathPow(AdjFeed_T_IS, 3)) - (2516.8 * Q_Math.MathPow(AdjFeed_T_IS, 2)) + (4396.6 * AdjFeed_T_IS) - 177.1)
                    * 1e-08;  // (crso4)sp @25 T       
            }
            // Ksp_iv, Ksp_v and Ksp_vi depend only on the temperature 273.15 + T, not on ionic
            // strength.
            AdjFeed_Ksp_iv = -0.0101 * (273.15 + T) + 13.368;
            // Log10(10) is 1, so the logarithm's argument evaluates to 273.15 + T.
            AdjFeed_Ksp_v = -(-171.9065 - 0.077993 * (273.15 + T) + 2839.319 / (273.15 + T) + 71.595 * (Math.Log10(273.15 + T / Math.Log10(10))));

            AdjFeed_Ksp_vi = -0.0333 * (273.15 + T) + 23.955;
            // Quartic in ionic strength scaled by 1e-9; this is the divisor for the BaSO4
            // percentage. At I = 0 it reduces to 0.1374e-9.
            AdjFeed_Ksp_vii = (3.8720 * Q_Math.MathPow(AdjFeed_T_IS, 4) - 5.4453 * Q_Math.MathPow(AdjFeed_T_IS, 3) + 0.6729 * Q_Math.MathPow(AdjFeed_T_IS, 2) +
                                8.2630 * AdjFeed_T_IS + 0.1374) * 1e-09;

            // At T = 25 the second factor is 10^0 = 1, so the value is 10^-10.6. Other
            // temperatures scale it through the 1/(273.15 + T) - 1/298.15 difference.
            AdjFeed_Ksp_CaF2 = Q_Math.MathPow(10, -10.6) * Q_Math.MathPow(10, -0.1669908814589666 * ((1 / (273.15 + T)) - (1 / 298.15))); //Ksp-CaF2
            AdjFeed_debye_huckel_Ca = Q_Math.MathPow(10, -(0.5 * Q_Math.MathPow(2, 2) * Q_Math.MathPow(AdjFeed_T_IS, 0.5) / (1 + 1.4 * Q_Math.MathPow(AdjFeed_T_IS, 0.5) - 0.2 * AdjFeed_T_IS))); // (gamca)
            AdjFeed_debye_huckel_F = Q_Math.MathPow(10, -(0.5 * Q_Math.MathPow(AdjFeed_T_IS, 0.5) / (1 + Q_Math.MathPow(AdjFeed_T_IS, 0.5)) - 0.2 * AdjFeed_T_IS));

            // These are Davies-form exponents for charge 1 (A) and charge 2 (B), so B is always
            // four times A. 10^-A and 10^-B then act as activity coefficients.
            AdjFeed_Debye_Huckel_coef_A = 0.5 * (Q_Math.MathPow(AdjFeed_T_IS, 0.5) / (1 + Q_Math.MathPow(AdjFeed_T_IS, 0.5)) - 0.3 * AdjFeed_T_IS);
            AdjFeed_Debye_Huckel_coef_B = 2 * (Q_Math.MathPow(AdjFeed_T_IS, 0.5) / (1 + Q_Math.MathPow(AdjFeed_T_IS, 0.5)) - 0.3 * AdjFeed_T_IS);

            // These terms form an alkalinity-like sum: hydrogen counts negative, carbonate is
            // doubled with the charge-2 coefficient, and bicarbonate uses the charge-1
            // coefficient.
            AdjFeed_T_H = Q_Math.MathPow(10, -pH);
            AdjFeed_CO3_pH_lt_9 = 2 * AdjFeed_M.CO3 * Q_Math.MathPow(10, -AdjFeed_Debye_Huckel_coef_B);
            AdjFeed_HCO3_pH_lt_9 = AdjFeed_M.HCO3 * Q_Math.MathPow(10, -AdjFeed_Debye_Huckel_coef_A);
            // Hydroxide is 10^(pH - Ksp_vi), with Ksp_vi being the temperature-linear value
            // computed above.
            AdjFeed_T_OH = Q_Math.MathPow(10, pH - AdjFeed_Ksp_vi);
            AdjFeed_Davis_S_T = -AdjFeed_T_H + AdjFeed_CO3_pH_lt_9 + AdjFeed_HCO3_pH_lt_9 + AdjFeed_T_OH;
            // A sum of zero or less has no logarithm, so a fixed value of 7.0 is used in its
            // place.
            if (AdjFeed_Davis_S_T > 0)
            {
                AdjFeed_Davis_R = -System.Math.Log10(AdjFeed_Davis_S_T);
            }
            else
            {
                AdjFeed_Davis_R = 7.0;
            }
            AdjFeed_CaCO3_sat_10_pH = AdjFeed_M.Ca * Q_Math.MathPow(10, -AdjFeed_Debye_Huckel_coef_B);
            // If AdjFeed_M.Ca is 0 the Log10 gives negative infinity and this term becomes
            // positive infinity. The Feed.Ca == 0 check below keeps that out of the Langelier
            // index, though not out of the Stiff-Davis index.
            AdjFeed_CaCO3_sat_9_pH = -System.Math.Log10(AdjFeed_CaCO3_sat_10_pH);
            AdjFeed_Ksp_viii = AdjFeed_Ksp_iv - AdjFeed_Ksp_v + AdjFeed_CaCO3_sat_9_pH + AdjFeed_Davis_R;          // =pHs	

            // Ksp_vii_ and pKsp_SiO2_pH_7_or_8 are polynomials in ionic strength that combine
            // linearly with T into pK_T, which only the Stiff-Davis index uses.
            AdjFeed_Ksp_vii_ = 0.0012 * Q_Math.MathPow(AdjFeed_T_IS, 3) - 0.0055 * Q_Math.MathPow(AdjFeed_T_IS, 2) + 0.0082 * AdjFeed_T_IS - 0.0166;
            AdjFeed_pKsp_SiO2_pH_7_or_8 = 0.5649 * Q_Math.MathPow(AdjFeed_T_IS, 3) - 2.3230 * Q_Math.MathPow(AdjFeed_T_IS, 2) + (2.9496 * AdjFeed_T_IS) + 2.6339;
            AdjFeed_pK_T = AdjFeed_Ksp_vii_ * T + AdjFeed_pKsp_SiO2_pH_7_or_8;

            // The check is on the Feed argument, not AdjFeed, and a zero Ca gives the fixed index
            // -14.
            if (Feed.Ca == 0)
            {
                S_AdjFeed.LangelierIndex = -14;
            }
            else
            {
                S_AdjFeed.LangelierIndex = pH - AdjFeed_Ksp_viii;
            }

            // Each ion product divided by its Ksp gives a percentage. For example, 1e-6 / 2.849e-4
            // * 100 ≈ 0.35 for CaSO4 at I = 0.1.
            S_AdjFeed.CaSO4 = (S_AdjFeed.CaSO4 / AdjFeed_Ksp_i) * 100;
            S_AdjFeed.SrSO4 = (S_AdjFeed.SrSO4 / AdjFeed_Ksp_ii) * 100;
            S_AdjFeed.BaSO4 = (S_AdjFeed.BaSO4 / AdjFeed_Ksp_vii) * 100;
            // CaF2 uses activity-corrected ions: Ca times its coefficient, times the square of
            // fluoride times its coefficient, divided by the temperature-corrected Ksp.
            S_AdjFeed.CaF2 = (AdjFeed_M.Ca * AdjFeed_debye_huckel_Ca * Q_Math.MathPow(AdjFeed_M.F * AdjFeed_debye_huckel_F, 2) / AdjFeed_Ksp_CaF2) * 100;
            Console.WriteLine("AdjFeed_M.Ca={0}/AdjFeed_debye_huckel_Ca={1}/AdjFeed_M.F={2}/AdjFeed_debye_huckel_F={3}/AdjFeed_Ksp_CaF2={4}", AdjFeed_M.Ca, AdjFeed_debye_huckel_Ca, AdjFeed_M.F, AdjFeed_debye_huckel_F, AdjFeed_Ksp_CaF2);
            Console.WriteLine("S_AdjFeed.CaF2=" + S_AdjFeed.CaF2.ToString());


            // Built from the same calcium and alkalinity terms as the Langelier value, but with
            // pK_T in place of Ksp_iv - Ksp_v.
            S_AdjFeed.Stiff_Davis_Index = pH - (AdjFeed_CaCO3_sat_9_pH + AdjFeed_Davis_R + AdjFeed_pK_T);

            // This is a temperature-linear silica reference; at T = 25 it is 125. It is reused
            // unchanged by the concentrate half.
            AdjFeed_T_Ca = 2 * T + 75;
            // The pH bands are: above 7.6, an exponential in pH; above 7 up to 7.6, the flat
            // reference; 7 or below, a linear factor. For example, pH 6 at T = 25 gives 125 *
            // 1.125 = 140.625.
            if (pH > 7.6)
            {
                AdjFeed_5F10 = AdjFeed_T_Ca * 0.0124 * Q_Math.MathPow(2.718281828459045, 0.5684 * pH);
            }
            else if (pH > 7)
            {
                AdjFeed_5F10 = AdjFeed_T_Ca;
            }
            else
            {
                AdjFeed_5F10 = AdjFeed_T_Ca * (-0.125 * pH + 1.875);
            }
            // Silica of 15 or less reports 0. Otherwise, for example, SiO2 = 25 at T = 25 and pH
            // 7.3 gives 25 / 125 * 100 = 20.
            if (AdjFeed.SiO2 > 15)
            {
                S_AdjFeed.SiO2 = (AdjFeed.SiO2 / AdjFeed_5F10) * 100;
            }
            else
            {
                S_AdjFeed.SiO2 = 0;
            }

            // CONC OPERATION (NH4-PO4) 
            Conc_M.NH4 = Conc.NH4 / FW.NH4 / 1000;
            // The concentrate half repeats the feed steps on Conc, producing molarities, ionic
            // strength and constants from the same coefficients.
            Conc_M.Na = Conc.Na / FW.Na / 1000;
            Conc_M.K = Conc.K / FW.K / 1000;
            Conc_M.Mg = Conc.Mg / FW.Mg / 1000;
            Conc_M.Ca = Conc.Ca / FW.Ca / 1000;
            Conc_M.Sr = Conc.Sr / FW.Sr / 1000;
            Conc_M.Ba = Conc.Ba / FW.Ba / 1000;
            Conc_M.Fe = Conc.Fe / FW.Fe / 1000;
            Conc_M.F = Conc.F / FW.F / 1000;
            Conc_M.Cl = Conc.Cl / FW.Cl / 1000;
            Conc_M.SO4 = Conc.SO4 / FW.SO4 / 1000;
            Conc_M.NO3 = Conc.NO3 / FW.NO3 / 1000;
            Conc_M.Br = Conc.Br / FW.Br / 1000;
            Conc_M.CO3 = Conc.CO3 / FW.CO3 / 1000;
            Conc_M.HCO3 = Conc.HCO3 / FW.HCO3 / 1000;
            Conc_M.B = Conc.B / FW.B / 1000;
            Conc_M.PO4 = Conc.PO4 / FW.PO4 / 1000;

            Console.WriteLine("솔루빌리티  ==> Conc_M");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Conc_M)));

            Conc_IS.NH4 = Conc_M.NH4 * Q_Math.MathPow(C.NH4, 2);
            Conc_IS.Na = Conc_M.Na* Q_Math.MathPow(C.Na, 2);
            Conc_IS.K = Conc_M.K* Q_Math.MathPow(C.K, 2);
            Conc_IS.Mg = Conc_M.Mg* Q_Math.MathPow(C.Mg, 2);
            Conc_IS.Ca = Conc_M.Ca* Q_Math.MathPow(C.Ca, 2);
            Conc_IS.Sr = Conc_M.Sr* Q_Math.MathPow(C.Sr, 2);
            Conc_IS.Ba = Conc_M.Ba* Q_Math.MathPow(C.Ba, 2);
            Conc_IS.Fe = Conc_M.Fe* Q_Math.MathPow(C.Fe, 2);
            Conc_IS.F = Conc_M.F* Q_Math.MathPow(C.F, 2);
            Conc_IS.Cl = Conc_M.Cl* Q_Math.MathPow(C.Cl, 2);
            Conc_IS.SO4 = Conc_M.SO4* Q_Math.MathPow(C.SO4, 2);
            Conc_IS.NO3 = Conc_M.NO3* Q_Math.MathPow(C.NO3, 2);
            Conc_IS.Br = Conc_M.Br* Q_Math.MathPow(C.Br, 2);
            Conc_IS.CO3 = Conc_M.CO3* Q_Math.MathPow(C.CO3, 2);
            Conc_IS.HCO3 = Conc_M.HCO3* Q_Math.MathPow(C.HCO3, 2);
            Conc_IS.B = Conc_M.B* Q_Math.MathPow(C.B, 2);
            Conc_IS.PO4 = Conc_M.PO4* Q_Math.MathPow(C.PO4, 2);

            Console.WriteLine("솔루빌리티  ==> Conc_IS");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Conc_IS)));

            // Concentrate ionic strength is computed independently, so every activity coefficient
            // and Ksp below reflects the concentrate rather than the feed.
            Conc_T_IS = (Conc_IS.NH4 + Conc_IS.Na + Conc_IS.K + Conc_IS.Mg + Conc_IS.Ca + Conc_IS.Sr + Conc_IS.Ba + Conc_IS.Fe
            + Conc_IS.F + Conc_IS.Cl + Conc_IS.SO4 + Conc_IS.NO3 + Conc_IS.Br + Conc_IS.CO3 + Conc_IS.HCO3 + Conc_IS.B + Conc_IS.PO4) / 2;
            S_Conc.CaSO4 = Conc_M.Ca * Conc_M.SO4;
            S_Conc.SrSO4 = Conc_M.Sr * Conc_M.SO4;
            S_Conc.BaSO4 = Conc_M.Ba * Conc_M.SO4;

            Conc_Ksp_i = 0.0001 * ((1.1802 * Q_Math.MathPow(Conc_T_IS, 3)) - (6.6149 * Q_Math.MathPow(Conc_T_IS, 2)) + (22.163 * Conc_T_IS) + 0.6981);

            if (Conc_T_IS <= 0.3)
            {
                Conc_Ksp_ii = ((152941 * Q_Math.MathPow(Conc_T_IS, 4)) - (51018 * Q_Math.MathPow(Conc_T_IS, 3)) + (3871.8 * Q_Math.MathPow(Conc_T_IS, 2)) + (2216.3 * Conc_T_IS) + 25.318) 
                    * 1e-08;
            }
            else
            {
                Conc_Ksp_ii = ((507.35 * Q_Math.MathPow(Conc_T_IS, 3)) - (2516.8 * Q_Math.MathPow(Conc_T_IS, 2)) + (4396.6 * Conc_T_IS) - 177.1) 
                    * 1e-08;
            }

            Conc_Ksp_iv = -0.0101 * (273.15 + T) + 13.368;
            // Same temperature-only expression as the feed value, so it evaluates to the same
            // number.
            Conc_Ksp_v = -(-171.9065 - 0.077993 * (273.15 + T) + 2839.319 / (273.15 + T) + 71.595 * System.Math.Log10(273.15 + T / System.Math.Log10(10)));
            Conc_Ksp_vi = -0.0333 * (273.15 + T) + 23.955;
            Conc_Ksp_vii = (3.872 * Q_Math.MathPow(Conc_T_IS, 4) - 5.4453 * Q_Math.MathPow(Conc_T_IS, 3) + 0.6729 * Q_Math.MathPow(Conc_T_IS, 2) + 8.263 * Conc_T_IS + 0.1374) * 1e-09;
 
            Conc_debye_huckel_Ca = Q_Math.MathPow(10, -(0.5 * Q_Math.MathPow(2.0, 2) * Q_Math.MathPow(Conc_T_IS, 0.5) / (1 + 1.4 * Q_Math.MathPow(Conc_T_IS, 0.5) - 0.2 * Conc_T_IS))); // (gamca)
            Console.WriteLine(string.Format("Conc_T_IS={0}", Conc_T_IS));
            Console.WriteLine(string.Format("Conc_debye_huckel_Ca={0}", Conc_debye_huckel_Ca));
            Conc_Ksp_CaF2 = Q_Math.MathPow(10, -10.6) * Q_Math.MathPow(10, -0.1669908814589666 * ((1.0 / (273.15 + T)) - (1.0 / 298.15)));	//Ksp-CaF2
            Conc_debye_huckel_F = Q_Math.MathPow(10, -(0.5 * Q_Math.MathPow(Conc_T_IS, 0.5) / (1 + Q_Math.MathPow(Conc_T_IS, 0.5)) - 0.2 * Conc_T_IS));
            Conc_Debye_Huckel_coef_A = 0.5 * (Q_Math.MathPow(Conc_T_IS, 0.5) / (1.0 + Q_Math.MathPow(Conc_T_IS, 0.5)) - 0.3 * Conc_T_IS);
            Conc_Debye_Huckel_coef_B = 2 * (Q_Math.MathPow(Conc_T_IS, 0.5) / (1.0 + Q_Math.MathPow(Conc_T_IS, 0.5)) - 0.3 * Conc_T_IS);

            // The hydrogen and hydroxide terms here come from Conc.pH, not from the pH argument.
            Conc_T_H = Q_Math.MathPow(10, -Conc.pH);
            Conc_CO3_pH_lt_9 = 2 * Conc_M.CO3 * Q_Math.MathPow(10, -Conc_Debye_Huckel_coef_B);
            Conc_HCO3_pH_lt_9 = Conc_M.HCO3 * Q_Math.MathPow(10, -Conc_Debye_Huckel_coef_A);
            Conc_T_OH = Q_Math.MathPow(10, Conc.pH - Conc_Ksp_vi);
            Conc_Davis_S_T = -Conc_T_H + Conc_CO3_pH_lt_9 + Conc_HCO3_pH_lt_9 + Conc_T_OH;

            if (Conc_Davis_S_T > 0)
            { Conc_Davis_R = -(System.Math.Log10(Conc_Davis_S_T)); }
            else
            { Conc_Davis_R = 7; }

            Conc_CaCO3_sat_10_pH = Conc_M.Ca * Q_Math.MathPow(10, -Conc_Debye_Huckel_coef_B);
            Conc_CaCO3_sat_9_pH = -(System.Math.Log10(Conc_CaCO3_sat_10_pH));
            Conc_Ksp_viii = Conc_Ksp_iv - Conc_Ksp_v + Conc_CaCO3_sat_9_pH + Conc_Davis_R;

            Conc_Ksp_vii_ = 0.0012 * Q_Math.MathPow(Conc_T_IS, 3) - 0.0055 * Q_Math.MathPow(Conc_T_IS, 2) + 0.0082 * Conc_T_IS - 0.0166;
            Conc_pKsp_SiO2_pH_7_or_8 = 0.5649 * Q_Math.MathPow(Conc_T_IS, 3) - 2.323 * Q_Math.MathPow(Conc_T_IS, 2) + 2.9496 * Conc_T_IS + 2.6339;
            Conc_pK_T = Conc_Ksp_vii_ * T + Conc_pKsp_SiO2_pH_7_or_8;

            // Like the feed index, this guard reads Feed.Ca rather than Conc.Ca, so it returns -14
            // whenever the feed has no calcium.
            if (Feed.Ca == 0)
            {
                S_Conc.LangelierIndex = -14;
            }
            else
            {
                S_Conc.LangelierIndex = Conc.pH - Conc_Ksp_viii;
            }

            // Percentages here are likewise ion product over the concentrate Ksp values, times
            // 100.
            S_Conc.CaSO4 = (S_Conc.CaSO4 / Conc_Ksp_i) * 100;
            S_Conc.SrSO4 = (S_Conc.SrSO4 / Conc_Ksp_ii) * 100;
            S_Conc.BaSO4 = (S_Conc.BaSO4 / Conc_Ksp_vii) * 100;
            S_Conc.CaF2 = (Conc_M.Ca * Conc_debye_huckel_Ca * Q_Math.MathPow(Conc_M.F * Conc_debye_huckel_F, 2) / Conc_Ksp_CaF2) * 100;

            Console.WriteLine("Conc_M.Ca={0}/Conc_debye_huckel_Ca={1}/Conc_M.F={2}/Conc_debye_huckel_F={3}/Conc_Ksp_CaF2={4}", Conc_M.Ca, Conc_debye_huckel_Ca, Conc_M.F, Conc_debye_huckel_F, Conc_Ksp_CaF2);
            Console.WriteLine("S_Conc.CaF2=" + S_Conc.CaF2.ToString());

            // Uses the concentrate's calcium, alkalinity and pK_T terms together with Conc.pH.
            S_Conc.Stiff_Davis_Index = Conc.pH - (Conc_CaCO3_sat_9_pH + Conc_Davis_R + Conc_pK_T);

            if (Conc.pH > 7.6)
            {
                // The bands match the feed's but test Conc.pH. The scale comes from AdjFeed_T_Ca
                // because both halves share the temperature T.
                Conc_5F10 = AdjFeed_T_Ca * 0.0124 * Q_Math.MathPow(2.718281828459045, 0.5684 * Conc.pH);
            }
            else if (Conc.pH > 7)
            {
                Conc_5F10 = AdjFeed_T_Ca;
            }
            else
            {
                Conc_5F10 = AdjFeed_T_Ca * (-0.125 * Conc.pH + 1.875);
            }

            // Concentrate silica of 15 or less also reports 0 rather than a percentage.
            if (Conc.SiO2 > 15)
            {
                S_Conc.SiO2 = (Conc.SiO2 / Conc_5F10) * 100;
            }
            else
            {
                S_Conc.SiO2 = 0;
            }

        }

    }
}
