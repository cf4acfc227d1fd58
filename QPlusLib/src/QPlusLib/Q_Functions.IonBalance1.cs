/*
 * Works out water chemistry for blended streams. It scales a feed ion profile by a mixing factor,
 * converts it to molar terms, and fits dissociation constants for ammonium, carbonate and boron
 * from temperature and salinity. Ion_Balance1 fills a set of ref outputs that callers read
 * afterwards: scaled ppm, molar profile, carbonate fractions, total carbon, pH-adjusted ppm and
 * charge-weighted terms. Raw_Blending_BOH3 repeats only its boron part. Perm_pH_New and
 * Conc_pH_New run the same quartic solve to turn carbonate, ammonia and borate species back into a
 * pH, and Chemical_Dose_New turns a pH change into an acid or base dose and the ions that dose
 * adds.
 */
using System;

namespace QPlusLib
{
    public static partial class Q_Functions
    {
        /// <summary>
        /// Returns through ppmB the feed boron scaled by Mixing_factor, and through phPpmB the part
        /// of that boron in the dissociated form at pH, in ppm. It repeats the scaling and
        /// boron-constant steps of Ion_Balance1 without the other outputs, so the two copies must
        /// change together.
        /// </summary>
        public static void Raw_Blending_BOH3(ref double ppmB, ref double phPpmB, _Ioncomposition Feed, double Mixing_factor, FormulaWeights FW, ChargeFactors C, double T, double pH)
        {
            _Ioncomposition ppm = new _Ioncomposition();
            PpmIonProfile M = new PpmIonProfile();

            double NH4 = Feed.NH4;
            double Na = Feed.Na;
            double K = Feed.K;
            double Mg = Feed.Mg;
            double Ca = Feed.Ca;
            double Sr = Feed.Sr;
            double Ba = Feed.Ba;
            double Fe = Feed.Fe;
            double F = Feed.F;
            double Cl = Feed.Cl;
            double SO4 = Feed.SO4;
            double NO3 = Feed.NO3;
            double Br = Feed.Br;
            double CO3 = Feed.CO3;
            double HCO3 = Feed.HCO3;
            double B = Feed.B;
            double PO4 = Feed.PO4;
            double SiO2 = Feed.SiO2;

            ppm.NH4 = NH4 * Mixing_factor;
            ppm.Na = Na * Mixing_factor;
            ppm.K = K * Mixing_factor;
            ppm.Mg = Mg * Mixing_factor;
            ppm.Ca = Ca * Mixing_factor;
            ppm.Sr = Sr * Mixing_factor;
            ppm.Ba = Ba * Mixing_factor;
            ppm.Fe = Fe * Mixing_factor;
            ppm.F = F * Mixing_factor;
            ppm.Cl = Cl * Mixing_factor;
            ppm.SO4 = SO4 * Mixing_factor;
            ppm.NO3 = NO3 * Mixing_factor;
            ppm.Br = Br * Mixing_factor;
            ppm.CO3 = CO3 * Mixing_factor;
            ppm.HCO3 = HCO3 * Mixing_factor;
            ppm.B = B * Mixing_factor;
            ppm.PO4 = PO4 * Mixing_factor;
            ppm.SiO2 = SiO2 * Mixing_factor;

            // Sums all 18 scaled ions, SiO2 included; this total is the only salinity input to
            // both boron fits below.
            double T_ppm = ppm.NH4 + ppm.Na + ppm.K + ppm.Mg + ppm.Ca + ppm.Sr + ppm.Ba + ppm.Fe + ppm.F + ppm.Cl + ppm.SO4 + ppm.NO3 + ppm.Br + ppm.CO3 + ppm.HCO3 + ppm.B + ppm.PO4 + ppm.SiO2;
            ppmB = ppm.B;

            // Dividing ppm by the formula weight and by 1000 gives mol/L for mg/L input and g/mol
            // weights. Only M.B is read later in this method.
            M.NH4 = ppm.NH4 / FW.NH4 / 1000;
            M.Na = ppm.Na / FW.Na / 1000;
            M.K = ppm.K / FW.K / 1000;
            M.Mg = ppm.Mg / FW.Mg / 1000;
            M.Ca = ppm.Ca / FW.Ca / 1000;
            M.Sr = ppm.Sr / FW.Sr / 1000;
            M.Ba = ppm.Ba / FW.Ba / 1000;
            M.Fe = ppm.Fe / FW.Fe / 1000;
            M.F = ppm.F / FW.F / 1000;
            M.Cl = ppm.Cl / FW.Cl / 1000;
            M.SO4 = ppm.SO4 / FW.SO4 / 1000;
            M.NO3 = ppm.NO3 / FW.NO3 / 1000;
            M.Br = ppm.Br / FW.Br / 1000;
            M.CO3 = ppm.CO3 / FW.CO3 / 1000;
            M.HCO3 = ppm.HCO3 / FW.HCO3 / 1000;
            M.B = ppm.B / FW.B / 1000;
            M.PO4 = ppm.PO4 / FW.PO4 / 1000;

            DissociationConstants pKa = new DissociationConstants();
            // K2B is the natural log of a boron constant fitted against Kelvin temperature and S =
            // T_ppm/1000. At 25 °C with T_ppm 0 it is about -30.08 + 148.02 - 24.43 * ln(298.15) ≈
            // -21.27, giving a pKa near 9.24.
            double K2B = (-8966.9 - 2890.51 * Q_Math.MathPow(T_ppm / 1000, 0.5) - 77.942 * (T_ppm / 1000) + 1.726 * Q_Math.MathPow(T_ppm / 1000, 1.5) - 0.0993 * Q_Math.MathPow(T_ppm / 1000, 2)) / (T + 273.15) + (148.0248 + 137.194 * Q_Math.MathPow(T_ppm / 1000, 0.5) + 1.62247 * (T_ppm / 1000)) + (-24.4344 - 25.085 * Q_Math.MathPow(T_ppm / 1000, 0.5) - 0.2474 * (T_ppm / 1000)) * Q_Math.log(T + 273.15) + 0.053105 * Q_Math.MathPow(T_ppm / 1000, 0.5) * (T + 273.15);
            double KspB50 = Math.Exp(K2B);

            // Second fit with slightly different coefficients; it is used only when none of Ca, Mg
            // or SO4 is above zero.
            double K2B_600ppm = (-8966.9 - 2890.5 * Q_Math.MathPow(T_ppm / 1000, 0.5) - 77.9752 * (T_ppm / 1000) + 1.732465 * Q_Math.MathPow(T_ppm / 1000, 1.5) - 0.069156 * Q_Math.MathPow(T_ppm / 1000, 2)) / (T + 273.15) + (147.7312 + 137.2976 * Q_Math.MathPow(T_ppm / 1000, 0.5) + 1.425244 * (T_ppm / 1000)) + (-24.3823 - 24.981 * Q_Math.MathPow(T_ppm / 1000, 0.5) - 0.21611 * (T_ppm / 1000)) * Q_Math.log(T + 273.15) + 0.050786 * Q_Math.MathPow(T_ppm / 1000, 0.5) * (T + 273.15);
            double KspB600 = Math.Exp(K2B_600ppm);
            // Any positive Ca, Mg or SO4 selects the first fit, whichever is checked first; all
            // three at zero or below select the second.
            if (ppm.Ca > 0)
            {
                pKa.B = -Math.Log10(KspB50);
            }
            else if (ppm.Mg > 0)
            {
                pKa.B = -Math.Log10(KspB50);
            }
            else if (ppm.SO4 > 0)
            {
                pKa.B = -Math.Log10(KspB50);
            }
            else
            {
                pKa.B = -Math.Log10(KspB600);
            }

            // 10^(pH-pKa)/(1+10^(pH-pKa)) is the deprotonated share, and M.B * FW.B * 1000
            // restores ppm.B. At pH equal to pKa the share is one half, so 5 ppm boron gives 2.5.
            phPpmB = M.B * Q_Math.MathPow(10, pH - pKa.B) / (1 + Q_Math.MathPow(10, pH - pKa.B)) * FW.B * 1000;
        }

