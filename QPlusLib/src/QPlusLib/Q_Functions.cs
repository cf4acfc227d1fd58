/*
 * Static helpers for a membrane water-treatment calculation: summing ion concentrations into TDS,
 * computing ionic strength, finding a compaction-corrected minimum feed pressure, balancing feed,
 * permeate and concentrate flows against recovery, and charge-balancing permeate ion profiles.
 * Molecular_weight and Charge return the formula-weight and signed-charge tables in the shapes
 * that calculateT_IS, Perm_Ion_Balance1 and Perm_ion_Balance2 take as their FW and C parameters.
 * The class has no fields, so no state is shared: each method works only on its arguments and
 * writes results through its return value or ref parameters. Within the balance methods the order
 * is fixed: ppm to molar, then ionic strength and pKa, then charge correction, then back to ppm.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

namespace QPlusLib
{
    public static partial class Q_Functions
    {
        //이온 밸런스 : 각 증류수중 함량 계산식
        public static double GetTDS(_Ioncomposition ions)
        {
            // Adds the 18 listed ion concentrations as they are, with no weighting or unit change,
            // so B and SiO2 count toward the total and pH does not; all zeros give 0.
            double Store_TDS = 0;
            Store_TDS += ions.NH4; Store_TDS += ions.Na; Store_TDS += ions.K;
            Store_TDS += ions.Mg; Store_TDS += ions.Ca; Store_TDS += ions.Sr;
            Store_TDS += ions.Ba; Store_TDS += ions.Fe; Store_TDS += ions.F;
            Store_TDS += ions.Cl; Store_TDS += ions.SO4; Store_TDS += ions.NO3;
            Store_TDS += ions.Br; Store_TDS += ions.CO3; Store_TDS += ions.HCO3;
            Store_TDS += ions.B; Store_TDS += ions.PO4; Store_TDS += ions.SiO2;
            return Store_TDS;
        }

        /// <summary>
        /// Same 18-term sum as GetTDS, applied to the adjusted-feed type, so both totals stay
        /// comparable as long as the two field lists match.
        /// </summary>
        public static double GetAdjustedTDS(_AdjFeed ions)
        {
            double Store_TDS = 0;
            Store_TDS += ions.NH4; Store_TDS += ions.Na; Store_TDS += ions.K;
            Store_TDS += ions.Mg; Store_TDS += ions.Ca; Store_TDS += ions.Sr;
            Store_TDS += ions.Ba; Store_TDS += ions.Fe; Store_TDS += ions.F;
            Store_TDS += ions.Cl; Store_TDS += ions.SO4; Store_TDS += ions.NO3;
            Store_TDS += ions.Br; Store_TDS += ions.CO3; Store_TDS += ions.HCO3;
            Store_TDS += ions.B; Store_TDS += ions.PO4; Store_TDS += ions.SiO2;
            return Store_TDS;
        }

        //이온 밸런스 : I.S계산 모듈
        public static double calculateT_IS(_Ioncomposition ppmFeed, double Mixing_factor, FormulaWeights FW, ChargeFactors C)
        {
            // Ionic strength in mol/L: scale each ppm by Mixing_factor, convert it to molar,
            // weight it by its charge squared, sum, then halve; for example 230 ppm Na at factor 1
            // gives 230 / 22.99 / 1000 ≈ 0.01 M, adding 0.005 to I_S.
            double I_S = 0;

            //system : feed container
            double caNH4 = ppmFeed.NH4; double caNa = ppmFeed.Na; double caK = ppmFeed.K;
            double caMg = ppmFeed.Mg; double caCa = ppmFeed.Ca; double caSr = ppmFeed.Sr;
            double caBa = ppmFeed.Ba; double caFe = ppmFeed.Fe; double caF = ppmFeed.F;
            double caCl = ppmFeed.Cl; double caSO4 = ppmFeed.SO4; double caNO3 = ppmFeed.NO3;
            double caBr = ppmFeed.Br; double caCO3 = ppmFeed.CO3; double caHCO3 = ppmFeed.HCO3;
            double caB = ppmFeed.B; double caPO4 = ppmFeed.PO4; double caSiO2 = ppmFeed.SiO2;

            //adjust mixing
            _Ioncomposition am;
            // Mixing_factor multiplies every ion the same way, so a factor of 0.5 halves I_S and a
            // factor of 0 yields 0.
            am.NH4 = caNH4 * Mixing_factor; am.Na = caNa * Mixing_factor; am.K = caK * Mixing_factor; am.Mg = caMg * Mixing_factor;
            am.Ca = caCa * Mixing_factor; am.Sr = caSr * Mixing_factor; am.Ba = caBa * Mixing_factor; am.Fe = caFe * Mixing_factor;
            am.F = caF * Mixing_factor; am.Cl = caCl * Mixing_factor; am.SO4 = caSO4 * Mixing_factor; am.NO3 = caNO3 * Mixing_factor;
            am.Br = caBr * Mixing_factor; am.CO3 = caCO3 * Mixing_factor; am.HCO3 = caHCO3 * Mixing_factor; am.B = caB * Mixing_factor;
            am.PO4 = caPO4 * Mixing_factor; am.SiO2 = caSiO2 * Mixing_factor;

            //system : calculate to molar
            PpmIonProfile cM;
            // ppm divided by formula weight gives mmol/L, and the extra /1000 gives mol/L; SiO2 is
            // scaled above but never converted, so it contributes nothing to the strength.
            cM.NH4 = am.NH4 / FW.NH4 / 1000.0; cM.Na = am.Na / FW.Na / 1000.0; cM.K = am.K / FW.K / 1000.0; cM.Mg = am.Mg / FW.Mg / 1000.0;
            cM.Ca = am.Ca / FW.Ca / 1000.0; cM.Sr = am.Sr / FW.Sr / 1000.0; cM.Ba = am.Ba / FW.Ba / 1000.0; cM.Fe = am.Fe / FW.Fe / 1000.0;
            cM.F = am.F / FW.F / 1000.0; cM.Cl = am.Cl / FW.Cl / 1000.0; cM.SO4 = am.SO4 / FW.SO4 / 1000.0; cM.NO3 = am.NO3 / FW.NO3 / 1000.0;
            cM.Br = am.Br / FW.Br / 1000.0; cM.CO3 = am.CO3 / FW.CO3 / 1000.0; cM.HCO3 = am.HCO3 / FW.HCO3 / 1000.0; cM.B = am.B / FW.B / 1000.0; cM.PO4 = am.PO4 / FW.PO4 / 1000.0;

            //system : calculate to IS
            IonicStrengthTerms cIS;
            // Each molar value is weighted by its charge raised to 2 via Q_Math.MathPow, so sign
            // drops out and divalent ions such as Ca or SO4 count four times as much per mole as
            // Na or Cl.
            cIS.NH4 = cM.NH4 * Q_Math.MathPow(C.NH4, 2.0); cIS.Na = cM.Na * Q_Math.MathPow(C.Na, 2.0); cIS.K = cM.K * Q_Math.MathPow(C.K, 2.0); cIS.Mg = cM.Mg * Q_Math.MathPow(C.Mg, 2.0);
            cIS.Ca = cM.Ca * Q_Math.MathPow(C.Ca, 2.0); cIS.Sr = cM.Sr * Q_Math.MathPow(C.Sr, 2.0); cIS.Ba = cM.Ba * Q_Math.MathPow(C.Ba, 2.0); cIS.Fe = cM.Fe * Q_Math.MathPow(C.Fe, 2.0);
            cIS.F = cM.F * Q_Math.MathPow(C.F, 2.0); cIS.Cl = cM.Cl * Q_Math.MathPow(C.Cl, 2.0); cIS.SO4 = cM.SO4 * Q_Math.MathPow(C.SO4, 2.0); cIS.NO3 = cM.NO3 * Q_Math.MathPow(C.NO3, 2.0);
            cIS.Br = cM.Br * Q_Math.MathPow(C.Br, 2.0); cIS.CO3 = cM.CO3 * Q_Math.MathPow(C.CO3, 2.0); cIS.HCO3 = cM.HCO3 * Q_Math.MathPow(C.HCO3, 2.0);
            cIS.B = cM.B * Q_Math.MathPow(C.B, 2.0); cIS.PO4 = cM.PO4 * Q_Math.MathPow(C.PO4, 2.0);

            // Halving the summed c·z² terms completes the ionic-strength form; the result depends
            // only on the 17 charged entries.
            I_S = (cIS.NH4 + cIS.Na + cIS.K + cIS.Mg + cIS.Ca + cIS.Sr + cIS.Ba + cIS.Fe + cIS.F + cIS.Cl
                      + cIS.SO4 + cIS.NO3 + cIS.Br + cIS.CO3 + cIS.HCO3 + cIS.B + cIS.PO4) / 2.0;
            return I_S;
        }



        ///' * 압밀보정 수식
        public static double CompactionCalculator(double temp, bool isCompCorrection, double maxTemp, double feedPressure, int noOfElements, double NDPFeed, double NDPTail, double DP, double permBackPressure, bool isUHPElement = false, bool isTwoStage = false, double noOfElementsSt2 = 0, double NDP2Feed = 0, double NDP2Tail = 0, double DiffPressureSt2 = 0)
        {
            // Default coefficients of the compaction polynomial; C0 to C4 feed cFactor below, and
            // C5 is the exponent scale of the temperature term used for nDP1Ex.
            double systemCompaction_C0 = -0.0962146334644597;
            double systemCompaction_C1 = 0.00101222305243536;
            double systemCompaction_C2 = 0.0550614271839978;
            double systemCompaction_C3 = -0.0000409297785356818;
            double systemCompaction_C4 = -0.000436105885580139;
            double systemCompaction_C5 = 3070.0;

            // UHP elements replace only C0 to C4; C5 keeps its default value for both element
            // types.
            if (isUHPElement)
            {
                systemCompaction_C0 = 0.775188;
                systemCompaction_C1 = 0.0000939816;
                systemCompaction_C2 = 0.0235449;
                systemCompaction_C3 = -0.00000993159;
                systemCompaction_C4 = -0.000332969;
            }

            double tCom = 0;
            // With correction on, the compaction temperature is maxTemp, and temp stays the actual
            // temperature; with correction off both are the same, which makes every temperature
            // ratio and exponent below equal 1.
            if (isCompCorrection)
            {
                tCom = maxTemp;
            }
            else
            {
                tCom = temp;
            }

            //NDP1, NDP2 계산
            double nDP1 = 0;
            // A single element uses the feed-end NDP directly; otherwise the log mean of the feed
            // and tail values is used, which needs both to be positive and different, because
            // equal values give 0/0 and produce NaN.
            if (noOfElements == 1)
            {
                nDP1 = NDPFeed;
            }
            else
            {
                nDP1 = (NDPFeed - NDPTail) / Math.Log(NDPFeed / NDPTail); //LMTD 로그평균
            }

            double nDP2 = 0;
            // Stage-2 NDP is only computed for two-stage systems and stays 0 otherwise;
            // noOfElementsSt2 is a double, so the == 1 test needs an exact 1.0.
            if (isTwoStage)
            {
                if (noOfElementsSt2 == 1)
                {
                    nDP2 = NDP2Feed;
                }
                else
                {
                    nDP2 = (NDP2Feed - NDP2Tail) / Math.Log(NDP2Feed / NDP2Tail); //LMTD 로그평균
                }
            }


            double nDP = 0;
            // For two stages the working NDP is the plain average of the two stage values; for one
            // stage nDP stays 0 and nDP1 is used instead.
            if (isTwoStage)
            {
                nDP = 0.5 * (nDP1 + nDP2);
            }

            //수지 집합체에 걸리는 평균 압력 보정 전 압력
            double workDP = 0;
            // Pressure left after subtracting NDP, half the differential pressure and the permeate
            // back pressure; for example feed 15, nDP1 8, DP 1, back pressure 0.5 gives 15 − 8 −
            // 0.5 − 0.5 = 6.
            if (!isTwoStage)
            {
                workDP = feedPressure - nDP1 - (DP / 2) - permBackPressure;
            }
            else
            {
                workDP = feedPressure - nDP - (DP / 2) - permBackPressure;
            }

            //수지 집합체에 걸리는 평균 압력 보정 후 압력
            double workCompDP = 0;
            // Scales workDP by the ratio of the two temperatures in kelvin, 273 + t; with
            // correction off the ratio is 1, so workCompDP equals workDP.
            workCompDP = workDP * (tCom + 273.0) / (temp + 273.0);

            double nDP1Ex = 0;
            if (!isTwoStage)
            {
                // Rebuilds a corrected feed pressure from the NDP, scaled by exp(C5·(1/(273+tCom)
                // − 1/(273+temp))), plus the corrected working pressure and the same DP/2 and
                // back-pressure terms removed earlier.
                if (isCompCorrection)
                {
                    nDP1Ex = Math.Exp(systemCompaction_C5 * ((1 / (273.0 + tCom)) - (1 / (273.0 + temp)))) * nDP1 + workCompDP + (DP / 2) + permBackPressure;
                }
                else
                {
                    // Without correction, the pressure fed into the polynomial is simply the feed
                    // pressure.
                    nDP1Ex = feedPressure; //보정계수 1 일때
                }
            }
            else
            {
                // In the two-stage path with correction off, no branch assigns nDP1Ex, so it stays
                // 0 when cFactor is evaluated.
                if (isCompCorrection)
                {
                    nDP1Ex = Math.Exp(systemCompaction_C5 * ((1 / (273.0 + tCom)) - (1 / (273.0 + temp)))) * nDP + workCompDP + (DP / 2) + permBackPressure;
                }
            }

            double cFactor;
            if (!isUHPElement)
            {
                // The polynomial applies only when tCom has reached maxTemp and maxTemp is above
                // 25 (above 15 for UHP below); with correction on, tCom equals maxTemp, so only
                // the maxTemp threshold decides, and in every other case cFactor is 1.
                if (tCom >= maxTemp & maxTemp > 25)
                {
                    cFactor = systemCompaction_C0 + systemCompaction_C1 * nDP1Ex * 14.5038 + systemCompaction_C2 * tCom + systemCompaction_C3 * tCom * nDP1Ex * 14.5038 + systemCompaction_C4 * Math.Pow(tCom, 2);
                }
                else
                {
                    cFactor = 1;
                }
            }
            else
            {
                if (tCom >= maxTemp & maxTemp > 15)
                {
                    cFactor = systemCompaction_C0 + systemCompaction_C1 * nDP1Ex * 14.5038 + systemCompaction_C2 * tCom + systemCompaction_C3 * tCom * nDP1Ex * 14.5038 + systemCompaction_C4 * Math.Pow(tCom, 2);
                }
                else
                {
                    cFactor = 1;
                }
            }


            // The result is the larger of feedPressure and NDP/cFactor + workDP + DP/2 + back
            // pressure; with cFactor 1 the second sum rebuilds feedPressure exactly (8 + 6 + 0.5 +
            // 0.5 = 15 in the example above), so a factor below 1 raises the result and a factor
            // above 1 leaves it at feedPressure.
            double minPressure = 0;
            if (!isTwoStage)
            {
                if ((nDP1 / cFactor + workDP + (DP / 2) + permBackPressure) < feedPressure)
                {
                    minPressure = feedPressure; //스테이지 3~1의 최소 압력은 각각 최대 압력을 벗어나지 않는 선에서 피드압력과 같을 수 있다.
                }
                else
                {
                    minPressure = (nDP1 / cFactor + workDP + (DP / 2) + permBackPressure); //압밀보정이 들어가지 않은 압력과 비교한다. 최소 압력이 되는 경우
                }
            }
            else
            {
                // Same comparison as the single-stage branch, using the averaged two-stage nDP in
                // place of nDP1.
                if ((nDP / cFactor + workDP + (DP / 2) + permBackPressure) < feedPressure)
                {
                    minPressure = feedPressure;
                }
                else
                {
                    minPressure = (nDP / cFactor + workDP + (DP / 2) + permBackPressure);
                }
            }


            return minPressure;
        }




        /// <summary>
        /// System totals: feed is the flow before recirculation plus blending, permeate depends on
        /// the pass layout, concentrate is feed minus permeate, and recovery is permeate over feed
        /// in percent; for example 100 + 10 feed with 75 permeate and 5 recirculated gives P 80, C
        /// 30, Rec ≈ 72.7.
        /// </summary>
        public static void SystemFlowRate
            (bool isTwoPass, bool isByPass, double flowBeforeRecirculation, double blendingFlow, double pass1PermeateFlow, double pass2PermeateFlow,
            double pass1SplitFlow, double pass1RecirculationFlow, double pass2RecirculationFlow, ref double Sys_Total_F, ref double Sys_Total_P,
            ref double Sys_Total_C, ref double Sys_Rec)
        {
            //Output : 전체 유량_F(급수) , 전체 유량_P(생성수), 전체 유량_C (배제) 계산
            Sys_Total_F = flowBeforeRecirculation + blendingFlow;
            // Single pass: the pass-1 recirculated flow is returned to the feed, so it is taken
            // out of the product.
            if (!isTwoPass)
            {
                //1Pass
                Sys_Total_P = pass1PermeateFlow + blendingFlow - pass1RecirculationFlow;
            }
            else
            {
                // Without bypass, the pass-1 split flow joins the pass-2 permeate in the product;
                // with bypass only pass-2 permeate and blending count.
                if (!isByPass)
                {
                    //2Pass
                    Sys_Total_P = pass2PermeateFlow + pass1SplitFlow + blendingFlow - pass2RecirculationFlow; //1차 투과수는 2차 배관 압력에 영향을 줘서 제외
                }
                else
                {
                    //2Pass, By-Pass
                    Sys_Total_P = pass2PermeateFlow + blendingFlow - pass2RecirculationFlow; //1차 투과수는 2차 배관 압력에 영향을 줘서 제외
                }
            }

            // Sys_Total_F of 0 makes the recovery division produce NaN or infinity, which is
            // passed on to the caller unchanged.
            Sys_Total_C = Sys_Total_F - Sys_Total_P;
            Sys_Rec = (Sys_Total_P / Sys_Total_F) * 100;
        }



        /// <summary>
        /// Completes the feed, permeate, concentrate and recovery set from any two known values,
        /// where "known" means strictly positive; the known inputs keep their values and the others
        /// are overwritten through ref.
        /// </summary>
        public static void Flowrate(ref double Total_P, ref double Rec, ref double Total_F, ref double Total_C)
        {
            //Output: 계산유량_F(급수), 계산유량_P(생산수), 계산유량_C(배제) 계산

            int Chk_Q = 0; //변수 초기화
            // Counts how many of the four values are positive; zero or negative values count as
            // unknown.
            if (Total_P > 0)
            {
                Chk_Q += 1;
            }

            if (Rec > 0)
            {
                Chk_Q += 1;
            }

            if (Total_F > 0)
            {
                Chk_Q += 1;
            }

            if (Total_C > 0)
            {
                Chk_Q += 1;
            }

            // With fewer than two known values nothing can be derived, so every ref argument is
            // left exactly as passed.
            if (Chk_Q < 2)
            {
                return;
            }

            int chk_01 = 0; //변수 초기화

            // When more than two values are known, the first matching pair in this fixed order
            // wins (P with Rec before P with F, and so on), and any other known value is
            // recomputed from that pair.
            if (Total_P > 0 && Rec > 0)
            {
                chk_01 = 1;
            }
            else if (Total_P > 0 && Total_F > 0)
            {
                chk_01 = 2;
            }
            else if (Total_P > 0 && Total_C > 0)
            {
                chk_01 = 3;
            }
            else if (Rec > 0 && Total_F > 0)
            {
                chk_01 = 4;
            }
            else if (Rec > 0 && Total_C > 0)
            {
                chk_01 = 5;
            }
            else if (Total_F > 0 && Total_C > 0)
            {
                chk_01 = 6;
            }

            switch (chk_01)
            {
                // From P and Rec: for example P 75 and Rec 75 give F = 75 / 0.75 = 100 and C = 25.
                case 1:
                    Total_F = Total_P / (Rec / 100);
                    Total_C = Total_F - Total_P;
                    break;
                case 2:
                    Rec = Total_P / Total_F * 100;
                    Total_C = Total_F * (1 - (Rec / 100));
                    break;
                // From P and C, feed is their sum, so P 75 and C 25 give F 100 and Rec 75.
                case 3:
                    Total_F = Total_P + Total_C;
                    Rec = Total_P / Total_F * 100;
                    break;
                case 4:
                    Total_P = Total_F * (Rec / 100);
                    Total_C = Total_F * (1 - (Rec / 100));
                    break;
                // From Rec and C, P = C·r/(1−r) with r = Rec/100; for example C 25 and Rec 75 give
                // P 75, while Rec 100 makes the denominator zero.
                case 5:
                    Total_P = Total_C * (Rec / 100) / (1 - (Rec / 100));
                    Total_F = Total_P + Total_C;
                    break;
                case 6:
                // Once at least two values are known, one of the six pairs always matches, so the
                // default shares case 6 only as a fallback label.
                default:
                    Total_P = Total_F - Total_C;
                    Rec = Total_P / Total_F * 100;
                    break;
            }
        }

        /// <summary>
        /// Fixed formula weights in g/mol for the ion fields plus CO2, NH3 and the two boron
        /// species; the other methods divide ppm by these to get mmol/L.
        /// </summary>
        public static FormulaWeights Molecular_weight()
        {
            FormulaWeights rdata;
            rdata.NH4 = 18.039; rdata.Na = 22.99; rdata.K = 39.1; rdata.Mg = 24.31; rdata.Ca = 40.08; rdata.Sr = 87.62; rdata.Ba = 137.33;
            rdata.Fe = 55.847; rdata.F = 19.00; rdata.Cl = 35.45; rdata.SO4 = 96.06; rdata.NO3 = 62; rdata.Br = 79.904; rdata.CO3 = 60.008;
            rdata.HCO3 = 61.0168; rdata.B = 10.81; rdata.PO4 = 94.9; rdata.SiO2 = 60.0843; rdata.CO2 = 44.010; rdata.NH3 = 17.031; rdata.BOH4 = 62.84; rdata.BOH3 = 61.83;
            return rdata;
        }

        public static ChargeFactors Charge()
        {
            // Signed ionic charges: cations positive, anions negative, with B treated as a −1
            // species; SiO2 has no charge entry, so it never enters a charge sum.
            ChargeFactors rdata = new ChargeFactors
            {
                NH4 = 1,
                Na = 1,
                K = 1,
                Mg = 2,
                Ca = 2,
                Sr = 2,
                Ba = 2,
                Fe = 2,
                F = -1,
                Cl = -1,
                SO4 = -2,
                NO3 = -1,
                Br = -1,
                CO3 = -2,
                HCO3 = -1,
                B = -1,
                PO4 = -3
            };
            return rdata;
        }




        /// <summary>
        /// Builds a charge-balanced ion profile from a feed at temperature T: ionic strength and
        /// pKa values are computed, ammonium and boron are split by pH, every ion is turned into
        /// signed equivalents, the net imbalance is absorbed by the anions or cations in
        /// proportion, and the result is written back into ppm. Fields of ppm that are not assigned
        /// here (Fe, PO4, SiO2 and any others) keep the values the caller passed in.
        /// </summary>
        public static void Perm_Ion_Balance1(ref _Ioncomposition ppm, _Ioncomposition Feed, FormulaWeights FW, ChargeFactors C, double T)
        {
            //_Ioncomposition 양식 : NH4, Na, K, Mg, Ca, Sr, Ba, Fe, F, Cl, SO4, NO3, Br, CO3, HCO3, B, PO4, SiO2
            double selfPPM_NH4 = Convert.ToDouble(Feed.NH4);
            double selfPPM_Na = Convert.ToDouble(Feed.Na);
            double selfPPM_K = Convert.ToDouble(Feed.K);
            double selfPPM_Mg = Convert.ToDouble(Feed.Mg);
            double selfPPM_Ca = Convert.ToDouble(Feed.Ca);
            double selfPPM_Sr = Convert.ToDouble(Feed.Sr);
            double selfPPM_Ba = Convert.ToDouble(Feed.Ba);
            double selfPPM_Fe = Convert.ToDouble(Feed.Fe);
            double selfPPM_F = Convert.ToDouble(Feed.F);
            double selfPPM_Cl = Convert.ToDouble(Feed.Cl);
            double selfPPM_SO4 = Convert.ToDouble(Feed.SO4);
            double selfPPM_NO3 = Convert.ToDouble(Feed.NO3);
            double selfPPM_Br = Convert.ToDouble(Feed.Br);
            double selfPPM_CO3 = Convert.ToDouble(Feed.CO3);
            double selfPPM_HCO3 = Convert.ToDouble(Feed.HCO3);
            double selfPPM_B = Convert.ToDouble(Feed.B);
            double selfPPM_PO4 = Convert.ToDouble(Feed.PO4);
            double selfPPM_SiO2 = Convert.ToDouble(Feed.SiO2);

            // Total dissolved mass in ppm; divided by 1000 below, it is the salinity variable in
            // the boron pKa fit.
            double selfPPM_total = Feed.NH4 + Feed.Na + Feed.K + Feed.Mg + Feed.Ca + Feed.Sr + Feed.Ba + Feed.Fe + Feed.F + Feed.Cl + Feed.SO4 + Feed.NO3 + Feed.Br +
                                   Feed.CO3 + Feed.HCO3 + Feed.B + Feed.PO4 + Feed.SiO2;



            // Molar concentrations (mol/L) used only for the ionic strength and the ammonium and
            // boron speciation below.
            PpmIonProfile selfM;
            //PPM -> M으로 단위 변환
            selfM.NH4 = selfPPM_NH4 / FW.NH4 / 1000;
            selfM.Na = selfPPM_Na / FW.Na / 1000;
            selfM.K = selfPPM_K / FW.K / 1000;
            selfM.Mg = selfPPM_Mg / FW.Mg / 1000;
            selfM.Ca = selfPPM_Ca / FW.Ca / 1000;
            selfM.Sr = selfPPM_Sr / FW.Sr / 1000;
            selfM.Ba = selfPPM_Ba / FW.Ba / 1000;
            selfM.Fe = selfPPM_Fe / FW.Fe / 1000;
            selfM.F = selfPPM_F / FW.F / 1000;
            selfM.Cl = selfPPM_Cl / FW.Cl / 1000;
            selfM.SO4 = selfPPM_SO4 / FW.SO4 / 1000;
            selfM.NO3 = selfPPM_NO3 / FW.NO3 / 1000;
            selfM.Br = selfPPM_Br / FW.Br / 1000;
            selfM.CO3 = selfPPM_CO3 / FW.CO3 / 1000;
            selfM.HCO3 = selfPPM_HCO3 / FW.HCO3 / 1000;
            selfM.B = selfPPM_B / FW.B / 1000;
            selfM.PO4 = selfPPM_PO4 / FW.PO4 / 1000;

            //I_S 계산
            IonicStrengthTerms selfIS;
            // Same c·z² terms as calculateT_IS, with no mixing factor.
            selfIS.NH4 = selfM.NH4 * Q_Math.MathPow(C.NH4, 2);
            selfIS.Na = selfM.Na * Q_Math.MathPow(C.Na, 2);
            selfIS.K = selfM.K * Q_Math.MathPow(C.K, 2);
            selfIS.Mg = selfM.Mg * Q_Math.MathPow(C.Mg, 2);
            selfIS.Ca = selfM.Ca * Q_Math.MathPow(C.Ca, 2);
            selfIS.Sr = selfM.Sr * Q_Math.MathPow(C.Sr, 2);
            selfIS.Ba = selfM.Ba * Q_Math.MathPow(C.Ba, 2);
            selfIS.Fe = selfM.Fe * Q_Math.MathPow(C.Fe, 2);
            selfIS.F = selfM.F * Q_Math.MathPow(C.F, 2);

            selfIS.Cl = selfM.Cl * Q_Math.MathPow(C.Cl, 2);
            selfIS.SO4 = selfM.SO4 * Q_Math.MathPow(C.SO4, 2);
            selfIS.NO3 = selfM.NO3 * Q_Math.MathPow(C.NO3, 2);
            selfIS.Br = selfM.Br * Q_Math.MathPow(C.Br, 2);
            selfIS.CO3 = selfM.CO3 * Q_Math.MathPow(C.CO3, 2);
            selfIS.HCO3 = selfM.HCO3 * Q_Math.MathPow(C.HCO3, 2);
            selfIS.B = selfM.B * Q_Math.MathPow(C.B, 2);
            selfIS.PO4 = selfM.PO4 * Q_Math.MathPow(C.PO4, 2);

            double I_S = (selfIS.NH4 + selfIS.Na + selfIS.K + selfIS.Mg + selfIS.Ca + selfIS.Sr + selfIS.Ba + selfIS.Fe + selfIS.F + selfIS.Cl
                + selfIS.SO4 + selfIS.NO3 + selfIS.Br + selfIS.CO3 + selfIS.HCO3 + selfIS.B + selfIS.PO4) / 2;



            DissociationConstants _pKa;
            // The ammonium pKa is shifted from its 298 K value by a temperature term, then lowered
            // by 0.5√I/(1+1.4√I), so a stronger solution gives a smaller pKa.
            _pKa.NH4 = 9.245 - 6251.50421179302 * ((1.0 / 298) - (1 / (273 + Convert.ToDouble(T)))) - 0.5 * Q_Math.MathPow(I_S, 0.5) / (1 + 1.4 * Q_Math.MathPow(I_S, 0.5));

            double T_pH_B_2, T_pH_B_1;

            // Two fitted coefficient sets for the boron pKa: the first applies whenever Ca, Mg or
            // SO4 is present, the second otherwise; both use TDS/1000 and temperature in kelvin.
            if (Feed.Ca > 0 || Feed.Mg > 0 || Feed.SO4 > 0)
            {
                T_pH_B_2 = (-8966.90 - 2890.51 * Q_Math.MathPow((selfPPM_total / 1000), 0.5) - 77.942 * (selfPPM_total / 1000) + 1.726 * Q_Math.MathPow((selfPPM_total / 1000), 1.5) - 0.0993 * Q_Math.MathPow((selfPPM_total / 1000), 2)) / (T + 273.15)
                    + (148.0248 + 137.194 * Q_Math.MathPow((selfPPM_total / 1000), 0.5) + 1.62247 * (selfPPM_total / 1000))
                    + (-24.4344 - 25.085 * Q_Math.MathPow((selfPPM_total / 1000), 0.5) - 0.2474 * (selfPPM_total / 1000)) * Q_Math.log(T + 273.15)
                    + 0.053105 * Q_Math.MathPow((selfPPM_total / 1000), 0.5) * (T + 273.15);

                // The fit gives the natural log of the constant, so it is exponentiated and turned
                // into pKa = −log10(K).
                T_pH_B_2 = Math.Exp(T_pH_B_2);
                _pKa.B = 0d - Math.Log10(T_pH_B_2);
            }
            else
            {
                T_pH_B_2 = (-8966.90 - 2890.5 * Q_Math.MathPow((selfPPM_total / 1000), 0.5) - 77.9752 * (selfPPM_total / 1000) + 1.732465 * Q_Math.MathPow((selfPPM_total / 1000), 1.5) - 0.069156 * Q_Math.MathPow((selfPPM_total / 1000), 2)) / (T + 273.15)
                    + (147.7312 + 137.2976 * Q_Math.MathPow((selfPPM_total / 1000), 0.5) + 1.425244 * (selfPPM_total / 1000))
                    + (-24.3823 - 24.981 * Q_Math.MathPow((selfPPM_total / 1000), 0.5) - 0.21611 * (selfPPM_total / 1000)) * Q_Math.log(T + 273.15)
                    + 0.050786 * Q_Math.MathPow((selfPPM_total / 1000), 0.5) * (T + 273.15);

                T_pH_B_1 = Math.Exp(T_pH_B_2);
                _pKa.B = 0d - Math.Log10(T_pH_B_1);
            }


            // Protonated ammonium share, M/(1 + 10^(pH − pKa)), converted back to ppm; at pH equal
            // to pKa half of the NH4 remains.
            double T_pH_ppm1_1 = selfM.NH4 / (1 + Q_Math.MathPow(10, (Feed.pH - _pKa.NH4))) * FW.NH4 * 1000;
            // Ionized boron share, 10^(pH−pKa)/(1+10^(pH−pKa)), converted back to ppm; for example
            // pH one unit above pKa gives 10/11 ≈ 91 % of the boron.
            double T_pH_ppm1_2 = selfM.B * Q_Math.MathPow(10, (Feed.pH - _pKa.B)) / (1 + Q_Math.MathPow(10, (Feed.pH - _pKa.B))) * FW.B * 1000;



            PpmIonProfile selfCorrM;//Correction Molar_각각 기준 급수 몰농도
                         //after pH Adjustment Molar
            if (double.IsNaN(T_pH_ppm1_1))
            {
                // If the speciation produced NaN, the full feed ammonium is used; these values are
                // ppm/FW·charge, i.e. signed mmol-equivalents per litre, not the mol/L of selfM.
                selfCorrM.NH4 = selfPPM_NH4 / FW.NH4 * C.NH4;
            }
            else
            {
                selfCorrM.NH4 = T_pH_ppm1_1 / FW.NH4 * C.NH4;
            }
            // Each ion becomes signed equivalents, so cations add positive terms and anions
            // negative ones.
            selfCorrM.Na = selfPPM_Na / FW.Na * C.Na;
            selfCorrM.K = selfPPM_K / FW.K * C.K;
            selfCorrM.Mg = selfPPM_Mg / FW.Mg * C.Mg;
            selfCorrM.Ca = selfPPM_Ca / FW.Ca * C.Ca;
            selfCorrM.Sr = selfPPM_Sr / FW.Sr * C.Sr;
            selfCorrM.Ba = selfPPM_Ba / FW.Ba * C.Ba;
            selfCorrM.Fe = selfPPM_Fe / FW.Fe * C.Fe;
            selfCorrM.F = selfPPM_F / FW.F * C.F;
            selfCorrM.Cl = selfPPM_Cl / FW.Cl * C.Cl;
            selfCorrM.SO4 = selfPPM_SO4 / FW.SO4 * C.SO4;
            selfCorrM.NO3 = selfPPM_NO3 / FW.NO3 * C.NO3;
            selfCorrM.Br = selfPPM_Br / FW.Br * C.Br;
            selfCorrM.CO3 = selfPPM_CO3 / FW.CO3 * C.CO3;
            selfCorrM.HCO3 = selfPPM_HCO3 / FW.HCO3 * C.HCO3;
            if (double.IsNaN(T_pH_ppm1_2))
            {
                selfCorrM.B = selfPPM_B / FW.B * C.B;
            }
            else
            {
                selfCorrM.B = T_pH_ppm1_2 / FW.B * C.B;
            }
            selfCorrM.PO4 = selfPPM_PO4 / FW.PO4 * C.PO4;


            // Net charge of the profile; positive means cations are in excess. Fe and PO4 have
            // equivalents above but are not part of this sum.
            double Corr_Na_K_1 = selfCorrM.NH4 + selfCorrM.Na + selfCorrM.K + selfCorrM.Mg + selfCorrM.Ca + selfCorrM.Sr + selfCorrM.Ba + selfCorrM.F +
                                 selfCorrM.Cl + selfCorrM.SO4 + selfCorrM.NO3 + selfCorrM.Br + selfCorrM.CO3 + selfCorrM.HCO3 + selfCorrM.B;

            _Charge Temp_Charge_pH;
            // For an excess of cations, or an exact balance, only the anions are adjusted and
            // every cation adjustment is zero.
            if (Corr_Na_K_1 >= 0)
            {
                Temp_Charge_pH.NH4 = 0;
                Temp_Charge_pH.Na = 0;
                Temp_Charge_pH.K = 0;
                Temp_Charge_pH.Mg = 0;
                Temp_Charge_pH.Ca = 0;
                Temp_Charge_pH.Sr = 0;
                Temp_Charge_pH.Ba = 0;
                Temp_Charge_pH.F = 0;
                Temp_Charge_pH.Cl = 0;
                Temp_Charge_pH.SO4 = 0;
                Temp_Charge_pH.NO3 = 0;
                Temp_Charge_pH.Br = 0;
                Temp_Charge_pH.CO3 = 0;
                Temp_Charge_pH.HCO3 = 0;

                // Each anion gets the share of −Corr_Na_K_1 given by its part of the anion
                // equivalent sum; the shares add up to −Corr_Na_K_1, so the net charge becomes
                // zero, and an empty anion set makes the denominator 0 and the shares NaN.
                Temp_Charge_pH.F = (selfCorrM.F / (selfCorrM.F + selfCorrM.Cl + selfCorrM.SO4 + selfCorrM.NO3 + selfCorrM.Br + selfCorrM.CO3 + selfCorrM.HCO3)) * -Corr_Na_K_1;
                Temp_Charge_pH.Cl = (selfCorrM.Cl / (selfCorrM.F + selfCorrM.Cl + selfCorrM.SO4 + selfCorrM.NO3 + selfCorrM.Br + selfCorrM.CO3 + selfCorrM.HCO3)) * -Corr_Na_K_1;
                Temp_Charge_pH.SO4 = (selfCorrM.SO4 / (selfCorrM.F + selfCorrM.Cl + selfCorrM.SO4 + selfCorrM.NO3 + selfCorrM.Br + selfCorrM.CO3 + selfCorrM.HCO3)) * -Corr_Na_K_1;
                Temp_Charge_pH.NO3 = (selfCorrM.NO3 / (selfCorrM.F + selfCorrM.Cl + selfCorrM.SO4 + selfCorrM.NO3 + selfCorrM.Br + selfCorrM.CO3 + selfCorrM.HCO3)) * -Corr_Na_K_1;
                Temp_Charge_pH.Br = (selfCorrM.Br / (selfCorrM.F + selfCorrM.Cl + selfCorrM.SO4 + selfCorrM.NO3 + selfCorrM.Br + selfCorrM.CO3 + selfCorrM.HCO3)) * -Corr_Na_K_1;
                Temp_Charge_pH.CO3 = (selfCorrM.CO3 / (selfCorrM.F + selfCorrM.Cl + selfCorrM.SO4 + selfCorrM.NO3 + selfCorrM.Br + selfCorrM.CO3 + selfCorrM.HCO3)) * -Corr_Na_K_1;
                Temp_Charge_pH.HCO3 = (selfCorrM.HCO3 / (selfCorrM.F + selfCorrM.Cl + selfCorrM.SO4 + selfCorrM.NO3 + selfCorrM.Br + selfCorrM.CO3 + selfCorrM.HCO3)) * -Corr_Na_K_1;
            }
            else
            {
                // For an anion excess the cations take the positive correction in proportion
                // instead; NH4 receives no share.
                Temp_Charge_pH.NH4 = 0;
                Temp_Charge_pH.Na = (selfCorrM.Na / (selfCorrM.Na + selfCorrM.K + selfCorrM.Mg + selfCorrM.Ca + selfCorrM.Sr + selfCorrM.Ba)) * -Corr_Na_K_1;
                Temp_Charge_pH.K = (selfCorrM.K / (selfCorrM.NH4 + selfCorrM.Na + selfCorrM.K + selfCorrM.Mg + selfCorrM.Ca + selfCorrM.Sr + selfCorrM.Ba)) * -Corr_Na_K_1;
                Temp_Charge_pH.Mg = (selfCorrM.Mg / (selfCorrM.NH4 + selfCorrM.Na + selfCorrM.K + selfCorrM.Mg + selfCorrM.Ca + selfCorrM.Sr + selfCorrM.Ba)) * -Corr_Na_K_1;
                Temp_Charge_pH.Ca = (selfCorrM.Ca / (selfCorrM.NH4 + selfCorrM.Na + selfCorrM.K + selfCorrM.Mg + selfCorrM.Ca + selfCorrM.Sr + selfCorrM.Ba)) * -Corr_Na_K_1;
                Temp_Charge_pH.Sr = (selfCorrM.Sr / (selfCorrM.NH4 + selfCorrM.Na + selfCorrM.K + selfCorrM.Mg + selfCorrM.Ca + selfCorrM.Sr + selfCorrM.Ba)) * -Corr_Na_K_1;
                Temp_Charge_pH.Ba = (selfCorrM.Ba / (selfCorrM.NH4 + selfCorrM.Na + selfCorrM.K + selfCorrM.Mg + selfCorrM.Ca + selfCorrM.Sr + selfCorrM.Ba)) * -Corr_Na_K_1;

                Temp_Charge_pH.F = 0;
                Temp_Charge_pH.Cl = 0;
                Temp_Charge_pH.SO4 = 0;
                Temp_Charge_pH.NO3 = 0;
                Temp_Charge_pH.Br = 0;
                Temp_Charge_pH.CO3 = 0;
                Temp_Charge_pH.HCO3 = 0;
            }
            // Fe, B and PO4 are never adjusted in either branch.
            Temp_Charge_pH.Fe = 0; Temp_Charge_pH.B = 0; Temp_Charge_pH.PO4 = 0;


            PpmIonProfile T_pH_M_result;
            // Adds each adjustment to the equivalents computed above; the balanced values stay in
            // equivalents until the next step.
            T_pH_M_result.NH4 = selfCorrM.NH4 + Temp_Charge_pH.NH4;
            T_pH_M_result.Na = selfCorrM.Na + Temp_Charge_pH.Na;
            T_pH_M_result.K = selfCorrM.K + Temp_Charge_pH.K;
            T_pH_M_result.Mg = selfCorrM.Mg + Temp_Charge_pH.Mg;
            T_pH_M_result.Ca = selfCorrM.Ca + Temp_Charge_pH.Ca;
            T_pH_M_result.Sr = selfCorrM.Sr + Temp_Charge_pH.Sr;
            T_pH_M_result.Ba = selfCorrM.Ba + Temp_Charge_pH.Ba;
            T_pH_M_result.Fe = selfCorrM.Fe + Temp_Charge_pH.Fe;
            T_pH_M_result.F = selfCorrM.F + Temp_Charge_pH.F;
            T_pH_M_result.Cl = selfCorrM.Cl + Temp_Charge_pH.Cl;
            T_pH_M_result.SO4 = selfCorrM.SO4 + Temp_Charge_pH.SO4;
            T_pH_M_result.NO3 = selfCorrM.NO3 + Temp_Charge_pH.NO3;
            T_pH_M_result.Br = selfCorrM.Br + Temp_Charge_pH.Br;
            T_pH_M_result.CO3 = selfCorrM.CO3 + Temp_Charge_pH.CO3;
            T_pH_M_result.HCO3 = selfCorrM.HCO3 + Temp_Charge_pH.HCO3;
            T_pH_M_result.B = selfCorrM.B + Temp_Charge_pH.B;
            T_pH_M_result.PO4 = selfCorrM.PO4 + Temp_Charge_pH.PO4;


            // Dividing by the charge and multiplying by the formula weight reverses the
            // ppm-to-equivalent step, so an unadjusted ion comes back to its input ppm; ppm.NH4
            // therefore ends up as the protonated share only.
            ppm.NH4 = T_pH_M_result.NH4 / C.NH4 * FW.NH4;
            ppm.Na = T_pH_M_result.Na / C.Na * FW.Na;
            ppm.K = T_pH_M_result.K / C.K * FW.K;
            ppm.Mg = T_pH_M_result.Mg / C.Mg * FW.Mg;
            ppm.Ca = T_pH_M_result.Ca / C.Ca * FW.Ca;
            ppm.Sr = T_pH_M_result.Sr / C.Sr * FW.Sr;
            ppm.Ba = T_pH_M_result.Ba / C.Ba * FW.Ba;
            ppm.F = T_pH_M_result.F / C.F * FW.F;
            ppm.Cl = T_pH_M_result.Cl / C.Cl * FW.Cl;
            ppm.SO4 = T_pH_M_result.SO4 / C.SO4 * FW.SO4;
            ppm.NO3 = T_pH_M_result.NO3 / C.NO3 * FW.NO3;
            ppm.Br = T_pH_M_result.Br / C.Br * FW.Br;
            ppm.CO3 = T_pH_M_result.CO3 / C.CO3 * FW.CO3;
            ppm.HCO3 = T_pH_M_result.HCO3 / C.HCO3 * FW.HCO3;
            ppm.B = T_pH_M_result.B / C.B * FW.B;

            // Because the boron adjustment is zero, ppm.B comes back equal to T_pH_ppm1_2, so this
            // sum restores the full feed boron, Feed.B.
            if (!double.IsNaN(T_pH_ppm1_2) )
            {
                double T_PPM_Boron = (Feed.B - T_pH_ppm1_2 + ppm.B);
                ppm.B = T_PPM_Boron;
            }
        }

        //_Ioncomposition 양식 : NH4, Na, K, Mg, Ca, Sr, Ba, Fe, F, Cl, SO4, NO3, Br, CO3, HCO3, B, PO4, SiO2
        public static void Perm_ion_Balance2(ref _Ioncomposition ppm, _Ioncomposition permPpm, double T_pHppm2, FormulaWeights FW, ChargeFactors C)
        {
            // Balances a profile already in signed equivalents: the imbalance T_pHppm2 is removed
            // from Na and K in proportion to their amounts, for example Na 3, K 1 and an imbalance
            // of 0.4 give −0.3 and −0.1. If Na + K is 0 both shares become NaN, and every other
            // ion gets a zero adjustment.
            _Charge opCharge = new _Charge
            {
                NH4 = 0,
                Na = permPpm.Na / (permPpm.Na + permPpm.K) * -T_pHppm2,
                K = permPpm.K / (permPpm.Na + permPpm.K) * -T_pHppm2,
                Mg = 0,
                Ca = 0,
                Sr = 0,
                Ba = 0,
                Fe = 0,
                F = 0,
                Cl = 0,
                SO4 = 0,
                NO3 = 0,
                Br = 0,
                CO3 = 0,
                HCO3 = 0,
                B = 0,
                PO4 = 0
            };

            // Adds the adjustment to each equivalent value; only the Na and K terms change.
            ChargeBalance charge;
            charge.NH4 = permPpm.NH4 + opCharge.NH4;
            charge.Na = permPpm.Na + opCharge.Na;
            charge.K = permPpm.K + opCharge.K;
            charge.Mg = permPpm.Mg + opCharge.Mg;
            charge.Ca = permPpm.Ca + opCharge.Ca;
            charge.Sr = permPpm.Sr + opCharge.Sr;
            charge.Ba = permPpm.Ba + opCharge.Ba;
            charge.Fe = permPpm.Fe + opCharge.Fe;
            charge.F = permPpm.F + opCharge.F;
            charge.Cl = permPpm.Cl + opCharge.Cl;
            charge.SO4 = permPpm.SO4 + opCharge.SO4;
            charge.NO3 = permPpm.NO3 + opCharge.NO3;
            charge.Br = permPpm.Br + opCharge.Br;
            charge.CO3 = permPpm.CO3 + opCharge.CO3;
            charge.HCO3 = permPpm.HCO3 + opCharge.HCO3;
            charge.B = permPpm.B + opCharge.B;
            charge.PO4 = permPpm.PO4 + opCharge.PO4;


            // Converts equivalents back to ppm by dividing by charge and multiplying by formula
            // weight; SiO2 and any other field not listed here keep the values the caller passed
            // in.
            ppm.NH4 = charge.NH4 / C.NH4 * FW.NH4;
            ppm.Na = charge.Na / C.Na * FW.Na;
            ppm.K = charge.K / C.K * FW.K;
            ppm.Mg = charge.Mg / C.Mg * FW.Mg;
            ppm.Ca = charge.Ca / C.Ca * FW.Ca;
            ppm.Sr = charge.Sr / C.Sr * FW.Sr;
            ppm.Ba = charge.Ba / C.Ba * FW.Ba;
            ppm.Fe = charge.Fe / C.Fe * FW.Fe;
            ppm.F = charge.F / C.F * FW.F;
            ppm.Cl = charge.Cl / C.Cl * FW.Cl;
            ppm.SO4 = charge.SO4 / C.SO4 * FW.SO4;
            ppm.NO3 = charge.NO3 / C.NO3 * FW.NO3;
            ppm.Br = charge.Br / C.Br * FW.Br;
            ppm.CO3 = charge.CO3 / C.CO3 * FW.CO3;
            ppm.HCO3 = charge.HCO3 / C.HCO3 * FW.HCO3;
            ppm.B = charge.B / C.B * FW.B;
            ppm.PO4 = charge.PO4 / C.PO4 * FW.PO4;
        }
    }
}
