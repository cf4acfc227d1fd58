using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// The design run: each pass in use, in order, gets its flows and balanced feed from
    /// QCalculate.startIonbanceCalculate; the feed pressure of its first stage is then searched
    /// until the membrane recovery meets the pass recovery, each stage running
    /// Q_Functions.Calculation20180206 on the concentrate of the one before. Results go to
    /// passExportList, warnings to the stages.
    /// </summary>
    public partial class ucProjectBox
    {
        // Inputs of the element routine that the design screens do not ask for.
        const double OSMOTIC_COEFFICIENT = 1, VISCOSITY = 0.00089, BETA = 1, RELAX = 0.9;
        const double MAX_FEED_PRESSURE_PSI = 1500;

        internal void START_CALCULATION(object state)
        {
            _calculatingNow = true;
            string error;
            try
            {
                error = calculateProject(_Project);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                error = ex.Message;
            }
            hideloading();
            if (error != null)
            {
                _calculatingNow = false;
                showCancelState();
                showCalculationMessage(error);
                return;
            }
            try
            {
                updateProjectBoxAllControls();
            }
            finally
            {
                _calculatingNow = false;
            }
            showReportButton();
            if (_showFinishedMessage)
                showCalculationMessage(resultSummary(_Project));
        }

        void showCalculationMessage(string text)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(showCalculationMessage), text);
                return;
            }
            MessageBox.Show(text, "QPlus");
        }

        /// <summary>The inputs the run cannot start without; null when they are complete.</summary>
        internal static string checkDesignInput(Project p)
        {
            if (p.passList.Count == 0 || !p.passList.Any(x => x.usePass))
                return "No pass is in use.";
            for (int pi = 0; pi < p.passList.Count; pi++)
            {
                CPass pass = p.passList[pi];
                if (!pass.usePass) continue;
                if (pass.StageList.Count == 0 || pass.StageList.Any(s => s.NumberOfVessels <= 0 || s.ElementList.Sum(e => e.Length) <= 0))
                    return string.Format("Pass {0}: every stage needs vessels and elements.", pi + 1);
                bool recoveryGiven = pi == 0 ? p.DesignCondition.useRecovery : true;
                if (recoveryGiven && (pass.Recovery <= 0 || pass.Recovery >= 100))
                    return string.Format("Pass {0}: the recovery must lie between 0 and 100 %.", pi + 1);
            }
            if (p.FeedWaterSource.WaterType.IonList.All(ion => ion.ppm <= 0))
                return "The feed water has no ions.";
            return null;
        }

        /// <summary>Runs the design on the project; returns null, or the message why it stopped.</summary>
        internal string calculateProject(Project p)
        {
            string inputError = checkDesignInput(p);
            if (inputError != null) return inputError;
            loadWarningTexts();

            // One export per pass in use: the result check takes every entry as a computed pass.
            p.passExportList.Clear();
            p.energyEfficiency.TotalEnergy_kwh = 0;
            for (int pi = 0; pi < p.passList.Count && p.passList[pi].usePass; pi++)
            {
                p.passExportList.Add(new ProjectExportData());
                string error = calculatePass(p, pi);
                if (error != null) return error;
            }
            return CheckProjectResultIons(p) ? null : "The calculation gave negative results; please check the design.";
        }

        /// <summary>One stage run's raw results.</summary>
        class StageRun
        {
            public int vessels, elements;
            public double feedFlow, feedTDS, feedPressure, totalRec;
            public _Ioncomposition feedIons;
            public double[] Total_PPM, Total_Fe, Total_PO4, Total_SiO2, Total_Boron3;
            public double[,] FP, Flux, NDP, Jf, T_OP3, Pressuredrop, ElementRec, Polar, T_feed, PPM, Per_flow, Per_PPM, NextFlux, area;
            public bool negativeFlux, error, fpError;
            public QFlowComposition qf;
            public double Permeate { get { return totalRec / 100 * feedFlow; } }
            public double ExitPressure { get { int l = FP.GetLength(0) - 1; return FP[l, elements - 1] - Pressuredrop[l, elements - 1]; } }
        }

        string calculatePass(Project p, int pi)
        {
            CPass pass = p.passList[pi];
            QCalculate qc = new QCalculate();
            qc.Flow = new _Flow();
            qc.Feed = new _Ioncomposition();
            qc.startIonbanceCalculate(ref p, pi);

            double T = p.DesignCondition.temperature;
            double pH = pass.Chemical.TargetpH > 0 ? pass.Chemical.TargetpH : (pi == 0 ? p.DesignCondition.ph : p.passExportList[pi - 1].TPer.pH);
            double FF = Q_Math.MathPow(1 - pass.FlowLossPerYear / 100, pass.MembraneAge);
            double PF = Q_Math.MathPow(1 + pass.SaltPassageIncreasePerYear / 100, pass.MembraneAge) * pass.SafetyFactor;
            _Ioncomposition feed = p.BalancedPPM;
            double feedTDS = p.FeedWaterSource.TotalDissolvedSolid;
            double feedOP = p.FeedWaterSource.TotalOsmoticPressure;

            // Concentrate recirculated to the pass's own feed: it raises the membrane feed and
            // is blended in by flow; a few rounds settle its composition.
            double recirc = 0;
            if (pass.RecirculationInfo.UseRecirculation && pass.RecirculationInfo.Concentrate > 0)
                recirc = pass.RecirculationInfo.ConcentrateValueType == QPlusLib.ValueType.percent
                    ? pass.ConcentrateFlow * pass.RecirculationInfo.Concentrate / 100 : pass.RecirculationInfo.Concentrate;
            if (recirc >= pass.FeedFlow * 10) return string.Format("Pass {0}: the recirculation is larger than the system can take.", pi + 1);

            List<StageRun> runs = null;
            _Ioncomposition membraneFeed = feed;
            double membraneTDS = feedTDS;
            for (int round = 0; round < (recirc > 0 ? 4 : 1); round++)
            {
                double membraneFlow = pass.FeedFlow + recirc;
                string err = searchFeedPressure(p, pi, membraneFlow, pass.PermeateFlow / membraneFlow * 100, membraneFeed, membraneTDS, feedOP, T, pH, FF, PF, qc.Uncharged, out runs);
                if (err != null) return err;
                if (recirc > 0)
                {
                    StageRun last = runs[runs.Count - 1];
                    membraneFeed = blend(feed, pass.FeedFlow, last.qf.Conc, recirc);
                    membraneTDS = (feedTDS * pass.FeedFlow + last.qf.Conc.TDS * recirc) / membraneFlow;
                }
            }
            fillPassExport(p, pi, runs, feed, feedTDS, feedOP, pH, recirc, qc.Uncharged);
            return null;
        }

        static _Ioncomposition blend(_Ioncomposition a, double fa, _Ioncomposition b, double fb)
        {
            object r = new _Ioncomposition();
            foreach (var f in typeof(_Ioncomposition).GetFields())
                if (f.FieldType == typeof(double))
                    f.SetValue(r, ((double)f.GetValue(a) * fa + (double)f.GetValue(b) * fb) / (fa + fb));
            return (_Ioncomposition)r;
        }

        /// <summary>
        /// Finds the first-stage feed pressure that gives the target recovery over all stages:
        /// pressure is raised in steps from the feed's osmotic pressure until the recovery is
        /// reached, then the last step is halved down (recovery rises with pressure).
        /// </summary>
        string searchFeedPressure(Project p, int pi, double feedFlow, double targetRec, _Ioncomposition feed, double feedTDS, double feedOP,
            double T, double pH, double FF, double PF, _Uncharged uncharged, out List<StageRun> runs)
        {
            Func<List<StageRun>, bool> reached = r => r != null && passRecovery(r, feedFlow) >= targetRec;
            double lo = Math.Max(feedOP, 10), hi = lo;
            runs = null;
            while (!reached(runs))
            {
                if (hi > MAX_FEED_PRESSURE_PSI)
                    return string.Format("Pass {0}: the recovery of {1:0.#} % needs a feed pressure above {2:0} psi; use more elements or a lower recovery.",
                        pi + 1, targetRec, MAX_FEED_PRESSURE_PSI);
                lo = hi;
                hi = hi * 1.25 + 10;
                runs = runStages(p, pi, hi, feedFlow, feed, feedTDS, T, pH, FF, PF, uncharged);
            }
            for (int i = 0; i < 40 && hi - lo > 0.05; i++)
            {
                double mid = (lo + hi) / 2;
                List<StageRun> r = runStages(p, pi, mid, feedFlow, feed, feedTDS, T, pH, FF, PF, uncharged);
                if (!reached(r)) { lo = mid; continue; }
                hi = mid;
                runs = r;
                if (passRecovery(r, feedFlow) - targetRec < 0.01) break;
            }
            return null;
        }

        static double passRecovery(List<StageRun> runs, double feedFlow)
        {
            return runs.Sum(r => r.Permeate) / feedFlow * 100;
        }

        /// <summary>Runs the stages at the given first-stage pressure; null where the element routine fails.</summary>
        List<StageRun> runStages(Project p, int pi, double fp0, double feedFlow, _Ioncomposition feed, double feedTDS,
            double T, double pH, double FF, double PF, _Uncharged uncharged)
        {
            int it = p.DesignCondition.noOfKIterations;
            FormulaWeights FW = Q_Functions.Molecular_weight();
            List<StageRun> runs = new List<StageRun>();
            double flow = feedFlow, tds = feedTDS, pressure = fp0;
            _Ioncomposition ions = feed;
            for (int si = 0; si < p.passList[pi].StageList.Count; si++)
            {
                CStage stage = p.passList[pi].StageList[si];
                List<int> numbers = p.getElementTotalCount(pi, si);
                StageRun r = new StageRun { vessels = stage.NumberOfVessels, elements = numbers.Count, feedFlow = flow, feedTDS = tds, feedIons = ions };
                r.feedPressure = si == 0 ? fp0 : pressure + stage.boostPressurePSI;
                double[,] elementNumber = new double[it, r.elements], dummy = new double[it, r.elements];
                Q_Functions.Element_selection(ref r.area, ref elementNumber, ref dummy, T, FF, PF, r.elements, numbers.ToArray(), it);
                for (int i = 0; i < it; i++) for (int j = 0; j < r.elements; j++) elementNumber[i, j] = numbers[j];
                double newFP0 = 0;
                // Later stages are fed the concentrate: their boric acid rises with its boron.
                _Uncharged stageUncharged = uncharged;
                if (si > 0 && feed.B > 0) stageUncharged.BOH3 = uncharged.BOH3 * ions.B / feed.B;
                r.Flux = Q_Math.newDouble(it, r.elements); r.T_OP3 = Q_Math.newDouble(it, r.elements); r.Pressuredrop = Q_Math.newDouble(it, r.elements);
                r.ElementRec = Q_Math.newDouble(it, r.elements); r.Polar = Q_Math.newDouble(it, r.elements); r.T_feed = Q_Math.newDouble(it, r.elements);
                r.PPM = Q_Math.newDouble(it, r.elements);
                r.Total_PPM = new double[it]; r.Total_Fe = new double[it]; r.Total_PO4 = new double[it]; r.Total_SiO2 = new double[it]; r.Total_Boron3 = new double[it];
                Q_Functions.Calculation20180206(ref r.totalRec, ref r.Total_PPM, ref r.Total_Fe, ref r.Total_PO4, ref r.Total_SiO2, ref r.Total_Boron3,
                    ref r.FP, ref r.Flux, ref r.NDP, ref r.Jf, ref r.T_OP3, ref r.Pressuredrop, ref r.ElementRec, ref r.Polar, ref r.T_feed,
                    ref r.PPM, ref r.Per_flow, ref r.Per_PPM, ref r.negativeFlux, ref r.NextFlux,
                    r.feedPressure, r.elements, tds, flow / r.vessels, T, FF, PF, OSMOTIC_COEFFICIENT, VISCOSITY, stage.backPressurePSI, BETA, pH,
                    stageUncharged, ions, elementNumber, it, 0, 0, false, RELAX, ref r.error, ref newFP0, ref r.fpError);
                if (r.error || r.fpError || double.IsNaN(r.totalRec) || r.totalRec <= 0 || double.IsNaN(r.Total_PPM[it - 1])) return null;

                // Ion by ion: the salt passage of each ion (ComputeBeta) scaled to the stage's
                // permeate TDS (Ion_calculation2).
                r.qf = new QFlowComposition();
                r.qf.QFlowCompositionSetup(r.elements, it);
                r.qf.Membrane.H = r.vessels;
                double beta = 1;
                _IonPass ionPass = new _IonPass();
                bool nf = stage.ElementList.Any(e => e.ProductName.Contains("NF"));
                bool sw = stage.ElementList.Any(e => e.ProductName.StartsWith("SW"));
                Q_Functions.ComputeBeta(ref beta, ref ionPass, ions, FW, 2, 1, 1, 1, nf, sw);
                int last = it - 1;
                Q_Functions.Ion_calculation2(ref r.qf.Feed, ref r.qf.AdjFeed, ref r.qf.Conc, ref r.qf.Per, ions, ions, r.Total_PPM[last], r.T_feed, beta, ionPass,
                    r.totalRec, stageUncharged, r.Total_Boron3, r.Total_Fe, r.Total_PO4, r.Total_SiO2, 2, FW, new PhIonProfile());
                r.qf.AdjFeed.pH = pH;
                r.qf.Feed.pH = pH;
                r.qf.FluxProfile = r.Jf; r.qf.Flux = r.Flux; r.qf.NetDrivingPressure = r.NDP; r.qf.FeedPressure = r.FP;
                r.qf.Pressuredrop = r.Pressuredrop; r.qf.ElementRec = r.ElementRec; r.qf.Polar = r.Polar; r.qf.T_feed_ar = r.T_feed;
                r.qf.ConcentrationPpm = r.PPM; r.qf.Per_flow = r.Per_flow; r.qf.PermeatePpm = r.Per_PPM; r.qf.nextFlux = r.NextFlux;
                r.qf.Total_PPM = r.Total_PPM; r.qf.Total_Fe = r.Total_Fe; r.qf.Total_PO4 = r.Total_PO4; r.qf.Total_SiO2 = r.Total_SiO2; r.qf.Total_Boron3 = r.Total_Boron3;
                r.qf.Total_PPM2 = r.Total_PPM[last]; r.qf.TotalRec = r.totalRec; r.qf.NegativeFlux = r.negativeFlux;
                double ndp = 0, pf = 0;
                for (int j = 0; j < r.elements; j++) { ndp += r.NDP[last, j] * r.Per_flow[last, j]; pf += r.Per_flow[last, j]; }
                r.qf.NNDP_double = ndp / pf;
                runs.Add(r);

                flow = flow - r.Permeate;
                tds = r.qf.Conc.TDS;
                ions = r.qf.Conc;
                pressure = r.ExitPressure;
            }
            return runs;
        }

        void fillPassExport(Project p, int pi, List<StageRun> runs, _Ioncomposition feed, double feedTDS, double feedOP, double pH, double recirc, _Uncharged uncharged)
        {
            CPass pass = p.passList[pi];
            ProjectExportData ex = p.passExportList[pi];
            int it = p.DesignCondition.noOfKIterations, last = it - 1;
            feed.TDS = feedTDS;
            ex.Feed_original = pi == 0 ? feed : p.passExportList[pi - 1].TPer;
            ex.Feed = feed;
            ex.AdjFeed = runs[0].qf.AdjFeed;
            ex.Uncharged = uncharged;
            ex.QFlowDataList = runs.Select(r => r.qf).ToArray();

            double permeate = runs.Sum(r => r.Permeate);
            _Ioncomposition tper = new _Ioncomposition();
            double w = 0;
            foreach (StageRun r in runs)
            {
                tper = w == 0 ? r.qf.Per : blend(tper, w, r.qf.Per, r.Permeate);
                w += r.Permeate;
            }
            tper.TDS = Q_Functions.GetTDS(tper);
            tper.pH = Q_Functions.Perm_pH_New(tper.HCO3, tper.CO3, pass.CO2, tper.NH4, uncharged.NH3, 0, uncharged.BOH3 * tper.B / Math.Max(feed.B, 1e-9), tper.TDS, p.DesignCondition.temperature);
            ex.TPer = tper;
            ex.TPer_Comp = tper;
            _Ioncomposition tconc = runs[runs.Count - 1].qf.Conc;
            tconc.pH = Q_Functions.Conc_pH_New(tconc.HCO3, tconc.CO3, pass.CO2, tconc.NH4, uncharged.NH3, 0, uncharged.BOH3 * tconc.B / Math.Max(feed.B, 1e-9), tconc.TDS, p.DesignCondition.temperature);
            ex.TConc = tconc;
            _S_AdjFeed sFeed = new _S_AdjFeed();
            _S_Conc sConc = new _S_Conc();
            Q_Functions.Solubility(ref sFeed, ref sConc, ex.AdjFeed, Q_Functions.Molecular_weight(), Q_Functions.Charge(), p.DesignCondition.temperature, feed, tconc, pH);
            ex.solubility = new Solubility
            {
                Feed_LSI = sFeed.LangelierIndex, Feed_StiffDavisIndex = sFeed.Stiff_Davis_Index, Feed_CaSO4_percent = sFeed.CaSO4, Feed_SrSO4_percent = sFeed.SrSO4,
                Feed_BaSO4_percent = sFeed.BaSO4, Feed_CaF2_percent = sFeed.CaF2, Feed_SiO2_percent = sFeed.SiO2,
                Concentrate_LSI = sConc.LangelierIndex, Concentrate_StiffDavisIndex = sConc.Stiff_Davis_Index, Concentrate_CaSO4_percent = sConc.CaSO4, Concentrate_SrSO4_percent = sConc.SrSO4,
                Concentrate_BaSO4_percent = sConc.BaSO4, Concentrate_CaF2_percent = sConc.CaF2, Concentrate_SiO2_percent = sConc.SiO2,
            };

            ex.FeedFlow_gpd = pass.FeedFlow;
            ex.PermeateFlow_gpd = permeate;
            ex.ConcentrateFlow_gpd = pass.FeedFlow - permeate;
            ex.Recovery = permeate / pass.FeedFlow * 100;
            ex.PermeateTDS_ppm = tper.TDS;
            ex.Feedsalinity_ppm = feedTDS;
            ex.OsmoticPressureFeed_psi = feedOP;
            double concOP = 0;
            Q_Functions.Osmotic_pressure(ref concOP, tconc, Q_Functions.Molecular_weight(), 2, tconc.TDS, p.DesignCondition.temperature);
            ex.OsmoticPressureConcentrate_psi = concOP;
            ex.FeedPressure_psi = runs[0].feedPressure;
            ex.PumpEfficiency_percent = p.energyEfficiency.PumpEfficiency > 0 ? p.energyEfficiency.PumpEfficiency : 80;
            // Pump power (kW) = flow (m3/h) x pressure (bar) / 36 / efficiency.
            double kw = Q_Conversion.flowChangeForPrint(pass.FeedFlow + recirc, FlowType.m3PerHour) * Q_Conversion.pressureChangeForPrint(ex.FeedPressure_psi, PressureType.bar)
                / 36 / (ex.PumpEfficiency_percent / 100);
            ex.SpecificEnergy_kwh = kw / Q_Conversion.flowChangeForPrint(permeate, FlowType.m3PerHour);
            p.energyEfficiency.TotalEnergy_kwh += kw;
            ex.numberOfElementsCount = runs.Sum(r => r.vessels * r.elements).ToString();
            ex.AverageNDP_psi = runs.Sum(r => r.qf.NNDP_double * r.Permeate) / permeate;
            double area = runs.Sum(r => r.vessels * Enumerable.Range(0, r.elements).Sum(j => r.area[0, j]));
            ex.AverageFlux = permeate / area;
            pass.AverageFlux = ex.AverageFlux;
            pass.Per_TotalPPM3 = tper;

            string watertype = pi > 0 ? "roperm" : p.FeedWaterSource.WaterSource.Name.ToLower().Contains("well") ? "seawaterwell" : "seawatersurface";
            if (pi == 0 && feedTDS < 10000) watertype = "brackish";
            for (int si = 0; si < runs.Count; si++)
            {
                StageRun r = runs[si];
                CStage stage = pass.StageList[si];
                StageTable st = new StageTable
                {
                    stageNumber = si + 1, numberOfVessels = r.vessels, numberOfElements = r.elements,
                    RoFeedFlow_gpd = r.feedFlow, PermeateFlow_gpd = r.Permeate, ConcentrateFlow_gpd = r.feedFlow - r.Permeate,
                    ROFeedPressure_psi = r.feedPressure, ConcentratePressure_psi = r.ExitPressure, PermeateBackPressure_psi = stage.backPressurePSI,
                    PermeateTDS_ppm = r.Total_PPM[last], NegativeFlux = r.negativeFlux,
                };
                for (int j = 0; j < r.elements; j++)
                {
                    st.ROFeedFlowList.Add(r.Jf[last, j]);
                    st.PermeateFlowList.Add(r.Per_flow[last, j]);
                    st.FluxList.Add(r.Flux[last, j]);
                    st.ElementRecoveryList.Add(r.ElementRec[last, j]);
                    st.PressuredropList.Add(r.Pressuredrop[last, j]);
                    st.NetDrivingPressureList.Add(r.NDP[last, j]);
                    st.PolarizationList.Add(r.Polar[last, j]);
                    st.FeedSalinityList.Add(r.T_feed[last, j]);
                    st.PermeateSalinityList.Add(r.Per_PPM[last, j] / r.Per_flow[last, j]);
                }
                st.VesselPressureDrop_psi = st.PressuredropList.Sum();
                st.AverageFlux_gfd = r.Permeate / r.vessels / Enumerable.Range(0, r.elements).Sum(j => r.area[0, j]);
                ex.stageAverageFluxList.Add(st.AverageFlux_gfd);
                ex.stageTableList.Add(st);
                warningCheck(pi, si, st, designLimits(watertype, 8), designLimits(watertype, 4), ref p, stage, watertype);
            }
        }

        /// <summary>
        /// Element and vessel limits of the usual membrane design guidelines, by feed water and
        /// element diameter (flows gpd, flux gfd, pressures psi).
        /// </summary>
        static WarningProperty designLimits(string watertype, int size)
        {
            bool small = size == 4;
            WarningProperty w = new WarningProperty
            {
                MaximumElementFeedFlow = small ? 16 * 1440 : 75 * 1440,
                MinimumElementConcentrageFlow = small ? 3 * 1440 : 16 * 1440,
                Maximum_P_erElement = 15,
                Maximum_P_perVessel = 50,
                MaxPolarizationIndex = 1.2,
            };
            switch (watertype)
            {
                case "seawatersurface": w.MaximumElementFlux = 14; w.MaximumElementRecovery = 13; w.MinimumElementConcentrageFlow = small ? 3 * 1440 : 13 * 1440; break;
                case "seawaterwell": w.MaximumElementFlux = 17; w.MaximumElementRecovery = 15; w.MinimumElementConcentrageFlow = small ? 3 * 1440 : 13 * 1440; break;
                case "roperm": w.MaximumElementFlux = 30; w.MaximumElementRecovery = 30; w.MinimumElementConcentrageFlow = small ? 2 * 1440 : 8 * 1440; break;
                default: w.MaximumElementFlux = 20; w.MaximumElementRecovery = 18; break;
            }
            return w;
        }

        /// <summary>The warning texts of lang\default\WarningMessage.xml, which warningCheck formats.</summary>
        void loadWarningTexts()
        {
            _warning_langFileName = Application.StartupPath + "\\lang\\default\\WarningMessage.xml";
            if (!File.Exists(_warning_langFileName)) return;
            _warXdoc.Load(_warning_langFileName);
            XmlNode langNode = _warXdoc.SelectSingleNode("lanStrings/lang");
            _warning_fluxOver = langNode.Attributes["FluxOver"].Value;
            _warning_recoveryOver = langNode.Attributes["RecoveryOver"].Value;
            _warning_concOver = langNode.Attributes["ConcentrationPolarizationOver"].Value;
            _warning_ElementDeltaP = langNode.Attributes["ElementDeltaP"].Value;
            _Warning_PressureDeltaP = langNode.Attributes["PressureDeltaP"].Value;
            _warning_concMin = langNode.Attributes["ConcentrateMinimum"].Value;
            _warning_FeedOver = langNode.Attributes["FeedOver"].Value;
        }

        /// <summary>Per pass: flows, pressure, permeate TDS, flux; then the stages' warnings.</summary>
        internal static string resultSummary(Project p)
        {
            var lines = new List<string>();
            FlowType fu = p.nowUnit.Flow;
            for (int pi = 0; pi < p.passList.Count && p.passList[pi].usePass; pi++)
            {
                ProjectExportData ex = p.passExportList[pi];
                lines.Add(string.Format("Pass {0}: feed {1:0.#} {6}, permeate {2:0.#} {6} ({3:0.0} %), feed pressure {4:0.0} psi, permeate TDS {5:0.0} mg/L, average flux {7:0.0} gfd",
                    pi + 1, Q_Conversion.flowChangeForPrint(ex.FeedFlow_gpd, fu), Q_Conversion.flowChangeForPrint(ex.PermeateFlow_gpd, fu), ex.Recovery,
                    ex.FeedPressure_psi, ex.PermeateTDS_ppm, Q_Conversion.flowConvert(fu), ex.AverageFlux));
                for (int si = 0; si < p.passList[pi].StageList.Count; si++)
                    foreach (string m in p.passList[pi].StageList[si].warningMsgs)
                        lines.Add(string.Format("  Stage {0}: {1}", si + 1, m));
            }
            return string.Join(Environment.NewLine, lines);
        }
    }
}