        /// <summary>
        /// Fills every ref argument from the scaled feed, overwriting what the caller passed,
        /// except that pHppm.CO3 can keep its incoming value. The optional arguments choose the
        /// source for salinity (TDS), hydrogen ion (rawpH), total carbon (feedHCo3, MFHCO3_old) and
        /// carbonate (MFCo3_Old, stageIndex).
        /// </summary>
        public static void Ion_Balance1(ref _Ioncomposition ppm, ref double T_ppm, ref PhIonProfile pHppm, ref PhIonProfileSecond pHppm2, ref double T_pHppm2, ref double T_Carbon, ref CarbonateSpeciesFractions MF, ref PpmIonProfile M, ref double K1, ref double K2, _Ioncomposition Feed, double Mixing_factor, FormulaWeights FW, ChargeFactors C, double T, double pH, double TDS = 0, double rawpH = 0, double feedHCo3 = 0, double MFHCO3_old = 0, double MFCo3_Old = 0, int stageIndex = 0)
        {
            // Writes every input to standard output before any calculation, on each call.
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine("Ion_Balance1 INPUT -----------------------");

            Console.WriteLine("Feed");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Feed)));

            Console.WriteLine("Mixing_factor:" + Mixing_factor);


            Console.WriteLine("FW");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(FW)));


            Console.WriteLine("C");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(C)));

            Console.WriteLine("T:" + T);
            Console.WriteLine("pH:" + pH);

            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine();

            double NH4 = Feed.NH4;
            double Na = Feed.Na;
            double K = Feed.K;
            double Mg = Feed.Mg;
            double Ca = Feed.Ca;
            double Sr = Feed.Sr;
            double Ba = Feed.Ba;
            double Fe = Feed.Fe;
            double F = Feed.F;
            double Cl = Feed.Cl;
            double SO4 = Feed.SO4;
            double NO3 = Feed.NO3;
            double Br = Feed.Br;
            double CO3 = Feed.CO3;
            double HCO3 = Feed.HCO3;
            double B = Feed.B;
            double PO4 = Feed.PO4;
            double SiO2 = Feed.SiO2;

            // Writes the scaled feed into the caller's ppm; every later step reads these scaled
            // values, not Feed.
            ppm.NH4 = NH4 * Mixing_factor;
            ppm.Na = Na * Mixing_factor;
            ppm.K = K * Mixing_factor;
            ppm.Mg = Mg * Mixing_factor;
            ppm.Ca = Ca * Mixing_factor;
            ppm.Sr = Sr * Mixing_factor;
            ppm.Ba = Ba * Mixing_factor;
            ppm.Fe = Fe * Mixing_factor;
            ppm.F = F * Mixing_factor;
            ppm.Cl = Cl * Mixing_factor;
            ppm.SO4 = SO4 * Mixing_factor;
            ppm.NO3 = NO3 * Mixing_factor;
            ppm.Br = Br * Mixing_factor;
            ppm.CO3 = CO3 * Mixing_factor;
            ppm.HCO3 = HCO3 * Mixing_factor;
            ppm.B = B * Mixing_factor;
            ppm.PO4 = PO4 * Mixing_factor;
            ppm.SiO2 = SiO2 * Mixing_factor;

            // T_ppm is returned and also stands in for TDS below when TDS is zero.
            T_ppm = ppm.NH4 + ppm.Na + ppm.K + ppm.Mg + ppm.Ca + ppm.Sr + ppm.Ba + ppm.Fe + ppm.F + ppm.Cl + ppm.SO4 + ppm.NO3 + ppm.Br + ppm.CO3 + ppm.HCO3 + ppm.B + ppm.PO4 + ppm.SiO2;

            // SiO2 has no molar term, so silica adds to T_ppm but not to ionic strength.
            M.NH4 = ppm.NH4 / FW.NH4 / 1000;
            M.Na = ppm.Na / FW.Na / 1000;
            M.K = ppm.K / FW.K / 1000;
            M.Mg = ppm.Mg / FW.Mg / 1000;
            M.Ca = ppm.Ca / FW.Ca / 1000;
            M.Sr = ppm.Sr / FW.Sr / 1000;
            M.Ba = ppm.Ba / FW.Ba / 1000;
            M.Fe = ppm.Fe / FW.Fe / 1000;
            M.F = ppm.F / FW.F / 1000;
            M.Cl = ppm.Cl / FW.Cl / 1000;
            M.SO4 = ppm.SO4 / FW.SO4 / 1000;
            M.NO3 = ppm.NO3 / FW.NO3 / 1000;
            M.Br = ppm.Br / FW.Br / 1000;
            M.CO3 = ppm.CO3 / FW.CO3 / 1000;
            M.HCO3 = ppm.HCO3 / FW.HCO3 / 1000;
            M.B = ppm.B / FW.B / 1000;
            M.PO4 = ppm.PO4 / FW.PO4 / 1000;

            IonicStrengthTerms I = new IonicStrengthTerms();
            // Squaring the charge factor makes its sign irrelevant; 0.01 mol/L with charge 2
            // contributes 0.04.
            I.NH4 = M.NH4 * Q_Math.MathPow(C.NH4, 2);
            I.Na = M.Na * Q_Math.MathPow(C.Na, 2);
            I.K = M.K * Q_Math.MathPow(C.K, 2);
            I.Mg = M.Mg * Q_Math.MathPow(C.Mg, 2);
            I.Ca = M.Ca * Q_Math.MathPow(C.Ca, 2);
            I.Sr = M.Sr * Q_Math.MathPow(C.Sr, 2);
            I.Ba = M.Ba * Q_Math.MathPow(C.Ba, 2);
            I.Fe = M.Fe * Q_Math.MathPow(C.Fe, 2);
            I.F = M.F * Q_Math.MathPow(C.F, 2);
            I.Cl = M.Cl * Q_Math.MathPow(C.Cl, 2);
            I.SO4 = M.SO4 * Q_Math.MathPow(C.SO4, 2);
            I.NO3 = M.NO3 * Q_Math.MathPow(C.NO3, 2);
            I.Br = M.Br * Q_Math.MathPow(C.Br, 2);
            I.CO3 = M.CO3 * Q_Math.MathPow(C.CO3, 2);
            I.HCO3 = M.HCO3 * Q_Math.MathPow(C.HCO3, 2);
            I.B = M.B * Q_Math.MathPow(C.B, 2);
            I.PO4 = M.PO4 * Q_Math.MathPow(C.PO4, 2);

            // Half the summed terms gives the ionic strength; 0.01 mol/L of a 1:1 salt gives (0.01
            // + 0.01) / 2 = 0.01.
            double Q = (I.NH4 + I.Na + I.K + I.Mg + I.Ca + I.Sr + I.Ba + I.Fe + I.F + I.Cl + I.SO4 + I.NO3 + I.Br + I.CO3 + I.HCO3 + I.B + I.PO4) / 2;

            DissociationConstants pKa = new DissociationConstants();


            // Starts from 9.245 at 298.2 K, shifts with 1/T (using 273, not 273.15), then
            // subtracts 0.5√Q/(1+1.4√Q). At T = 25.2 and Q = 0.01 only the last term acts: 9.245 -
            // 0.05/1.14 ≈ 9.201.
            pKa.NH4 = 9.245 - 6251.50421179302 * (1 / 298.2 - 1 / (273 + T)) - 0.5 * Q_Math.MathPow(Q, 0.5) / (1 + 1.4 * Q_Math.MathPow(Q, 0.5));

            // TDS arrives in ppm; a zero TDS falls back to the ion sum, so the default argument
            // means "use the feed".
            double ST = TDS / 1000;
            if (TDS == 0)
            {
                ST = T_ppm / 1000;
            }
            // Salinity enters both carbonate constants only through the cube root of this value.
            double ion = ST / 1.80655;
            // At 25 °C and zero salinity this gives about 11.419 + 9.775 - 14.712 ≈ 6.48, and the
            // next line gives about 10.36.
            pKa.HCO3 = 3404.71 / (273.15 + T) + 0.032786 * (273.15 + T) - 14.7122 - 0.19178 * Math.Pow(ion, 1.0 / 3);
            pKa.CO3 = 2902.39 / (273.15 + T) + 0.02379 * (273.15 + T) - 6.471 - 0.4693 * Math.Pow(ion, 1.0 / 3);

            // Same two boron fits and selection as Raw_Blending_BOH3.
            double K2B = (-8966.9 - 2890.51 * Q_Math.MathPow(T_ppm / 1000, 0.5) - 77.942 * (T_ppm / 1000) + 1.726 * Q_Math.MathPow(T_ppm / 1000, 1.5) - 0.0993 * Q_Math.MathPow(T_ppm / 1000, 2)) / (T + 273.15) + (148.0248 + 137.194 * Q_Math.MathPow(T_ppm / 1000, 0.5) + 1.62247 * (T_ppm / 1000)) + (-24.4344 - 25.085 * Q_Math.MathPow(T_ppm / 1000, 0.5) - 0.2474 * (T_ppm / 1000)) * Q_Math.log(T + 273.15) + 0.053105 * Q_Math.MathPow(T_ppm / 1000, 0.5) * (T + 273.15);
            double KspB50 = Math.Exp(K2B);

            double K2B_600ppm = (-8966.9 - 2890.5 * Q_Math.MathPow(T_ppm / 1000, 0.5) - 77.9752 * (T_ppm / 1000) + 1.732465 * Q_Math.MathPow(T_ppm / 1000, 1.5) - 0.069156 * Q_Math.MathPow(T_ppm / 1000, 2)) / (T + 273.15) + (147.7312 + 137.2976 * Q_Math.MathPow(T_ppm / 1000, 0.5) + 1.425244 * (T_ppm / 1000)) + (-24.3823 - 24.981 * Q_Math.MathPow(T_ppm / 1000, 0.5) - 0.21611 * (T_ppm / 1000)) * Q_Math.log(T + 273.15) + 0.050786 * Q_Math.MathPow(T_ppm / 1000, 0.5) * (T + 273.15);
            double KspB600 = Math.Exp(K2B_600ppm);
            if (ppm.Ca > 0)
            {
                pKa.B = -Math.Log10(KspB50);
            }
            else if (ppm.Mg > 0)
            {
                pKa.B = -Math.Log10(KspB50);
            }
            else if (ppm.SO4 > 0)
            {
                pKa.B = -Math.Log10(KspB50);
            }
            else
            {
                pKa.B = -Math.Log10(KspB600);
            }
            // Takes the cube root of T_ppm in ppm and uses a 273 offset; this value is set on pKa
            // but not read again here.
            pKa.BSecondDissociation = 2291.9 / (273 + T) + 0.01756 * (273 + T) - 3.385 - 0.027132 * Q_Math.MathPow(T_ppm, 1.0 / 3);

            // K1 and K2 are returned through ref as well as used for the fractions below.
            K1 = Q_Math.MathPow(10, -pKa.HCO3);
            K2 = Q_Math.MathPow(10, -pKa.CO3);

            double H = Q_Math.MathPow(10, -pH);

            // A nonzero rawpH replaces H for the carbonate fractions only; the NH4 and boron
            // conversions further down still use pH.
            if (rawpH != 0)
            {
                H = Q_Math.MathPow(10, -rawpH);
            }

            // With D = K1/H + 1 + K1·K2/H², the three fractions are (K1/H)/D, 1/D and
            // (K1·K2/H²)/D, and they sum to 1. At pH 8.3 with pK values 6.35 and 10.3: K1/H ≈ 89,
            // K1·K2/H² ≈ 0.89, so HCO3 ≈ 0.98, CO2 ≈ 0.011 and CO3 ≈ 0.0098.
            MF.HCO3 = K1 / H / (K1 / H + 1 + K2 * K1 / Q_Math.MathPow(H, 2));
            MF.CO2 = 1 / (K1 / H + 1 + K2 * K1 / Q_Math.MathPow(H, 2));
            MF.CO3 = K1 * K2 / Q_Math.MathPow(H, 2) / (K1 / H + 1 + K1 * K2 / Q_Math.MathPow(H, 2));
            // Total carbon is bicarbonate molarity divided by its fraction. A positive feedHCo3
            // takes priority and uses MFHCO3_old when that is positive; otherwise the scaled
            // ppm.HCO3 and the current fraction are used. For example, 0.001 mol/L with fraction
            // 0.98 gives about 0.00102 mol/L.
            if (feedHCo3 > 0)
            {
                if (MFHCO3_old > 0)
                {
                    T_Carbon = feedHCo3 / FW.HCO3 / 1000 / MFHCO3_old;
                }
                else
                {
                    T_Carbon = feedHCo3 / FW.HCO3 / 1000 / MF.HCO3;
                }
            }
            else
            {
                T_Carbon = ppm.HCO3 / FW.HCO3 / 1000 / MF.HCO3;
            }

            // Keeps the protonated share 1/(1+10^(pH-pKa)); two pH units below pKa that is about
            // 99%.
            pHppm.NH4 = M.NH4 / (1 + Q_Math.MathPow(10, pH - pKa.NH4)) * FW.NH4 * 1000;
            // These ions pass through unchanged from the scaled ppm, and so do HCO3 and PO4 below.
            pHppm.Na = ppm.Na;
            pHppm.K = ppm.K;
            pHppm.Mg = ppm.Mg;
            pHppm.Ca = ppm.Ca;
            pHppm.Sr = ppm.Sr;
            pHppm.Ba = ppm.Ba;
            pHppm.Fe = ppm.Fe;
            pHppm.F = ppm.F;
            pHppm.Cl = ppm.Cl;
            pHppm.SO4 = ppm.SO4;
            pHppm.NO3 = ppm.NO3;
            pHppm.Br = ppm.Br;

            // Later stages copy the scaled CO3. Stage 0 rebuilds CO3 from total carbon, with the
            // old fraction if it is positive and otherwise the current one.
            if (stageIndex > 0)
            {
                pHppm.CO3 = ppm.CO3;
            }
            else
            {
                // When MFCo3_Old is positive and rawpH is nonzero, neither assignment runs, and
                // pHppm.CO3 keeps whatever the caller passed in.
                if (MFCo3_Old > 0)
                {
                    if (rawpH == 0)
                    {
                        pHppm.CO3 = T_Carbon * MFCo3_Old * FW.CO3 * 1000;
                    }
                }
                else
                {
                    pHppm.CO3 = T_Carbon * MF.CO3 * FW.CO3 * 1000;
                }
            }
            pHppm.HCO3 = ppm.HCO3;
            // Same dissociated-boron formula as phPpmB in Raw_Blending_BOH3.
            pHppm.B = M.B * Q_Math.MathPow(10, pH - pKa.B) / (1 + Q_Math.MathPow(10, pH - pKa.B)) * FW.B * 1000;
            pHppm.PO4 = ppm.PO4;

            // Weight divided by formula weight times charge factor, with no /1000 here, unlike M;
            // this gives milli-units per litre for mg/L input.
            pHppm2.NH4 = pHppm.NH4 / FW.NH4 * C.NH4;
            pHppm2.Na = pHppm.Na / FW.Na * C.Na;
            pHppm2.K = pHppm.K / FW.K * C.K;
            pHppm2.Mg = pHppm.Mg / FW.Mg * C.Mg;
            pHppm2.Ca = pHppm.Ca / FW.Ca * C.Ca;
            pHppm2.Sr = pHppm.Sr / FW.Sr * C.Sr;
            pHppm2.Ba = pHppm.Ba / FW.Ba * C.Ba;
            pHppm2.Fe = pHppm.Fe / FW.Fe * C.Fe;
            pHppm2.F = pHppm.F / FW.F * C.F;
            pHppm2.Cl = pHppm.Cl / FW.Cl * C.Cl;
            pHppm2.SO4 = pHppm.SO4 / FW.SO4 * C.SO4;
            pHppm2.NO3 = pHppm.NO3 / FW.NO3 * C.NO3;
            pHppm2.Br = pHppm.Br / FW.Br * C.Br;
            pHppm2.CO3 = pHppm.CO3 / FW.CO3 * C.CO3;
            pHppm2.HCO3 = pHppm.HCO3 / FW.HCO3 * C.HCO3;
            pHppm2.B = pHppm.B / FW.B * C.B;
            pHppm2.PO4 = pHppm.PO4 / FW.PO4 * C.PO4;

            // Adds the charge-weighted terms, so whether this is a net balance or a total depends
            // on the signs stored in C.
            T_pHppm2 = pHppm2.NH4 + pHppm2.Na + pHppm2.K + pHppm2.Mg + pHppm2.Ca + pHppm2.Sr + pHppm2.Ba + pHppm2.Fe + pHppm2.F + pHppm2.Cl + pHppm2.SO4 + pHppm2.NO3 + pHppm2.Br + pHppm2.CO3 + pHppm2.HCO3 + pHppm2.B + pHppm2.PO4;
        }

        /// <summary>
        /// Finds the hydrogen ion concentration at which carbonate, ammonia and borate alkalinity
        /// match the totals of each pair, and returns its pH. It returns 0 if that root is
        /// infinite.
        /// </summary>
        public static double Perm_pH_New(double HCo3, double CO3, double PerCO2, double NH4, double NH3, double BOH4, double BOH3, double PerTDS, double T)
        {
            double pH_New = 0;
            double X1 = 0;
            double X2 = 0;
            double pKh1 = 0;
            double pKh2 = 0;
            double pKr = 0;
            double pKr2 = 0;

            double Ka_Co2 = 0;
            double Kb_H2Co3 = 0;
            double Kc_Co32 = 0;
            double Kd_H2O = 0;

            double A1 = 0, A2 = 0, B1 = 0, B2 = 0, B3 = 0, C1 = 0, C2 = 0, D1 = 0, D2 = 0;
            double a = 0, b = 0, c = 0, d = 0;

            // The molecular weight table supplies CO2, NH3, BOH4 and BOH3 as well as the ions used
            // above.
            FormulaWeights FW = Q_Functions.Molecular_weight();
            double HCo3_value = HCo3 / FW.HCO3 / 1000;
            double CO3_value = CO3 / FW.CO3 / 1000;
            double CO2_value = PerCO2 / FW.CO2 / 1000;
            double NH4_value = NH4 / FW.NH4 / 1000;
            double NH3_value = NH3 / FW.NH3 / 1000;
            double BOH4_value = BOH4 / FW.BOH4 / 1000;
            double BOH3_value = BOH3 / FW.BOH3 / 1000;

            // Alkalinity counts CO3 twice and HCO3, NH3 and BOH4 once; the three totals are the
            // mass balances the solve must keep.
            double Alkalinity = HCo3_value + 2 * CO3_value + NH3_value + BOH4_value;
            double T_Carbon = HCo3_value + CO3_value + CO2_value;
            double T_N = NH4_value + NH3_value;
            double T_B = BOH4_value + BOH3_value;

            // TDS here is PerTDS/1000, so the branch below switches at 5000 ppm.
            double TDS = PerTDS / 1000;
            double ion_pH = TDS / 1.80655;

            // Same carbonate fits as pKa.HCO3 and pKa.CO3 in Ion_Balance1.
            pKh1 = 3404.71 / (T + 273.15) + 0.032786 * (T + 273.15) - 14.7122 - 0.19178 * Math.Pow(ion_pH, 1.0 / 3);
            pKh2 = 2902.39 / (T + 273.15) + 0.02379 * (T + 273.15) - 6.471 - 0.4693 * Math.Pow(ion_pH, 1.0 / 3);

            // Ammonium constant with two salinity slopes. At 25 °C and TDS 0 it is 9.245 + 0.034 *
            // (-0.15) + 0.0532 ≈ 9.293.
            if (TDS < 5)
            {
                pKr = 9.245 + 0.138 * (19.9273 * TDS / (1000 - 1.005109 * TDS)) + 0.034 * (298 - (T + 273.15)) + 0.016 * TDS + 0.0532;
            }
            else
            {
                pKr = 9.245 + 0.138 * (19.9273 * TDS / (1000 - 1.005109 * TDS)) + 0.034 * (298 - (T + 273.15)) + 0.0007 * TDS + 0.131;
            }

            // Boron constant, with a larger salinity coefficient than the one used in
            // Ion_Balance1.
            pKr2 = 2291.9 / (T + 273.15) + 0.01756 * (T + 273.15) - 3.385 - 0.32051 * Math.Pow(ion_pH, 1.0 / 3);

            // Kc_Co32 carries the ammonium constant and Kd_H2O the boron constant, whatever their
            // names suggest.
            Ka_Co2 = Math.Pow(10, -pKh1);
            Kb_H2Co3 = Math.Pow(10, -pKh2);
            Kc_Co32 = Math.Pow(10, -pKr);
            Kd_H2O = Math.Pow(10, -pKr2);

            // Clearing the denominators of Alk = CT(K1H + 2K1K2)/(H² + K1H + K1K2) + NT·Kc/(H+Kc)
            // + BT·Kd/(H+Kd) and dividing by Alkalinity gives H⁴ + X1H³ + X2H² + A1H + A2 = 0.
            // There is no water term, and a zero Alkalinity makes every coefficient non-finite.
            X1 = (Alkalinity * (Ka_Co2 + Kc_Co32 + Kd_H2O) - T_Carbon * Ka_Co2 - T_N * Kc_Co32 - T_B * Kd_H2O) / Alkalinity;
            X2 = (Alkalinity * (Ka_Co2 * Kb_H2Co3 + Kc_Co32 * Kd_H2O + Ka_Co2 * Kc_Co32 + Ka_Co2 * Kd_H2O) - T_Carbon * Ka_Co2 * (2 * Kb_H2Co3 + Kc_Co32 + Kd_H2O) - T_N * Kc_Co32 * (Ka_Co2 + Kd_H2O) - T_B * Kd_H2O * (Ka_Co2 + Kc_Co32)) / Alkalinity;
            A1 = Ka_Co2 * (Alkalinity * (Kb_H2Co3 * Kc_Co32 + Kb_H2Co3 * Kd_H2O + Kc_Co32 * Kd_H2O) - T_Carbon * (Kc_Co32 * Kd_H2O + 2 * Kb_H2Co3 * (Kc_Co32 + Kd_H2O)) - T_N * Kc_Co32 * (Kb_H2Co3 + Kd_H2O) - T_B * Kd_H2O * (Kb_H2Co3 + Kc_Co32)) / Alkalinity;
            A2 = (Ka_Co2 * Kb_H2Co3 * Kc_Co32 * Kd_H2O) * (Alkalinity - 2 * T_Carbon - T_N - T_B) / Alkalinity;
            // Coefficients of the resolvent cubic y³ + B1y² + B2y + B3 used to split the quartic
            // into two quadratics.
            B1 = -X2;
            B2 = A1 * X1 - 4 * A2;
            B3 = -(Math.Pow(A1, 2) + A2 * Math.Pow(X1, 2) - 4 * A2 * X2);
            // Depressed-cubic parameters that the trigonometric root formula below works from.
            C1 = (3 * B2 - Math.Pow(B1, 2)) / 9;
            C2 = (2 * Math.Pow(B1, 3) - 9 * B1 * B2 + 27 * B3) / 54;
            D1 = 0;
            // A signed cube root is taken by hand because Math.Pow of a negative base with a
            // fractional exponent returns NaN.
            if (C1 > 0)
            {
                D1 = Math.Pow(C1, 1.0 / 3.0);
            }
            else
            {
                D1 = Math.Pow(-C1, 1.0 / 3.0);
                D1 = -D1;
            }
            // Clamps the cosine argument so Math.Acos always gets a value in [-1, 1].
            if ((-C2 / D1) >= 1)
            {
                D2 = 0;
            }
            else if ((-C2 / D1) <= -1)
            {
                D2 = Math.PI;
            }
            else
            {
                D2 = Math.Acos(-C2 / D1);
            }
            // One real root of the resolvent; Math.Sqrt(-C1) is NaN if C1 is positive.
            a = 2 * Math.Sqrt(-C1) * Math.Cos(D2 / 3) - B1 / 3;
            // b and c are the coefficients of one quadratic factor, x² + bx + c, of the quartic.
            b = X1 / 2 - Math.Pow((Math.Pow(X1, 2) / 4) + a - X2, 0.5);
            c = a / 2 - Math.Pow(Math.Pow(a / 2, 2) - A2, 0.5);
            // Takes the larger root of that factor as the hydrogen ion concentration.
            d = 0.5 * (-b + Math.Sqrt(Math.Pow(b, 2) - 4 * c));
            // Only an infinite d is caught; a NaN d gives NaN from Log10 and is returned as is.
            if (Double.IsInfinity(d) == false)
            {
                pH_New = -Math.Log10(d);
            }

            return pH_New;
        }

        /// <summary>
        /// Runs the same steps as Perm_pH_New on concentrate values; a change to either solve has
        /// to be mirrored in the other.
        /// </summary>
        public static double Conc_pH_New(double ConcHCo3, double ConcCO3, double ConcCO2, double ConcNH4, double ConcNH3, double ConcBOH4, double ConcBOH3, double ConcTDS, double T)
        {
            double pH_New = 0;
            double X1 = 0;
            double X2 = 0;
            double pKh1 = 0;
            double pKh2 = 0;
            double pKr = 0;
            double pKr2 = 0;

            double Ka_Co2 = 0;
            double Kb_H2Co3 = 0;
            double Kc_Co32 = 0;
            double Kd_H2O = 0;

            double A1 = 0, A2 = 0, B1 = 0, B2 = 0, B3 = 0, C1 = 0, C2 = 0, D1 = 0, D2 = 0;
            double a = 0, b = 0, c = 0, d = 0;

            FormulaWeights FW = Q_Functions.Molecular_weight();
            double HCo3_value = ConcHCo3 / FW.HCO3 / 1000;
            double CO3_value = ConcCO3 / FW.CO3 / 1000;
            double CO2_value = ConcCO2 / FW.CO2 / 1000;
            double NH4_value = ConcNH4 / FW.NH4 / 1000;
            double NH3_value = ConcNH3 / FW.NH3 / 1000;
            double BOH4_value = ConcBOH4 / FW.BOH4 / 1000;
            double BOH3_value = ConcBOH3 / FW.BOH3 / 1000;

            double Alkalinity = HCo3_value + 2 * CO3_value + NH3_value + BOH4_value;
            double T_Carbon = HCo3_value + CO3_value + CO2_value;
            double T_N = NH4_value + NH3_value;
            double T_B = BOH4_value + BOH3_value;

            double TDS = ConcTDS / 1000;
            double ion_pH = TDS / 1.80655;

            pKh1 = 3404.71 / (T + 273.15) + 0.032786 * (T + 273.15) - 14.7122 - 0.19178 * Math.Pow(ion_pH, 1.0 / 3);
            pKh2 = 2902.39 / (T + 273.15) + 0.02379 * (T + 273.15) - 6.471 - 0.4693 * Math.Pow(ion_pH, 1.0 / 3);

            if (TDS < 5)
            {
                pKr = 9.245 + 0.138 * (19.9273 * TDS / (1000 - 1.005109 * TDS)) + 0.034 * (298 - (T + 273.15)) + 0.016 * TDS + 0.0532;
            }
            else
            {
                pKr = 9.245 + 0.138 * (19.9273 * TDS / (1000 - 1.005109 * TDS)) + 0.034 * (298 - (T + 273.15)) + 0.0007 * TDS + 0.131;
            }

            pKr2 = 2291.9 / (T + 273.15) + 0.01756 * (T + 273.15) - 3.385 - 0.32051 * Math.Pow(ion_pH, 1.0 / 3);

            Ka_Co2 = Math.Pow(10, -pKh1);
            Kb_H2Co3 = Math.Pow(10, -pKh2);
            Kc_Co32 = Math.Pow(10, -pKr);
            Kd_H2O = Math.Pow(10, -pKr2);

            X1 = (Alkalinity * (Ka_Co2 + Kc_Co32 + Kd_H2O) - T_Carbon * Ka_Co2 - T_N * Kc_Co32 - T_B * Kd_H2O) / Alkalinity;
            X2 = (Alkalinity * (Ka_Co2 * Kb_H2Co3 + Kc_Co32 * Kd_H2O + Ka_Co2 * Kc_Co32 + Ka_Co2 * Kd_H2O) - T_Carbon * Ka_Co2 * (2 * Kb_H2Co3 + Kc_Co32 + Kd_H2O) - T_N * Kc_Co32 * (Ka_Co2 + Kd_H2O) - T_B * Kd_H2O * (Ka_Co2 + Kc_Co32)) / Alkalinity;
            A1 = Ka_Co2 * (Alkalinity * (Kb_H2Co3 * Kc_Co32 + Kb_H2Co3 * Kd_H2O + Kc_Co32 * Kd_H2O) - T_Carbon * (Kc_Co32 * Kd_H2O + 2 * Kb_H2Co3 * (Kc_Co32 + Kd_H2O)) - T_N * Kc_Co32 * (Kb_H2Co3 + Kd_H2O) - T_B * Kd_H2O * (Kb_H2Co3 + Kc_Co32)) / Alkalinity;
            A2 = (Ka_Co2 * Kb_H2Co3 * Kc_Co32 * Kd_H2O) * (Alkalinity - 2 * T_Carbon - T_N - T_B) / Alkalinity;
            B1 = -X2;
            B2 = A1 * X1 - 4 * A2;
            B3 = -(Math.Pow(A1, 2) + A2 * Math.Pow(X1, 2) - 4 * A2 * X2);
            C1 = (3 * B2 - Math.Pow(B1, 2)) / 9;
            C2 = (2 * Math.Pow(B1, 3) - 9 * B1 * B2 + 27 * B3) / 54;
            D1 = 0;
            if (C1 > 0)
            {
                D1 = Math.Pow(C1, 1.0 / 3.0);
            }
            else
            {
                D1 = Math.Pow(-C1, 1.0 / 3.0);
                D1 = -D1;
            }
            if ((-C2 / D1) >= 1)
            {
                D2 = 0;
            }
            else if ((-C2 / D1) <= -1)
            {
                D2 = Math.PI;
            }
            else
            {
                D2 = Math.Acos(-C2 / D1);
            }
            a = 2 * Math.Sqrt(-C1) * Math.Cos(D2 / 3) - B1 / 3;
            b = X1 / 2 - Math.Pow((Math.Pow(X1, 2) / 4) + a - X2, 0.5);
            c = a / 2 - Math.Pow(Math.Pow(a / 2, 2) - A2, 0.5);
            d = 0.5 * (-b + Math.Sqrt(Math.Pow(b, 2) - 4 * c));
            if (Double.IsInfinity(d) == false)
            {
                pH_New = -Math.Log10(d);
            }

            return pH_New;
        }

        /// <summary>
        /// Sets pH to the target and, when the target is positive, returns the chemical dose in
        /// mg/L and the ion mass it adds.
        /// </summary>
        public static void Chemical_Dose_New(ref double Add_Cl, ref double Add_SO4, ref double Add_Na, ref double Add_HCO3, ref double Dosing, ref double pH_old, ref double pH, double pH_Target, double chemical, double C1, double C2, double BC1, double BC2, double CA1, double CA2)
        {
            // A zero target leaves pH as is; a negative target still becomes the new pH but skips
            // the dose branch below.
            if (pH_Target == 0)
            {
                pH_old = pH;
                pH = pH;
            }
            else
            {
                pH_old = pH;
                pH = pH_Target;
            }

            if (pH_Target > 0)
            {
                // 10^(pH-14) is the hydroxide concentration taken with a water product of 1e-14.
                double H1 = Q_Math.MathPow(10, pH_old - 14);
                double H2 = Q_Math.MathPow(10, pH_Target - 14);

                // C1, BC1 and CA1 are the starting carbonate, borate and CO2 values in ppm; C2,
                // BC2 and CA2 are the values at the target.
                double CO3_1 = C1 / 60.008 / 1000;
                double BO3_1 = BC1 / 61.068 / 1000;
                double CO2_1 = CA1 / 44.01 / 1000;

                double alkalinity_1 = CO3_1 + BO3_1 + CO2_1;
                // Charge-weighted base: carbonate counts 2, borate 1 and CO2 0.
                double x = CO3_1 * 2 + BO3_1 * 1 + CO2_1 * 0;

                double CO3_2 = C2 / 60.008 / 1000;
                double BO3_2 = BC2 / 61.0168 / 1000;
                double CO2_2 = CA2 / 44.01 / 1000;

                double alkalinity_2 = CO3_2 + BO3_2 + CO2_2;
                double y = CO3_2 * 2 + BO3_2 * 1 + CO2_2 * 0;

                // Absolute differences lose direction, so a rise and a fall of the same size give
                // the same dose.
                double value = Math.Abs(H1 - H2) + Math.Abs(x - y);

                // Mol/L times molar mass times 1000 gives mg/L; code 2 halves it for two
                // equivalents per unit. For pH 7 to 8 with unchanged species, value = 9e-7, so
                // code 3 gives 0.036 mg/L.
                if (chemical == 2)
                {
                    Dosing = value * 98.1 * 1000 / 2;
                }
                else if (chemical == 3)
                {
                    Dosing = value * 40 * 1000;
                }
                else
                {
                    Dosing = value * 36.5 * 1000;
                }

                // The added ion's mass is its share of the reagent mass. In the example above,
                // 0.036 * 23 / 40 ≈ 0.0207 mg/L Na, and any code other than 1 or 2 books the dose
                // as sodium.
                if (chemical == 1)
                {
                    Add_Cl = Dosing * 35.5 / 36.5;
                    Add_SO4 = 0;
                    Add_Na = 0;
                }
                else if (chemical == 2)
                {
                    Add_Cl = 0;
                    Add_SO4 = Dosing * 96.1 / 98.1;
                    Add_Na = 0;
                }
                else
                {
                    Add_Cl = 0;
                    Add_SO4 = 0;
                    Add_Na = Dosing * 23 / 40;
                }
            }
            else
            {
                // Without a positive target no ions are added, and Dosing keeps the value the
                // caller passed in.
                Add_Cl = 0;
                Add_SO4 = 0;
                Add_Na = 0;
            }
            // No bicarbonate is ever added by these reagents.
            Add_HCO3 = 0;
        }
    }
}
