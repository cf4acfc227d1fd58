namespace QPlusLib {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class QCalculate {
        public MembraneSpec No;
        public _Flow Flow;
        public _Ioncomposition Feed;
        public CaCO3Composition CaCO3;
        public FormulaWeights FW;
        public _Uncharged Uncharged;
        public _AdjFeed AdjFeed;
        public _Ioncomposition Conc, Per;

        public QCalculate() {
            this.No = new MembraneSpec();
        }//constructor




        public delegate void resultCreatedHandler(List<string> results);
        public event resultCreatedHandler onResultCreated;

        public List<string> getAverageFlux(ref Project project, int passIndex = 0) {
            Console.WriteLine("getAverageFlux pass index:" + passIndex.ToString());
            if (project == null) {
                MessageBox.Show("project is null");
                return null;
            }
            double permeateSplit = 0;

            Console.WriteLine("PASS " + (passIndex + 1).ToString() + " 계산시작~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            QFlowComposition[] qfCA = new QFlowComposition[project.passList[passIndex].StageList.Count];
            for (int si = 0; si < project.passList[passIndex].StageList.Count; si++) {
                qfCA[si] = new QFlowComposition();
            }
            for (int si = 0; si < project.passList[passIndex].StageList.Count; si++) {
                try {
                    qfCA[si].element_No = project.getElementTotalCount(passIndex, si);
                } catch (Exception) {
                }
                qfCA[si].QFlowCompositionSetup(qfCA[si].element_No.Count, project.DesignCondition.noOfKIterations);
                qfCA[si].Membrane.H = project.passList[passIndex].StageList[si].NumberOfVessels;
            }

            double Total_P = 0, Rec = 0, Total_F = 0, Total_C = 0;
            if (passIndex == 0) {
                if (project.DesignCondition.usePermeate)
                    Total_P = project.passList[passIndex].PermeateFlow;
                if (project.DesignCondition.useRecovery)
                    Rec = project.passList[passIndex].Recovery;
                if (project.DesignCondition.useFeed)
                    Total_F = project.passList[passIndex].FeedFlow;
                if (project.DesignCondition.useConcentrate)
                    Total_C = project.passList[passIndex].ConcentrateFlow;
            } else {
                if (passIndex == 1) {
                    if (project.DesignCondition.usePermeate2)
                        Total_P = project.passList[passIndex].PermeateFlow;
                    if (project.DesignCondition.useRecovery2)
                        Rec = project.passList[passIndex].Recovery;
                    if (project.DesignCondition.useConcentrate2)
                        Total_C = project.passList[passIndex].ConcentrateFlow;
                } else {
                    if (project.DesignCondition.usePermeate3)
                        Total_P = project.passList[passIndex].PermeateFlow;
                    if (project.DesignCondition.useRecovery3)
                        Rec = project.passList[passIndex].Recovery;
                    if (project.DesignCondition.useConcentrate3)
                        Total_C = project.passList[passIndex].ConcentrateFlow;
                }
                Total_F = project.passList[passIndex - 1].PermeateFlow;

                if (project.passList[passIndex - 1].PermeateSplitInfo.Simple > 0) {
                    ValueType permeateSplitType = project.passList[passIndex - 1].PermeateSplitInfo.SimpleValueType;
                    if (permeateSplitType == ValueType.percent) {
                        permeateSplit = project.passList[passIndex - 1].PermeateSplitInfo.Simple;
                        // Simple split: the percentage is applied to the preceding pass's
                        // permeate. Example: permeate 1000, split 20 percent, gives a feed of 800.
                        Total_F = project.passList[passIndex - 1].PermeateFlow * (1 - permeateSplit / 100);
                        Console.WriteLine("Total_F:" + Total_F.ToString());
                    } else {
                        // An absolute split flow is first turned into a percentage of the
                        // preceding pass's permeate. Example: a split of 250 with permeate 1000
                        // gives 25 percent, so the feed is 750. A permeate of zero makes this a
                        // division by zero.
                        permeateSplit = project.passList[passIndex - 1].PermeateSplitInfo.Simple * 100 / project.passList[passIndex - 1].PermeateFlow;
                        Total_F = project.passList[passIndex - 1].PermeateFlow * (1 - permeateSplit / 100);
                        Console.WriteLine("Total_F:" + Total_F.ToString());
                    }
                }
                Console.WriteLine("simple split Ratio =" + permeateSplit);
                // A partial split is applied after the simple split and replaces its result
                // entirely. The partial amount is taken from the preceding pass's permeate, so
                // when both are set, only the partial split decides Total_F.
                if (project.passList[passIndex - 1].PermeateSplitInfo.Partial > 0) {
                    double tmpTotal = project.passList[passIndex - 1].PermeateFlow;
                    double tmpPartial = 0;
                    if (project.passList[passIndex - 1].PermeateSplitInfo.PartialValueType == ValueType.percent) {
                        tmpPartial = tmpTotal * (project.passList[passIndex - 1].PermeateSplitInfo.Partial / 100);
                    } else {
                        tmpPartial = project.passList[passIndex - 1].PermeateSplitInfo.Partial;
                    }
                    Total_F = tmpTotal - tmpPartial;
                }
                // When a recovery is given for a later pass, any concentrate flow is cleared, so
                // Flowrate solves from feed and recovery alone rather than receiving an
                // over-specified set of values.
                if (Rec != 0)
                    Total_C = 0;
            }
            Console.WriteLine("PASS {4} 계산전 TP:{0}/Rec:{1}/TF:{2}/Conc:{3}", Total_P, Rec, Total_F, Total_C, passIndex + 1);
            // Flowrate fills in whichever of permeate, recovery, feed and concentrate were left at
            // zero, and the solved values are written back into the pass. Later passes read the
            // preceding pass's PermeateFlow, so passes must be computed in order.
            Q_Functions.Flowrate(ref Total_P, ref Rec, ref Total_F, ref Total_C);
            project.passList[passIndex].PermeateFlow = Total_P;
            project.passList[passIndex].Recovery = Rec;
            project.passList[passIndex].FeedFlow = Total_F;
            project.passList[passIndex].ConcentrateFlow = Total_C;

            Console.WriteLine("Q_Functions.Flowrate");
            Console.WriteLine(string.Format("{0} pass Flowrate Total_P:{1}/Rec:{2}/Total_F:{3}/Total_C:{4}/Rec:{5}", passIndex + 1, Total_P, Rec, Total_F, Total_C.ToString(), Rec.ToString()));

            double T = project.DesignCondition.temperature;
            double flow_decline = project.passList[passIndex].FlowLossPerYear;
            double Passage_increase = project.passList[passIndex].SaltPassageIncreasePerYear;
            double membraneAge = project.passList[passIndex].MembraneAge;

            double FF = project.passList[passIndex].SafetyFactor;
            double back_Pressure = project.passList[passIndex].StageList[0].backPressurePSI;
            // FF_Original compounds the yearly flux loss over the membrane age. Example: a 7
            // percent loss over 3 years gives 0.93^3, about 0.804.
            double FF_Original = Q_Math.MathPow((1 - flow_decline / 100), membraneAge);
            // PF compounds the yearly salt passage increase over the age and then scales it by the
            // safety factor. Example: 7 percent over 3 years with a factor of 1.4 gives 1.07^3 *
            // 1.4, about 1.715.
            double PF = Q_Math.MathPow((1 + Passage_increase / 100), membraneAge) * FF;
            Console.WriteLine(string.Format("Flux_decline:{0}/Pass_increase:{1}/Y:{2}/SF:{3}", flow_decline, Passage_increase, membraneAge, FF));
            Console.WriteLine("FF:{0}/PF:{1}", FF_Original.ToString(), PF.ToString());
            // Flow.F is the feed per vessel in stage 1. This throws if Flow is null or the first
            // stage has no vessels, and it runs outside the try, so such a failure is not caught
            // here.
            Flow.F = Total_F / qfCA[0].Membrane.H;
            Console.WriteLine("Flow.F:" + Flow.F);
            Console.WriteLine("Total_F:" + Total_F.ToString());
            Console.WriteLine("No_M:" + qfCA[0].Membrane.M);

            // The ERD code defaults to 3 (turbocharger) for any ERD type not listed in the switch.
            int ERD = 3;
            switch (project.ERD.type) {
                case ERDType.None:
                    ERD = 1;
                    break;
                case ERDType.Isobaric:
                    ERD = 2;
                    break;
                case ERDType.TurboCharger:
                    ERD = 3;
                    break;

            }

            double mF;
            if (ERD == 1) {
                mF = 1;
            } else if (ERD == 2) {
                int boosting;
                boosting = 0;
                // boosting is an int, so boosting / 100 is integer division and is 0 for any value
                // below 100. mF therefore stays 1 in every branch as written.
                mF = (1 + boosting / 100 * Rec / 100 / (1 - Rec / 100));
            } else {
                mF = 1;
            }
            FormulaWeights FW = Q_Functions.Molecular_weight();    //분자량 클래스 객체(이온별)
            ChargeFactors Charge = Q_Functions.Charge();

            double BM = 1;
            // Only pass 1 takes its balancing mode from the feed water source. Every later pass is
            // fixed to mode 1.
            BM = project.FeedWaterSource.getBM();
            if (passIndex > 0) {
                BM = 1;
            }

            try {
                List<string> strList = new List<string>();
                double sum_area = 0;

                for (int loop1 = 0; loop1 < project.passList[passIndex].StageList.Count; loop1++) {
                    // The arrays are sized by iteration count times element count.
                    // Element_selection fills Flux, and row 0 of Flux is read below.
                    double[,] elementNo = new double[project.DesignCondition.noOfKIterations, qfCA[loop1].ElementCount];
                    double[,] waterPermeability = new double[project.DesignCondition.noOfKIterations, qfCA[loop1].ElementCount];

                    Q_Functions.Element_selection(ref qfCA[loop1].Flux, ref elementNo, ref waterPermeability, T, FF_Original, PF, qfCA[loop1].Membrane.M, qfCA[loop1].element_No.ToArray(), project.DesignCondition.noOfKIterations);
                    qfCA[loop1].ElementNO = elementNo;
                    double[] area = new double[qfCA[loop1].ElementCount];
                    // area is a running sum of the flux along the elements in one vessel. Example:
                    // fluxes of 3, 2 and 1 give 3, 5, 6. The last entry, multiplied by the vessel
                    // count, is added to sum_area.
                    for (int k = 0; k < qfCA[loop1].ElementCount; k++) {
                        if (k == 0) {
                            area[0] = qfCA[loop1].Flux[0, 0];
                        } else {
                            area[k] = area[(k - 1)] + qfCA[loop1].Flux[0, k];
                        }
                        strList.Add(string.Format("area({0}):{1}", k.ToString(), area[k].ToString()));
                    }
                    // With ElementCount equal to 0, the index is -1 and the exception is caught
                    // below. AverageFlux is then left unchanged.
                    sum_area += area[qfCA[loop1].ElementCount - 1] * qfCA[loop1].Membrane.H;
                }
                // Average flux is total permeate divided by the summed area. A sum_area of zero
                // gives Infinity or NaN, not an exception.
                double total_avg = Total_P / sum_area;
                project.passList[passIndex].AverageFlux = total_avg;

                Console.WriteLine(string.Format("Total_P:{0}/sum:{1}/AverageFlux:{2}", Total_P.ToString(), sum_area.ToString(), total_avg.ToString()));
            } catch (Exception e) {
                Console.WriteLine("pass " + passIndex.ToString() + " Average Flux err:" + e.Message);
            }

            // The returned list is always empty. Per-element area strings are built but discarded,
            // so results reach the caller only through the project object.
            return new List<string>();
        }


        /// <summary>
        /// Performs a full pass calculation: flows, feed chemistry, ion balance, optional pH
        /// dosing, feed TDS and osmotic pressure, and finally average flux. It returns null if
        /// project is null or if the pass has no export slot. Otherwise it writes into
        /// project.passList, passExportList and FeedWaterSource.
        /// </summary>
        public List<string> startIonbanceCalculate(ref Project project, int passIndex = 0) {
            if (project == null) {
                MessageBox.Show("project is null");
                return null;
            }
            double FeedWaterSourceConc = 0;
            // Each balanced ion is rounded to 2 decimals before summing, and the total is rounded
            // again. A result of exactly 0 means no balance has been stored yet, and this selects
            // the unseeded Ion_Balance1 call below. The rounding goes through ToString and
            // Convert, so it depends on the current culture's number format.
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.NH4.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.Na.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.K.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.Mg.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.Ca.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.Sr.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.Ba.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.F.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.Cl.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.SO4.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.NO3.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.CO3.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.HCO3.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.B.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.Br.BalancedPPM.ToString("0.00"));
            FeedWaterSourceConc += Convert.ToDouble(project.FeedWaterSource.WaterType.SiO2.BalancedPPM.ToString("0.00"));
            // Ion_Balance1 receives this rounded sum as a TDS seed only when it is not zero.
            FeedWaterSourceConc = Convert.ToDouble(FeedWaterSourceConc.ToString("0.00"));
            double permeateSplit = 0;

            Console.WriteLine("PASS " + (passIndex + 1).ToString() + " 계산시작~~~~~~~~~~~~~~~~~~~~~~~~~~~");
            QFlowComposition[] qfCA = new QFlowComposition[project.passList[passIndex].StageList.Count];
            for (int si = 0; si < project.passList[passIndex].StageList.Count; si++) {
                qfCA[si] = new QFlowComposition();
            }
            for (int si = 0; si < project.passList[passIndex].StageList.Count; si++) {
                try {
                    // If getElementTotalCount throws, element_No keeps its prior value, and the
                    // next line can then fail on it outside this try.
                    qfCA[si].element_No = project.getElementTotalCount(passIndex, si);
                } catch (Exception e) {
                    MessageBox.Show(e.Message);
                }
                qfCA[si].QFlowCompositionSetup(qfCA[si].element_No.Count, project.DesignCondition.noOfKIterations);
                qfCA[si].Membrane.H = project.passList[passIndex].StageList[si].NumberOfVessels;
            }

            double Total_P = 0, Rec = 0, Total_F = 0, Total_C = 0;
            if (passIndex == 0) {
                if (project.DesignCondition.usePermeate)
                    Total_P = project.passList[passIndex].PermeateFlow;
                if (project.DesignCondition.useRecovery)
                    Rec = project.passList[passIndex].Recovery;
                if (project.DesignCondition.useFeed)
                    Total_F = project.passList[passIndex].FeedFlow;
                if (project.DesignCondition.useConcentrate)
                    Total_C = project.passList[passIndex].ConcentrateFlow;
            } else {
                // For later passes, permeate is always solved, recovery always comes from the
                // pass, and concentrate is cleared. This differs from getAverageFlux, which
                // honours the use*2 and use*3 flags.
                Total_P = 0;
                Rec = project.passList[passIndex].Recovery;
                Total_F = project.passList[passIndex - 1].PermeateFlow;

                if (project.passList[passIndex - 1].PermeateSplitInfo.Simple > 0) {
                    ValueType permeateSplitType = project.passList[passIndex - 1].PermeateSplitInfo.SimpleValueType;
                    if (permeateSplitType == ValueType.percent) {
                        permeateSplit = project.passList[passIndex - 1].PermeateSplitInfo.Simple;
                        Total_F = project.passList[passIndex - 1].PermeateFlow * (1 - permeateSplit / 100);
                        Console.WriteLine("Total_F:" + Total_F.ToString());
                    } else {
                        permeateSplit = project.passList[passIndex - 1].PermeateSplitInfo.Simple * 100 / project.passList[passIndex - 1].PermeateFlow;
                        Total_F = project.passList[passIndex - 1].PermeateFlow * (1 - permeateSplit / 100);
                        Console.WriteLine("Total_F:" + Total_F.ToString());
                    }
                }
                Console.WriteLine("simple split Ratio =" + permeateSplit);
                if (project.passList[passIndex - 1].PermeateSplitInfo.Partial > 0) {
                    double tmpTotal = project.passList[passIndex - 1].PermeateFlow;
                    double tmpPartial = 0;
                    if (project.passList[passIndex - 1].PermeateSplitInfo.PartialValueType == ValueType.percent) {
                        tmpPartial = tmpTotal * (project.passList[passIndex - 1].PermeateSplitInfo.Partial / 100);
                    } else {
                        tmpPartial = project.passList[passIndex - 1].PermeateSplitInfo.Partial;
                    }
                    Total_F = tmpTotal - tmpPartial;
                }
                Total_C = 0;
            }
            Console.WriteLine("PASS {4} 계산전 TP:{0}/Rec:{1}/TF:{2}/Conc:{3}", Total_P, Rec, Total_F, Total_C, passIndex + 1);
            Q_Functions.Flowrate(ref Total_P, ref Rec, ref Total_F, ref Total_C);
            project.passList[passIndex].PermeateFlow = Total_P;
            project.passList[passIndex].Recovery = Rec;
            project.passList[passIndex].FeedFlow = Total_F;
            project.passList[passIndex].ConcentrateFlow = Total_C;

            Console.WriteLine("Q_Functions.Flowrate");
            Console.WriteLine(string.Format("{0} pass Flowrate Total_P:{1}/Rec:{2}/Total_F:{3}/Total_C:{4}/Rec:{5}", passIndex + 1, Total_P, Rec, Total_F, Total_C.ToString(), Rec.ToString()));

            double T = project.DesignCondition.temperature;
            double pH = 0;
            if (passIndex == 0) {
                pH = project.DesignCondition.ph;
            } else {
                // Later passes take their feed pH from the preceding pass's exported permeate, so
                // passExportList[passIndex - 1] must already be filled.
                pH = project.passExportList[passIndex - 1].TPer.pH;
            }
            double flow_decline = project.passList[passIndex].FlowLossPerYear;
            double Passage_increase = project.passList[passIndex].SaltPassageIncreasePerYear;
            double membraneAge = project.passList[passIndex].MembraneAge;

            double FF = project.passList[passIndex].SafetyFactor;
            double back_Pressure = project.passList[passIndex].StageList[0].backPressurePSI;
            double FF_Original = Q_Math.MathPow((1 - flow_decline / 100), membraneAge);
            double PF = Q_Math.MathPow((1 + Passage_increase / 100), membraneAge) * FF;
            Console.WriteLine("pH:" + pH.ToString());
            Console.WriteLine(string.Format("Flux_decline:{0}/Pass_increase:{1}/Y:{2}/SF:{3}", flow_decline, Passage_increase, membraneAge, FF));
            Console.WriteLine("FF:{0}/PF:{1}", FF_Original.ToString(), PF.ToString());
            Flow.F = Total_F / qfCA[0].Membrane.H;
            Console.WriteLine("Flow.F:" + Flow.F);
            Console.WriteLine("Total_F:" + Total_F.ToString());
            Console.WriteLine("No_M:" + qfCA[0].Membrane.M);
            int ERD = 3;
            switch (project.ERD.type) {
                case ERDType.None:
                    ERD = 1;
                    break;
                case ERDType.Isobaric:
                    ERD = 2;
                    break;
                case ERDType.TurboCharger:
                    ERD = 3;
                    break;

            }

            double mF;
            if (ERD == 1) {
                mF = 1;
            } else if (ERD == 2) {
                int boosting;
                boosting = 0;
                mF = (1 + boosting / 100 * Rec / 100 / (1 - Rec / 100));
            } else {
                mF = 1;
            }
            FormulaWeights FW = Q_Functions.Molecular_weight();    //분자량 클래스 객체(이온별)
            int ions = 2;

            if (passIndex == 0) {
                // Pass 1 classifies the source water. Later passes classify the preceding
                // permeate. 0 means TDS only, 1 means Na and Cl only, and 2 means a full analysis.
                ions = getIonType(project.FeedWaterSource.WaterType);
            } else {
                ions = getIonType2(project.passExportList[passIndex - 1].TPer);
            }

            //Feed data
            if (ions == 0) {//TDS
                // TDS-only water is treated as pure NaCl and split by molecular weight. Example:
                // with weights of about 23 for Na and 35.45 for Cl, a TDS of 1000 gives about 393
                // Na and 607 Cl. A later pass takes the TDS of the preceding permeate.
                Feed.TDS = passIndex == 0 ? project.FeedWaterSource.WaterType.TDS.ppm : project.passExportList[passIndex - 1].TPer.TDS;
                Feed.NH4 = 0;
                Feed.Na = Feed.TDS * FW.Na / (FW.Na + FW.Cl);
                Feed.K = 0;
                Feed.Mg = 0;
                Feed.Ca = 0;
                Feed.Sr = 0;
                Feed.Ba = 0;
                Feed.Fe = 0;
                Feed.F = 0;
                Feed.Cl = Feed.TDS * FW.Cl / (FW.Na + FW.Cl);
                Feed.SO4 = 0;
                Feed.NO3 = 0;
                Feed.Br = 0;
                Feed.CO3 = 0;
                Feed.HCO3 = 0;
                Feed.B = 0;
                Feed.PO4 = 0;
                Feed.SiO2 = 0;
            } else if (ions == 1) {//NaCl
                if (passIndex == 0) {
                    Feed.TDS = 0;
                    Feed.NH4 = 0;
                    Feed.Na = project.FeedWaterSource.WaterType.Na.ppm;
                    Feed.K = 0;
                    Feed.Mg = 0;
                    Feed.Ca = 0;
                    Feed.Sr = 0;
                    Feed.Ba = 0;
                    Feed.Fe = 0;
                    Feed.F = 0;
                    Feed.Cl = project.FeedWaterSource.WaterType.Cl.ppm;
                    Feed.SO4 = 0;
                    Feed.NO3 = 0;
                    Feed.Br = 0;
                    Feed.CO3 = 0;
                    Feed.HCO3 = 0;
                    Feed.B = 0;
                    Feed.PO4 = 0;
                    Feed.SiO2 = 0;
                } else {
                    // Even when classified as NaCl-only, a later pass copies the full permeate
                    // composition, including pH. Pass 1 copies only Na and Cl and leaves Feed.pH
                    // unchanged.
                    Feed.TDS = project.passExportList[passIndex - 1].TPer.TDS;
                    Feed.NH4 = project.passExportList[passIndex - 1].TPer.NH4;
                    Feed.Na = project.passExportList[passIndex - 1].TPer.Na;
                    Feed.K = project.passExportList[passIndex - 1].TPer.K;
                    Feed.Mg = project.passExportList[passIndex - 1].TPer.Mg;
                    Feed.Ca = project.passExportList[passIndex - 1].TPer.Ca;
                    Feed.Sr = project.passExportList[passIndex - 1].TPer.Sr;
                    Feed.Ba = project.passExportList[passIndex - 1].TPer.Ba;
                    Feed.Fe = project.passExportList[passIndex - 1].TPer.Fe;
                    Feed.F = project.passExportList[passIndex - 1].TPer.F;
                    Feed.Cl = project.passExportList[passIndex - 1].TPer.Cl;
                    Feed.SO4 = project.passExportList[passIndex - 1].TPer.SO4;
                    Feed.NO3 = project.passExportList[passIndex - 1].TPer.NO3;
                    Feed.Br = project.passExportList[passIndex - 1].TPer.Br;
                    Feed.CO3 = project.passExportList[passIndex - 1].TPer.CO3;
                    Feed.HCO3 = project.passExportList[passIndex - 1].TPer.HCO3;
                    Feed.B = project.passExportList[passIndex - 1].TPer.B;
                    Feed.PO4 = project.passExportList[passIndex - 1].TPer.PO4;
                    Feed.SiO2 = project.passExportList[passIndex - 1].TPer.SiO2;
                    Feed.pH = project.passExportList[passIndex - 1].TPer.pH;
                }
            } else {
                if (passIndex == 0) {
                    Feed.TDS = 0;
                    Feed.NH4 = project.FeedWaterSource.WaterType.NH4.ppm;
                    Feed.Na = project.FeedWaterSource.WaterType.Na.ppm;
                    Feed.K = project.FeedWaterSource.WaterType.K.ppm;
                    Feed.Mg = project.FeedWaterSource.WaterType.Mg.ppm;
                    Feed.Ca = project.FeedWaterSource.WaterType.Ca.ppm;
                    Feed.Sr = project.FeedWaterSource.WaterType.Sr.ppm;
                    Feed.Ba = project.FeedWaterSource.WaterType.Ba.ppm;
                    Feed.Fe = project.FeedWaterSource.WaterType.Fe.ppm;
                    Feed.F = project.FeedWaterSource.WaterType.F.ppm;
                    Feed.Cl = project.FeedWaterSource.WaterType.Cl.ppm;
                    Feed.SO4 = project.FeedWaterSource.WaterType.SO4.ppm;
                    Feed.NO3 = project.FeedWaterSource.WaterType.NO3.ppm;
                    Feed.Br = project.FeedWaterSource.WaterType.Br.ppm;
                    Feed.CO3 = project.FeedWaterSource.WaterType.CO3.ppm;
                    Feed.HCO3 = project.FeedWaterSource.WaterType.HCO3.ppm;
                    Feed.B = project.FeedWaterSource.WaterType.B.ppm;
                    Feed.PO4 = project.FeedWaterSource.WaterType.PO4.ppm;
                    Feed.SiO2 = project.FeedWaterSource.WaterType.SiO2.ppm;
                    Feed.pH = project.DesignCondition.ph;
                } else {
                    Feed.TDS = project.passExportList[passIndex - 1].TPer.TDS;
                    Feed.NH4 = project.passExportList[passIndex - 1].TPer.NH4;
                    Feed.Na = project.passExportList[passIndex - 1].TPer.Na;
                    Feed.K = project.passExportList[passIndex - 1].TPer.K;
                    Feed.Mg = project.passExportList[passIndex - 1].TPer.Mg;
                    Feed.Ca = project.passExportList[passIndex - 1].TPer.Ca;
                    Feed.Sr = project.passExportList[passIndex - 1].TPer.Sr;
                    Feed.Ba = project.passExportList[passIndex - 1].TPer.Ba;
                    Feed.Fe = project.passExportList[passIndex - 1].TPer.Fe;
                    Feed.F = project.passExportList[passIndex - 1].TPer.F;
                    Feed.Cl = project.passExportList[passIndex - 1].TPer.Cl;
                    Feed.SO4 = project.passExportList[passIndex - 1].TPer.SO4;
                    Feed.NO3 = project.passExportList[passIndex - 1].TPer.NO3;
                    Feed.Br = project.passExportList[passIndex - 1].TPer.Br;
                    Feed.CO3 = project.passExportList[passIndex - 1].TPer.CO3;
                    Feed.HCO3 = project.passExportList[passIndex - 1].TPer.HCO3;
                    Feed.B = project.passExportList[passIndex - 1].TPer.B;
                    Feed.PO4 = project.passExportList[passIndex - 1].TPer.PO4;
                    Feed.SiO2 = project.passExportList[passIndex - 1].TPer.SiO2;
                    Feed.pH = project.passExportList[passIndex - 1].TPer.pH;
                }

                // The CaCO3 equivalents are computed only for full analyses. The factor is 100
                // divided by the equivalent weight. Monovalent ions divide by twice their weight,
                // and PO4 uses two thirds of its weight.
                CaCO3.NH4 = Feed.NH4 * 100 / (FW.NH4 * 2);
                CaCO3.Na = Feed.Na * 100 / (FW.Na * 2);
                CaCO3.K = Feed.K * 100 / (FW.K * 2);
                CaCO3.Mg = Feed.Mg * 100 / FW.Mg;
                CaCO3.Ca = Feed.Ca * 100 / FW.Ca;
                CaCO3.Sr = Feed.Sr * 100 / FW.Sr;
                CaCO3.Ba = Feed.Ba * 100 / FW.Ba;
                CaCO3.Fe = Feed.Fe * 100 / FW.Fe;
                CaCO3.F = Feed.F * 100 / (FW.F * 2);
                CaCO3.Cl = Feed.Cl * 100 / (FW.Cl * 2);
                CaCO3.SO4 = Feed.SO4 * 100 / FW.SO4;
                CaCO3.NO3 = Feed.NO3 * 100 / (FW.NO3 * 2);
                CaCO3.Br = Feed.Br * 100 / (FW.Br * 2);
                CaCO3.CO3 = Feed.CO3 * 100 / FW.CO3;
                CaCO3.HCO3 = Feed.HCO3 * 100 / (FW.HCO3 * 2);
                CaCO3.B = Feed.B * 100 / (FW.B * 2);
                CaCO3.PO4 = Feed.PO4 * 100 / (FW.PO4 * 2 / 3);
                CaCO3.SiO2 = Feed.SiO2 * 100 / (FW.SiO2 * 2);
            }
            try {
                // This throws when passExportList has no entry for this pass. The method then
                // returns null before any balance is stored.
                project.passExportList[passIndex].Feed = Feed;
            } catch (Exception) {
                return null;
            }

            ChargeFactors Charge = Q_Functions.Charge();
            _Ioncomposition Applied = new _Ioncomposition();
            double TDS = 0;
            PhIonProfileSecond pHppm2_Applied = new PhIonProfileSecond();
            double T_pHppm2 = 0;
            double T_Carb = 0;
            CarbonateSpeciesFractions MF = new CarbonateSpeciesFractions();
            PpmIonProfile M = new PpmIonProfile();
            double T_feed = 0;
            double T_Fedd_cost = 0;
            _Ioncomposition AdjFeed_balance = new _Ioncomposition();
            double CO2 = 0;
            double OP = 0;
            double T_adjfeed = 0;
            System.Console.WriteLine("Q_Functions.Ion_Balance1 -------INPUT-----------------------");
            System.Console.WriteLine("Feed:");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Feed)));
            System.Console.WriteLine("Mixing_factor:" + mF.ToString());
            System.Console.WriteLine("FW:");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(FW)));
            System.Console.WriteLine("C:");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Charge)));
            System.Console.WriteLine("T:" + T.ToString());
            System.Console.WriteLine("pH:" + pH.ToString());
            System.Console.WriteLine("Q_Functions.Ion_Balance1  OUTPUT --------------------------");
            PhIonProfile pHppm = new PhIonProfile();
            if (FeedWaterSourceConc == 0) {
                // Without stored balanced ppm there is no TDS or HCO3 seed, so all the trailing
                // arguments are zero.
                Q_Functions.Ion_Balance1(ref Applied, ref TDS, ref pHppm, ref pHppm2_Applied, ref T_pHppm2, ref T_Carb, ref MF, ref M, ref T_feed, ref T_Fedd_cost, Feed, mF, FW, Charge, T, pH, 0, 0, 0, 0, 0, 0);
            } else {
                if (passIndex == 0) {
                    // Pass 1 seeds the balance with the prior balanced TDS and HCO3. Later passes
                    // seed it with the preceding permeate's TDS and HCO3.
                    Q_Functions.Ion_Balance1(ref Applied, ref TDS, ref pHppm, ref pHppm2_Applied, ref T_pHppm2, ref T_Carb, ref MF, ref M, ref T_feed, ref T_Fedd_cost, Feed, mF, FW, Charge, T, pH, FeedWaterSourceConc, 0, project.FeedWaterSource.WaterType.HCO3.BalancedPPM, 0, 0, 0);
                } else {
                    Q_Functions.Ion_Balance1(ref Applied, ref TDS, ref pHppm, ref pHppm2_Applied, ref T_pHppm2, ref T_Carb, ref MF, ref M, ref T_feed, ref T_Fedd_cost, Feed, mF, FW, Charge, T, pH, project.passExportList[passIndex - 1].TPer.TDS, 0, project.passExportList[passIndex - 1].TPer.HCO3, 0, 0, 0);
                }
            }
            System.Console.WriteLine("ppm:");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Applied)));
            System.Console.WriteLine("T_ppm:" + TDS.ToString());
            System.Console.WriteLine("pHppm2:");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(pHppm2_Applied)));
            System.Console.WriteLine("T_pHppm2:" + T_pHppm2.ToString());
            System.Console.WriteLine("T_Carbon:" + T_Carb.ToString());
            System.Console.WriteLine("MF:");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(MF)));
            double balanceBM = 1;
            balanceBM = project.FeedWaterSource.getBM();
            if (passIndex > 0) {
                balanceBM = 1;
            }
            System.Console.WriteLine("BM:" + balanceBM.ToString());

            // The balance is written into AdjFeed_balance, T_adjfeed, the Uncharged field and CO2.
            // CO2 is stored on the pass before any pH dosing changes it.
            Q_Functions.Ion_Balance2(ref AdjFeed_balance, ref T_adjfeed, ref Uncharged, ref CO2, pHppm2_Applied, T_pHppm2, balanceBM, FW, Charge, Applied, T_Carb, MF, false, 0, 0, 0, 0, 0);
            project.passList[passIndex].CO2 = CO2;

            System.Console.WriteLine("Q_Functions.Ion_Balance2 OUTPUT -------------------------------------");
            // adjFeed is the same object as AdjFeed_balance, not a copy. The B and NH4 corrections
            // below therefore also change AdjFeed_balance, which is later passed on to dosing and
            // osmotic pressure.
            _Ioncomposition adjFeed = AdjFeed_balance;
            adjFeed.B = Applied.B + AdjFeed_balance.B - pHppm.B;
            adjFeed.NH4 = Applied.NH4 + AdjFeed_balance.NH4 - pHppm.NH4;
            System.Console.WriteLine("CB2---------------");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(AdjFeed_balance)));
            System.Console.WriteLine(string.Format("T_feed:{0}", T_adjfeed));
            System.Console.WriteLine("Uncharged---------------");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Uncharged)));
            System.Console.WriteLine(string.Format("CO2:{0}", CO2));
            System.Console.WriteLine("pHppm2---------------");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(pHppm2_Applied)));
            System.Console.WriteLine("BalancedPPM---------------");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(adjFeed)));
            // Only pass 1 balances the source water: later passes balance the preceding permeate and
            // leave the source's balanced ppm, from which the next call's FeedWaterSourceConc is derived.
            if (passIndex == 0) {
            project.FeedWaterSource.WaterType.NH4.BalancedPPM = adjFeed.NH4;
            project.FeedWaterSource.WaterType.Na.BalancedPPM = adjFeed.Na;
            project.FeedWaterSource.WaterType.K.BalancedPPM = adjFeed.K;
            project.FeedWaterSource.WaterType.Mg.BalancedPPM = adjFeed.Mg;
            project.FeedWaterSource.WaterType.Ca.BalancedPPM = adjFeed.Ca;
            project.FeedWaterSource.WaterType.Sr.BalancedPPM = adjFeed.Sr;
            project.FeedWaterSource.WaterType.Ba.BalancedPPM = adjFeed.Ba;
            project.FeedWaterSource.WaterType.Fe.BalancedPPM = adjFeed.Fe;
            project.FeedWaterSource.WaterType.F.BalancedPPM = adjFeed.F;
            project.FeedWaterSource.WaterType.Cl.BalancedPPM = adjFeed.Cl;
            project.FeedWaterSource.WaterType.SO4.BalancedPPM = adjFeed.SO4;
            project.FeedWaterSource.WaterType.NO3.BalancedPPM = adjFeed.NO3;
            project.FeedWaterSource.WaterType.Br.BalancedPPM = adjFeed.Br;
            project.FeedWaterSource.WaterType.CO3.BalancedPPM = adjFeed.CO3;
            project.FeedWaterSource.WaterType.HCO3.BalancedPPM = adjFeed.HCO3;
            project.FeedWaterSource.WaterType.B.BalancedPPM = adjFeed.B;
            project.FeedWaterSource.WaterType.PO4.BalancedPPM = adjFeed.PO4;
            project.FeedWaterSource.WaterType.SiO2.BalancedPPM = adjFeed.SiO2;
            }
            project.BalancedPPM = adjFeed;

            bool permeate_pH_flag = false;
            foreach (CStage stage in project.passList[passIndex].StageList) {
                foreach (CProduct e in stage.ElementList) {
                    // Any element whose product name contains "NF 9" sets the flag that is passed
                    // to the osmotic pressure calculation. The equality test is already covered by
                    // Contains.
                    if (e.ProductName == "NF 9" || e.ProductName.Contains("NF 9")) {
                        permeate_pH_flag = true;
                    }
                }
            }

            double ph_Target = 0;
            ph_Target = project.passList[passIndex].Chemical.TargetpH;
            System.Console.WriteLine("ph_Target:" + ph_Target);
            var chemicalCode = 1;
            // An unknown chemical falls to the default label and is treated as HCl (code 1).
            switch (project.passList[passIndex].Chemical.Chemical) {
                default:
                case ChemicalType.HCl:
                    chemicalCode = 1;
                    break;
                case ChemicalType.H2SO4:
                    chemicalCode = 2;
                    break;
                case ChemicalType.NaOH:
                    chemicalCode = 3;
                    break;
            }


            double output_Cart = 100;

            double HCl = 0;
            double H2SO4 = 0;
            double NaOH = 0;
            double CO2_temp = 0;
            double Cart_fail = 0;
            double CO2_KH = 0;
            // A target pH of zero or below skips dosing altogether. AdjFeed_balance and T_adjfeed
            // then stay at their balanced values.
            if (ph_Target > 0) {
                System.Console.WriteLine(string.Format("Chemical Type:{0}", chemicalCode));
                output_Cart = 100;

                // Chemical_Dose returns dose amounts in the ref arguments and updates pH, which
                // the re-balance below then uses.
                Q_Functions.Chemical_Dose(ref HCl, ref H2SO4, ref NaOH, ref CO2_KH, ref Cart_fail, ref CO2_temp, ref pH, ph_Target, MF, pHppm2_Applied, Charge, M, T_feed, T_Fedd_cost, chemicalCode, output_Cart, FW, Uncharged, AdjFeed_balance);

                if (chemicalCode == 3) {
                    // Doses are added to the matching ions. Only the acid branches move CO2_KH
                    // from CO3 to HCO3. The NaOH branch leaves CO3 as it was.
                    AdjFeed_balance.Na = AdjFeed_balance.Na + NaOH;
                    AdjFeed_balance.SO4 = AdjFeed_balance.SO4 + H2SO4;
                    AdjFeed_balance.Cl = AdjFeed_balance.Cl + HCl;
                    AdjFeed_balance.HCO3 = AdjFeed_balance.HCO3 + CO2_KH;
                    AdjFeed_balance.CO3 = AdjFeed_balance.CO3;
                } else if (chemicalCode == 2) {
                    AdjFeed_balance.Na = AdjFeed_balance.Na + NaOH;
                    AdjFeed_balance.SO4 = AdjFeed_balance.SO4 + H2SO4;
                    AdjFeed_balance.Cl = AdjFeed_balance.Cl + HCl;
                    AdjFeed_balance.HCO3 = AdjFeed_balance.HCO3 + CO2_KH;
                    AdjFeed_balance.CO3 = AdjFeed_balance.CO3 - CO2_KH;
                } else {
                    AdjFeed_balance.Na = AdjFeed_balance.Na + NaOH;
                    AdjFeed_balance.SO4 = AdjFeed_balance.SO4 + H2SO4;
                    AdjFeed_balance.Cl = AdjFeed_balance.Cl + HCl;
                    AdjFeed_balance.HCO3 = AdjFeed_balance.HCO3 + CO2_KH;
                    AdjFeed_balance.CO3 = AdjFeed_balance.CO3 - CO2_KH;
                }
                System.Console.WriteLine("CB2 -- if chemical after ----------------------");
                System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(AdjFeed_balance)));
                System.Console.WriteLine("CB2--------------------");

                // The carbonate totals from before dosing are saved, because the next Ion_Balance1
                // call overwrites T_Carb and MF.
                double old_CarbTot_appl_ppm = T_Carb;
                double old_HCO3 = MF.HCO3;
                double old_CO3 = MF.CO3;

                if (FeedWaterSourceConc == 0) {
                    // Without a stored balance, the dosed AdjFeed_balance is re-balanced with mF.
                    // Otherwise the undosed Feed is re-balanced with a mixing factor of 1 and the
                    // old carbonate fractions, so in that case the dose reaches the result only
                    // through the changed pH.
                    Q_Functions.Ion_Balance1(ref Applied, ref TDS, ref pHppm, ref pHppm2_Applied, ref T_pHppm2, ref T_Carb, ref MF, ref M, ref T_feed, ref T_Fedd_cost, AdjFeed_balance, mF, FW, Charge, T, pH, 0, 0, 0, 0, 0, 0);
                } else {
                    if (passIndex == 0) {
                        Q_Functions.Ion_Balance1(ref Applied, ref TDS, ref pHppm, ref pHppm2_Applied, ref T_pHppm2, ref T_Carb, ref MF, ref M, ref T_feed, ref T_Fedd_cost, Feed, 1, FW, Charge, T, pH, FeedWaterSourceConc, 0, project.FeedWaterSource.WaterType.HCO3.BalancedPPM, old_HCO3, old_CO3, 0);
                    } else {
                        Q_Functions.Ion_Balance1(ref Applied, ref TDS, ref pHppm, ref pHppm2_Applied, ref T_pHppm2, ref T_Carb, ref MF, ref M, ref T_feed, ref T_Fedd_cost, Feed, 1, FW, Charge, T, pH, project.passExportList[passIndex - 1].TPer.TDS, 0, project.passExportList[passIndex - 1].TPer.HCO3, old_HCO3, old_CO3, 0);
                    }
                }

                _Uncharged Uncharged_balanced = new _Uncharged();
                if (FeedWaterSourceConc == 0) {
                    if (passIndex == 0) {
                        // Every branch passes the chemical code, which picks the carbonate ions
                        // that take the dose charge.
                        Q_Functions.Ion_Balance4(ref AdjFeed_balance, ref T_adjfeed, ref Uncharged, ref CO2, pHppm2_Applied, T_pHppm2, chemicalCode, FW, Charge, Applied, T_Carb, MF);
                        project.passList[passIndex].CO2_AdjFeed = CO2;
                    } else {
                        // Later passes collect the uncharged species in a local object, so the
                        // Uncharged field keeps the values from this pass's first balance.
                        Q_Functions.Ion_Balance4(ref AdjFeed_balance, ref T_adjfeed, ref Uncharged_balanced, ref CO2, pHppm2_Applied, T_pHppm2, chemicalCode, FW, Charge, Applied, T_Carb, MF);
                        project.passList[passIndex].CO2_AdjFeed = CO2;
                    }
                } else {
                    if (passIndex == 0) {
                        Q_Functions.Ion_Balance4(ref AdjFeed_balance, ref T_adjfeed, ref Uncharged, ref CO2, pHppm2_Applied, T_pHppm2, chemicalCode, FW, Charge, Applied, old_CarbTot_appl_ppm, MF);
                        project.passList[passIndex].CO2_AdjFeed = CO2;
                    } else {
                        Q_Functions.Ion_Balance4(ref AdjFeed_balance, ref T_adjfeed, ref Uncharged_balanced, ref CO2, pHppm2_Applied, T_pHppm2, chemicalCode, FW, Charge, Applied, old_CarbTot_appl_ppm, MF);
                        project.passList[passIndex].CO2_AdjFeed = CO2;
                    }
                }
            }

            System.Console.WriteLine();
            System.Console.WriteLine();
            System.Console.WriteLine();
            System.Console.WriteLine("%% 6.Osmotic pressure -----------------------");
            System.Console.WriteLine();
            System.Console.WriteLine();
            System.Console.WriteLine("CB2----------------------");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(AdjFeed_balance)));
            System.Console.WriteLine("FW-----------------------");
            System.Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(FW)));
            System.Console.WriteLine("ion:" + ions.ToString());
            System.Console.WriteLine("T_feed:" + T_adjfeed.ToString());
            System.Console.WriteLine("T:" + T.ToString());
            // Osmotic pressure uses the balanced or dosed composition, its total T_adjfeed, and
            // the ion type, which selects the calculation.
            Q_Functions.Osmotic_pressure(ref OP, AdjFeed_balance, FW, ions, T_adjfeed, T, permeate_pH_flag);
            System.Console.WriteLine("T_OP:" + OP.ToString());

            try {
                // The feed TDS and osmotic pressure are always stored on FeedWaterSource,
                // whichever pass this is.
                project.FeedWaterSource.TotalDissolvedSolid = T_adjfeed;
                project.FeedWaterSource.TotalOsmoticPressure = OP;
            } catch (Exception e) {
                MessageBox.Show(e.Message);
            }

            // The average flux is computed last. The flows and aging factors come from before the
            // chemistry step, which does not change them.
            try {
                List<string> strList = new List<string>();
                double sum_area = 0;

                for (int loop1 = 0; loop1 < project.passList[passIndex].StageList.Count; loop1++) {
                    double[,] elementNo = new double[project.DesignCondition.noOfKIterations, qfCA[loop1].ElementCount];
                    double[,] waterPermeability = new double[project.DesignCondition.noOfKIterations, qfCA[loop1].ElementCount];

                    Q_Functions.Element_selection(ref qfCA[loop1].Flux, ref elementNo, ref waterPermeability, T, FF_Original, PF, qfCA[loop1].Membrane.M, qfCA[loop1].element_No.ToArray(), project.DesignCondition.noOfKIterations);
                    qfCA[loop1].ElementNO = elementNo;
                    double[] area = new double[qfCA[loop1].ElementCount];
                    for (int k = 0; k < qfCA[loop1].ElementCount; k++) {
                        if (k == 0) {
                            area[0] = qfCA[loop1].Flux[0, 0];
                        } else {
                            area[k] = area[k - 1] + qfCA[loop1].Flux[0, k];
                        }
                        strList.Add(string.Format("area({0}):{1}", k.ToString(), area[k].ToString()));
                    }
                    sum_area += area[qfCA[loop1].ElementCount - 1] * qfCA[loop1].Membrane.H;
                }
                double total_avg = Total_P / sum_area;
                project.passList[passIndex].AverageFlux = total_avg;

                Console.WriteLine(string.Format("Total_P:{0}/sum:{1}/AverageFlux:{2}", Total_P.ToString(), sum_area.ToString(), total_avg.ToString()));
            } catch (Exception e) {
                Console.WriteLine("pass " + passIndex.ToString() + " Average Flux err:" + e.Message);
            }

            return new List<string>();
        }
        /// <summary>
        /// Returns the permeate-flow-weighted mean of each stage's flux. If the total permeate flow
        /// is zero, the result is NaN or Infinity.
        /// </summary>
        private double getAverageFlux(QFlowComposition[] qFCA) {
            double flux_S = 0;
            double area_S = 0;
            int loopCount = 0;
            Console.WriteLine("getAverageFlux ===============================");
            foreach (QFlowComposition qf in qFCA) {
                ++loopCount;

                Console.WriteLine("qf.flux:" + qf.Flux.ToString() + " / qf.Flux.GetLength(0) - 1:" + (qf.Flux.GetLength(0) - 1).ToString() + " / qf._No.M:" + qf.Membrane.M.ToString() + " / qf.Qp:" + qf.PermeateFlowRate.ToString());
                flux_S += Q_Math.Mean(qf.Flux, qf.Flux.GetLength(0) - 1, qf.Membrane.M) * qf.PermeateFlowRate;

                area_S += qf.PermeateFlowRate;
                Console.WriteLine("sum:" + flux_S.ToString());
                Console.WriteLine("sum2:" + area_S.ToString());
            }
            Console.WriteLine("getAverageFlux:" + (flux_S / area_S).ToString());
            Console.WriteLine("sum:" + flux_S.ToString());
            Console.WriteLine("sum2:" + area_S.ToString());
            Console.WriteLine("loopCount:" + loopCount.ToString());
            Console.WriteLine("getAverageFlux ===============================END ");
            return flux_S / area_S;
        }
        /// <summary>
        /// Pass-1-only routine. Each literal assigned in it is overwritten by a project value on
        /// the next line, except the ions type, which is fixed at 2, and the ions 0 and 1 branches.
        /// </summary>
        public List<string> startIonbanceCalculate_OLD(ref Project project) {
            List<string> tmpErrList = new List<string>();
            int step = 0;
            double Total_P = 485739.02;
            Total_P = project.passList[0].PermeateFlow;
            double Rec = 51.4182;
            Rec = project.passList[0].Recovery;
            double Total_F = 0;
            Total_F = project.passList[0].FeedFlow;
            double Total_C = 0;
            Total_C = project.passList[0].ConcentrateFlow;
            try {
                Q_Functions.Flowrate(ref Total_P, ref Rec, ref Total_F, ref Total_C);
            } catch (Exception e) {
                tmpErrList.Add(e.Message + "step:" + step.ToString());
            }
            double T = 35.0;
            T = project.DesignCondition.temperature;
            double pH = 7.52;
            pH = project.DesignCondition.ph;
            double flow_decline = 7;
            flow_decline = project.passList[0].FlowLossPerYear;
            double Passage_increase = 7;
            Passage_increase = project.passList[0].SaltPassageIncreasePerYear;
            double membraneAge = 3;
            membraneAge = project.passList[0].MembraneAge;

            double FF = 1.4;
            FF = project.passList[0].SafetyFactor;
            double back_Pressure = 29.01;
            back_Pressure = project.passList[0].StageList[0].backPressurePSI;
            double FF_Original = Q_Math.MathPow((1 - flow_decline / 100), membraneAge);
            project.passList[0].FoulingFactor = FF_Original;
            project.passList[0].FF_Original = FF_Original;
            // Before use, the aged flux factor is remapped by a quadratic. Example: an input of
            // 0.804 gives about -0.187 + 1.047 - 0.013, which is about 0.847.
            FF_Original = -0.2898 * Math.Pow(FF_Original, 2) + 1.3026 * FF_Original - 0.0128;
            project.passList[0].FoulingFactor = FF_Original;
            double PF = Q_Math.MathPow((1 + Passage_increase / 100), membraneAge) * FF;
            project.passList[0].PassageFactor = PF;

            No.H = 12;
            No.H = project.passList[0].StageList[0].NumberOfVessels;
            No.M = 6;
            No.M = project.passList[0].StageList[0].ElementList[0].Length;
            if (No.M == 0) {
                System.Windows.Forms.MessageBox.Show("No.M is null");
                return null;
            }

            Flow.P = Total_P / No.H;
            Flow.F = Total_F / No.H;
            Flow.C = Flow.F - Flow.P;

            int ERD = 1;
            switch (project.ERD.type) {
                case ERDType.None:
                    ERD = 1;
                    break;
                case ERDType.Isobaric:
                    ERD = 2;
                    break;
                case ERDType.TurboCharger:
                    ERD = 3;
                    break;

            }

            double mF;
            if (ERD == 1) {
                mF = 1;
            } else if (ERD == 2) {
                int boosting;
                boosting = 0;
                mF = (1 + boosting / 100 * Rec / 100 / (1 - Rec / 100));
            } else {
                mF = 1;
            }


            FormulaWeights FW = Q_Functions.Molecular_weight();    //분자량 클래스 객체(이온별)
            int ions = 2;

            string errorStep = "1";
            try {
                //industry Feed Water (Na+ and Cl-)
                if (ions == 0) {
                    Feed.TDS = 2700;
                    Feed.NH4 = 0;
                    Feed.Na = Feed.TDS * FW.Na / (FW.Na + FW.Cl);
                    Feed.K = 0;
                    Feed.Mg = 0;
                    Feed.Ca = 0;
                    Feed.Sr = 0;
                    Feed.Ba = 0;
                    Feed.Fe = 0;
                    Feed.F = 0;
                    Feed.Cl = Feed.TDS * FW.Cl / (FW.Na + FW.Cl);
                    Feed.SO4 = 0;
                    Feed.NO3 = 0;
                    Feed.Br = 0;
                    Feed.CO3 = 0;
                    Feed.HCO3 = 0;
                    Feed.B = 0;
                    Feed.PO4 = 0;
                    Feed.SiO2 = 0;
                } else if (ions == 1) { // NaCl 용해 원수 사용시
                    Feed.TDS = 0;
                    Feed.NH4 = 0;
                    Feed.Na = 1000;
                    Feed.K = 0;
                    Feed.Mg = 0;
                    Feed.Ca = 0;
                    Feed.Sr = 0;
                    Feed.Ba = 0;
                    Feed.Fe = 0;
                    Feed.F = 0;
                    Feed.Cl = 1600;
                    Feed.SO4 = 0;
                    Feed.NO3 = 0;
                    Feed.Br = 0;
                    Feed.CO3 = 0;
                    Feed.HCO3 = 0;
                    Feed.B = 0;
                    Feed.PO4 = 0;
                    Feed.SiO2 = 0;
                } else { //Normal NaCl + CaCl2 + ..
                    Feed.TDS = 0;
                    Feed.NH4 = 0;
                    Feed.NH4 = project.FeedWaterSource.WaterType.NH4.ppm;
                    errorStep = "1";
                    Feed.Na = 621;
                    Feed.Na = project.FeedWaterSource.WaterType.Na.ppm;
                    errorStep = "2";
                    Feed.K = 9;
                    Feed.K = project.FeedWaterSource.WaterType.K.ppm;
                    errorStep = "3";
                    Feed.Mg = 104;
                    Feed.Mg = project.FeedWaterSource.WaterType.Mg.ppm;
                    errorStep = "4";
                    Feed.Ca = 422;
                    Feed.Ca = project.FeedWaterSource.WaterType.Ca.ppm;
                    errorStep = "5";
                    Feed.Sr = 0;
                    Feed.Sr = project.FeedWaterSource.WaterType.Sr.ppm;
                    errorStep = "6";
                    Feed.Ba = 0;
                    Feed.Ba = project.FeedWaterSource.WaterType.Ba.ppm;
                    errorStep = "7";
                    Feed.Fe = 0;
                    Feed.Fe = project.FeedWaterSource.WaterType.Fe.ppm;
                    errorStep = "8";
                    Feed.F = 0;
                    Feed.F = project.FeedWaterSource.WaterType.F.ppm;
                    errorStep = "9";
                    Feed.Cl = 856;
                    Feed.Cl = project.FeedWaterSource.WaterType.Cl.ppm;
                    errorStep = "10";
                    Feed.SO4 = 800;
                    Feed.SO4 = project.FeedWaterSource.WaterType.SO4.ppm;
                    errorStep = "11";
                    Feed.NO3 = 0;
                    Feed.NO3 = project.FeedWaterSource.WaterType.NO3.ppm;
                    errorStep = "12";
                    Feed.Br = 0;
                    Feed.Br = project.FeedWaterSource.WaterType.Br.ppm;
                    errorStep = "13";
                    Feed.CO3 = 0;
                    Feed.CO3 = project.FeedWaterSource.WaterType.CO3.ppm;
                    errorStep = "14";
                    Feed.HCO3 = 0;
                    Feed.HCO3 = project.FeedWaterSource.WaterType.HCO3.ppm;
                    errorStep = "15";
                    Feed.B = 3;
                    Feed.B = project.FeedWaterSource.WaterType.B.ppm;
                    errorStep = "16";
                    Feed.PO4 = 0;
                    Feed.PO4 = project.FeedWaterSource.WaterType.PO4.ppm;
                    errorStep = "17";
                    Feed.SiO2 = 0;
                    Feed.SiO2 = project.FeedWaterSource.WaterType.SiO2.ppm;
                    errorStep = "18";

                    CaCO3.NH4 = Feed.NH4 * 100 / (FW.NH4 * 2);
                    project.FeedWaterSource.WaterType.NH4.ppmAsCACo3 = CaCO3.NH4;
                    CaCO3.Na = Feed.Na * 100 / (FW.Na * 2);
                    project.FeedWaterSource.WaterType.Na.ppmAsCACo3 = CaCO3.Na;
                    CaCO3.K = Feed.K * 100 / (FW.K * 2);
                    project.FeedWaterSource.WaterType.K.ppmAsCACo3 = CaCO3.K;
                    CaCO3.Mg = Feed.Mg * 100 / FW.Mg;
                    project.FeedWaterSource.WaterType.Mg.ppmAsCACo3 = CaCO3.Mg;
                    CaCO3.Ca = Feed.Ca * 100 / FW.Ca;
                    project.FeedWaterSource.WaterType.Ca.ppmAsCACo3 = CaCO3.Ca;
                    CaCO3.Sr = Feed.Sr * 100 / FW.Sr;
                    project.FeedWaterSource.WaterType.Sr.ppmAsCACo3 = CaCO3.Sr;
                    CaCO3.Ba = Feed.Ba * 100 / FW.Ba;
                    project.FeedWaterSource.WaterType.Ba.ppmAsCACo3 = CaCO3.Ba;
                    CaCO3.Fe = Feed.Fe * 100 / FW.Fe;
                    project.FeedWaterSource.WaterType.Fe.ppmAsCACo3 = CaCO3.Fe;
                    CaCO3.F = Feed.F * 100 / (FW.F * 2);
                    project.FeedWaterSource.WaterType.F.ppmAsCACo3 = CaCO3.F;
                    CaCO3.Cl = Feed.Cl * 100 / (FW.Cl * 2);
                    project.FeedWaterSource.WaterType.Cl.ppmAsCACo3 = CaCO3.Cl;
                    CaCO3.SO4 = Feed.SO4 * 100 / FW.SO4;
                    project.FeedWaterSource.WaterType.SO4.ppmAsCACo3 = CaCO3.SO4;
                    CaCO3.NO3 = Feed.NO3 * 100 / (FW.NO3 * 2);
                    project.FeedWaterSource.WaterType.NO3.ppmAsCACo3 = CaCO3.NO3;
                    CaCO3.Br = Feed.Br * 100 / (FW.Br * 2);
                    project.FeedWaterSource.WaterType.Br.ppmAsCACo3 = CaCO3.Br;
                    CaCO3.CO3 = Feed.CO3 * 100 / FW.CO3;
                    project.FeedWaterSource.WaterType.CO3.ppmAsCACo3 = CaCO3.CO3;
                    CaCO3.HCO3 = Feed.HCO3 * 100 / (FW.HCO3 * 2);
                    project.FeedWaterSource.WaterType.HCO3.ppmAsCACo3 = CaCO3.HCO3;
                    CaCO3.B = Feed.B * 100 / (FW.B * 2);
                    project.FeedWaterSource.WaterType.B.ppmAsCACo3 = CaCO3.B;
                    CaCO3.PO4 = Feed.PO4 * 100 / (FW.PO4 * 2 / 3);
                    project.FeedWaterSource.WaterType.PO4.ppmAsCACo3 = CaCO3.PO4;
                    CaCO3.SiO2 = Feed.SiO2 * 100 / (FW.SiO2 * 2);
                    project.FeedWaterSource.WaterType.SiO2.ppmAsCACo3 = CaCO3.SiO2;
                }
            } catch (Exception e) {
                MessageBox.Show("feed ion set:" + e.Message + "/errstep:" + errorStep);
            }
            ChargeFactors Charge = Q_Functions.Charge();
            _Ioncomposition Applied = new _Ioncomposition();
            double TDS = 0;                    //TDS
            PhIonProfileSecond pHppm2_Applied = new PhIonProfileSecond();

            double pHppm2_applied_T_pHppm2 = 0;
            double Carb_applied_T_Carb = 0;
            CarbonateSpeciesFractions MF = new CarbonateSpeciesFractions();
            PpmIonProfile M = new PpmIonProfile();
            double feed_applied_T_feed = 0;
            double T_Fedd_cost = 0;
            _Ioncomposition AdjFeed_balance = new _Ioncomposition();
            double CO2 = 0;
            double Op = 0;
            double AdjFeed_applied_T_adjfeed = 0;
            PhIonProfile pHppm = new PhIonProfile();
            try {
                Q_Functions.Ion_Balance1(ref Applied, ref TDS, ref pHppm, ref pHppm2_Applied, ref pHppm2_applied_T_pHppm2, ref Carb_applied_T_Carb, ref MF, ref M, ref feed_applied_T_feed, ref T_Fedd_cost, Feed, mF, FW, Charge, T, pH, 0, 0, 0, 0, 0, 0);
            } catch (Exception e) {
                tmpErrList.Add("Ion_Balance1:" + e.Message + "step:" + step.ToString());
            }

            // The chargeIndex for Ion_Balance2 comes from the charge balance mode. For
            // SpecifiedIons the last checked flag wins, with Sulfate taking priority over
            // Chloride, Calcium, Magnesium and Sodium. AllCations maps to the same value as
            // AllIons.
            int chargeIndex = 1;
            switch (project.FeedWaterSource.ChargeBalance) {
                default:
                case ChargeBalanceType.AllIons:
                    chargeIndex = 1;
                    break;
                case ChargeBalanceType.AllCations:
                    chargeIndex = 1;
                    break;
                case ChargeBalanceType.AllAnions:
                    chargeIndex = 3;
                    break;
                case ChargeBalanceType.SpecifiedIons:
                    if (project.FeedWaterSource.SpecifiedIons_Sodium)
                        chargeIndex = 4;
                    if (project.FeedWaterSource.SpecifiedIons_Magnesium)
                        chargeIndex = 5;
                    if (project.FeedWaterSource.SpecifiedIons_Calcium)
                        chargeIndex = 6;
                    if (project.FeedWaterSource.SpecifiedIons_Chloride)
                        chargeIndex = 7;
                    if (project.FeedWaterSource.SpecifiedIons_Sulfate)
                        chargeIndex = 8;
                    break;
            }
            try {
                Q_Functions.Ion_Balance2(ref AdjFeed_balance, ref AdjFeed_applied_T_adjfeed, ref Uncharged, ref CO2, pHppm2_Applied, pHppm2_applied_T_pHppm2, chargeIndex, FW, Charge, Applied, Carb_applied_T_Carb, MF, false, 0, 0, 0, 0, 0);
            } catch (Exception e) {
                tmpErrList.Add("Ion_Balance2:" + e.Message);
            }
            MessageBox.Show("balanced set");
            project.FeedWaterSource.WaterType.NH4.BalancedPPM = AdjFeed_balance.NH4;
            project.FeedWaterSource.WaterType.Na.BalancedPPM = AdjFeed_balance.Na;
            project.FeedWaterSource.WaterType.K.BalancedPPM = AdjFeed_balance.K;
            project.FeedWaterSource.WaterType.Mg.BalancedPPM = AdjFeed_balance.Mg;
            project.FeedWaterSource.WaterType.Ca.BalancedPPM = AdjFeed_balance.Ca;
            project.FeedWaterSource.WaterType.Sr.BalancedPPM = AdjFeed_balance.Sr;
            project.FeedWaterSource.WaterType.Ba.BalancedPPM = AdjFeed_balance.Ba;
            project.FeedWaterSource.WaterType.Fe.BalancedPPM = AdjFeed_balance.Fe;
            project.FeedWaterSource.WaterType.F.BalancedPPM = AdjFeed_balance.F;
            project.FeedWaterSource.WaterType.Cl.BalancedPPM = AdjFeed_balance.Cl;
            project.FeedWaterSource.WaterType.SO4.BalancedPPM = AdjFeed_balance.SO4;
            project.FeedWaterSource.WaterType.NO3.BalancedPPM = AdjFeed_balance.NO3;
            project.FeedWaterSource.WaterType.Br.BalancedPPM = AdjFeed_balance.Br;
            project.FeedWaterSource.WaterType.CO3.BalancedPPM = AdjFeed_balance.CO3;
            project.FeedWaterSource.WaterType.HCO3.BalancedPPM = AdjFeed_balance.HCO3;
            project.FeedWaterSource.WaterType.B.BalancedPPM = AdjFeed_balance.B;
            project.FeedWaterSource.WaterType.PO4.BalancedPPM = AdjFeed_balance.PO4;
            project.FeedWaterSource.WaterType.SiO2.BalancedPPM = AdjFeed_balance.SiO2;
            MessageBox.Show("balanced set ok");
            double ph_Target = 0;

            ph_Target = 9;
            ph_Target = project.passList[0].Chemical.TargetpH;

            var chemicalCode = 1;
            switch (project.passList[0].Chemical.Chemical) {
                default:
                case ChemicalType.HCl:
                    chemicalCode = 1;
                    break;
                case ChemicalType.H2SO4:
                    chemicalCode = 2;
                    break;
                case ChemicalType.NaOH:
                    chemicalCode = 3;
                    break;

            }

            double output_Cart = 100;

            double HCl = 0;
            double H2SO4 = 0;
            double NaOH = 0;
            double CO2_temp = 0;
            double Cart_fail = 0;
            double CO2_KH = 0;
            if (ph_Target > 0) {
                // The chemical code is forced to 2 here, whatever was selected above.
                chemicalCode = 2;
                output_Cart = 100;
                Q_Functions.Chemical_Dose(ref HCl, ref H2SO4, ref NaOH, ref CO2_KH, ref Cart_fail, ref CO2_temp, ref pH, ph_Target, MF, pHppm2_Applied, Charge, M, feed_applied_T_feed, T_Fedd_cost, chemicalCode, output_Cart, FW, Uncharged, AdjFeed_balance);


                if (chemicalCode == 3) {
                    AdjFeed_balance.Na = AdjFeed_balance.Na + NaOH;
                    AdjFeed_balance.SO4 = AdjFeed_balance.SO4 + H2SO4;
                    AdjFeed_balance.Cl = AdjFeed_balance.Cl + HCl;
                    AdjFeed_balance.HCO3 = AdjFeed_balance.HCO3 + CO2_KH;
                    AdjFeed_balance.CO3 = AdjFeed_balance.CO3;
                } else if (chemicalCode == 2) {
                    AdjFeed_balance.Na = AdjFeed_balance.Na + NaOH;
                    AdjFeed_balance.SO4 = AdjFeed_balance.SO4 + H2SO4;
                    AdjFeed_balance.Cl = AdjFeed_balance.Cl + HCl;
                    AdjFeed_balance.HCO3 = AdjFeed_balance.HCO3 + CO2_KH;
                    AdjFeed_balance.CO3 = AdjFeed_balance.CO3 - CO2_KH;
                } else {
                    AdjFeed_balance.Na = AdjFeed_balance.Na + NaOH;
                    AdjFeed_balance.SO4 = AdjFeed_balance.SO4 + H2SO4;
                    AdjFeed_balance.Cl = AdjFeed_balance.Cl + HCl;
                    AdjFeed_balance.HCO3 = AdjFeed_balance.HCO3 + CO2_KH;
                    AdjFeed_balance.CO3 = AdjFeed_balance.CO3 - CO2_KH;
                }

                Q_Functions.Ion_Balance1(ref Applied, ref TDS, ref pHppm, ref pHppm2_Applied, ref pHppm2_applied_T_pHppm2, ref Carb_applied_T_Carb, ref MF, ref M, ref feed_applied_T_feed, ref T_Fedd_cost, Feed, mF, FW, Charge, T, pH, 0, 0, 0, 0, 0, 0);
                Q_Functions.Ion_Balance4(ref AdjFeed_balance, ref AdjFeed_applied_T_adjfeed, ref Uncharged, ref CO2, pHppm2_Applied, pHppm2_applied_T_pHppm2, chemicalCode, FW, Charge, Applied, Carb_applied_T_Carb, MF);
            }

            try {
                Q_Functions.Osmotic_pressure(ref Op, AdjFeed_balance, FW, ions, AdjFeed_applied_T_adjfeed, T, false);
            } catch (Exception e) {
                MessageBox.Show("Osmotic_pressure:" + e.Message);
            }

            try {
                project.FeedWaterSource.TotalDissolvedSolid = AdjFeed_applied_T_adjfeed;
                project.FeedWaterSource.TotalOsmoticPressure = Op;
            } catch (Exception e) {
                MessageBox.Show(e.Message);
            }
            return new List<string>();
        }

        /// <summary>
        /// This is the same classification as getIonType2: 0 means TDS only with all ions zero, 1
        /// means exactly Na and Cl nonzero, and 2 means anything else. All tests are exact
        /// comparisons with zero.
        /// </summary>
        private int getIonType3(_Ioncomposition per) {
            if (per.TDS != 0 &&
                per.NH4 == 0 &&
                per.Na == 0 &&
                per.K == 0 &&
                per.Mg == 0 &&
                per.Ca == 0 &&
                per.Sr == 0 &&
                per.Ba == 0 &&
                per.Fe == 0 &&
                per.F == 0 &&
                per.Cl == 0 &&
                per.SO4 == 0 &&
                per.NO3 == 0 &&
                per.Br == 0 &&
                per.CO3 == 0 &&
                per.HCO3 == 0 &&
                per.B == 0 &&
                per.PO4 == 0 &&
                per.SiO2 == 0) {
                return 0;
            } else if (per.NH4 == 0 &&
                    per.Na != 0 &&
                    per.K == 0 &&
                    per.Mg == 0 &&
                    per.Ca == 0 &&
                    per.Sr == 0 &&
                    per.Ba == 0 &&
                    per.Fe == 0 &&
                    per.F == 0 &&
                    per.Cl != 0 &&
                    per.SO4 == 0 &&
                    per.NO3 == 0 &&
                    per.Br == 0 &&
                    per.CO3 == 0 &&
                    per.HCO3 == 0 &&
                    per.B == 0 &&
                    per.PO4 == 0 &&
                    per.SiO2 == 0) {
                return 1;
            } else {
                return 2;
            }

        }

        private int getIonType2(_Ioncomposition per) {
            if (per.TDS != 0 &&
                per.NH4 == 0 &&
                per.Na == 0 &&
                per.K == 0 &&
                per.Mg == 0 &&
                per.Ca == 0 &&
                per.Sr == 0 &&
                per.Ba == 0 &&
                per.Fe == 0 &&
                per.F == 0 &&
                per.Cl == 0 &&
                per.SO4 == 0 &&
                per.NO3 == 0 &&
                per.Br == 0 &&
                per.CO3 == 0 &&
                per.HCO3 == 0 &&
                per.B == 0 &&
                per.PO4 == 0 &&
                per.SiO2 == 0) {
                return 0;
            } else if (per.NH4 == 0 &&
                    per.Na != 0 &&
                    per.K == 0 &&
                    per.Mg == 0 &&
                    per.Ca == 0 &&
                    per.Sr == 0 &&
                    per.Ba == 0 &&
                    per.Fe == 0 &&
                    per.F == 0 &&
                    per.Cl != 0 &&
                    per.SO4 == 0 &&
                    per.NO3 == 0 &&
                    per.Br == 0 &&
                    per.CO3 == 0 &&
                    per.HCO3 == 0 &&
                    per.B == 0 &&
                    per.PO4 == 0 &&
                    per.SiO2 == 0) {
                return 1;
            } else {
                return 2;
            }

        }
        private int getIonType(waterType wt) {
            // For source water, any nonzero TDS means TDS-only, whatever individual ions are also
            // entered.
            if (wt.TDS.ppm != 0) {
                return 0;
            } else if (wt.TDS.ppm == 0 &&
                    wt.NH4.ppm == 0 &&
                    wt.Na.ppm != 0 &&
                    wt.K.ppm == 0 &&
                    wt.Mg.ppm == 0 &&
                    wt.Ca.ppm == 0 &&
                    wt.Sr.ppm == 0 &&
                    wt.Ba.ppm == 0 &&
                    wt.Fe.ppm == 0 &&
                    wt.F.ppm == 0 &&
                    wt.Cl.ppm != 0 &&
                    wt.SO4.ppm == 0 &&
                    wt.NO3.ppm == 0 &&
                    wt.Br.ppm == 0 &&
                    wt.CO3.ppm == 0 &&
                    wt.HCO3.ppm == 0 &&
                    wt.B.ppm == 0 &&
                    wt.PO4.ppm == 0 &&
                    wt.SiO2.ppm == 0) {
                return 1;
            } else {
                return 2;
            }

        }

        private int getProjectNo(string productName) {
            // Spaces are removed before matching, so "SELSALIO SW 400 ES" and "LGSW400ES" map
            // alike. Unknown names return -1. Matching is case-sensitive.
            switch (productName.Replace(" ", "")) {
                case "LGSW400ES":
                    return 1;
                case "LGSW400R":
                    return 2;
                case "LGSW400SR":
                    return 3;
                case "LGSW400GR":
                    return 4;
                case "LGSW440ES":
                    return 5;
                case "LGSW440R":
                    return 6;
                case "LGSW440SR":
                    return 7;
                case "LGSW440GR":
                    return 8;
                case "LGBW400R":
                    return 9;
                case "LGBW400AFR":
                    return 10;
                case "LGBW400ES":
                    return 11;
                case "LGBW440R":
                    return 12;
                case "LGBW440AFR":
                    return 13;
                case "LGBW440ES":
                    return 14;
                default:
                    return -1;
            }

        }
        /// <summary>
        /// Returns the permeate-flow-weighted mean of one ion in the stage permeates. An IonType
        /// without a case, or a total flow of zero, gives NaN.
        /// </summary>
        private double getIonCompositionPermeate(QFlowComposition[] qFCA, IonType ionType) {
            double ion_S = 0;
            double area_S = 0;
            switch (ionType) {
                case IonType.NH4:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.NH4 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Na:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.Na * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.K:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.K * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Mg:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.Mg * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Ca:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.Ca * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Sr:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.Sr * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Ba:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.Ba * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Fe:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.Fe * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.F:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.F * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Cl:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.Cl * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.SO4:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.SO4 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.NO3:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.NO3 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Br:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.Br * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.CO3:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.CO3 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.HCO3:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.HCO3 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.B:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.B * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.PO4:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.PO4 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.SiO2:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.SiO2 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.TDS:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Per.TDS * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
            }
            return ion_S / area_S;
        }
        /// <summary>
        /// Concentrate values are also weighted by permeate flow rather than by concentrate flow.
        /// </summary>
        private double getIonCompositionConc(QFlowComposition[] qFCA, IonType ionType) {
            double ion_S = 0;
            double area_S = 0;
            switch (ionType) {
                case IonType.NH4:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.NH4 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Na:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.Na * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.K:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.K * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Mg:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.Mg * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Ca:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.Ca * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Sr:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.Sr * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Ba:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.Ba * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Fe:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.Fe * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.F:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.F * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Cl:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.Cl * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.SO4:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.SO4 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.NO3:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.NO3 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.Br:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.Br * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.CO3:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.CO3 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.HCO3:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.HCO3 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.B:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.B * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.PO4:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.PO4 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.SiO2:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.SiO2 * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
                case IonType.TDS:
                    foreach (QFlowComposition qf in qFCA) {
                        ion_S += qf.Conc.TDS * qf.PermeateFlowRate;
                        area_S += qf.PermeateFlowRate;
                    }
                    break;
            }
            return ion_S / area_S;
        }
        private double getTRec(QFlowComposition[] qFCA) {
            double jw_S = 0;
            // The reference value is the first flux-profile column of the last row in stage 1,
            // multiplied by its vessel count.
            double jwt = qFCA[0].FluxProfile[qFCA[0].FluxProfile.GetLength(0) - 1, 0] * qFCA[0].Membrane.H;
            foreach (QFlowComposition qf in qFCA) {
                // Each stage contributes the drop between column 0 and column M of the last
                // profile row, multiplied by its vessels. The result is a percentage of the stage
                // 1 reference. Example: a reference of 100 with drops summing to 45 gives 45.
                jw_S += (qf.FluxProfile[qf.FluxProfile.GetLength(0) - 1, 0] - qf.FluxProfile[qf.FluxProfile.GetLength(0) - 1, qf.Membrane.M]) * qf.Membrane.H;
            }
            return jw_S / jwt * 100;
        }
    }//public class QCalculate
}
