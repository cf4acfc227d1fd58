using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QPlusLib;
using Xunit;

namespace QPlusLib.Tests
{
    public class CalculationTests
    {
        // Charge-weighted sum (meq/L) of the balanced cations minus that of the anions.
        static double ChargeImbalance(waterType wt)
        {
            FormulaWeights fw = Q_Functions.Molecular_weight();
            double cations = wt.Na.BalancedPPM / fw.Na + wt.K.BalancedPPM / fw.K + 2 * wt.Mg.BalancedPPM / fw.Mg
                + 2 * wt.Ca.BalancedPPM / fw.Ca + 2 * wt.Sr.BalancedPPM / fw.Sr;
            double anions = wt.Cl.BalancedPPM / fw.Cl + 2 * wt.SO4.BalancedPPM / fw.SO4 + wt.HCO3.BalancedPPM / fw.HCO3
                + 2 * wt.CO3.BalancedPPM / fw.CO3 + wt.Br.BalancedPPM / fw.Br;
            return cations - anions;
        }

        [Fact]
        public void Average_flux_is_permeate_over_membrane_area()
        {
            Project p = SeawaterPlant.Create();

            new QCalculate().getAverageFlux(ref p, 0);

            // 634000 gpd over 20 vessels x 7 elements x 400 ft2.
            Assert.Equal(634000.0 / 56000, p.passList[0].AverageFlux, 9);
            Assert.Equal(634000.0 / 0.45, p.passList[0].FeedFlow, 3);
        }

        [Fact]
        public void Third_pass_feed_is_the_second_pass_permeate_less_its_simple_split()
        {
            Project p = SeawaterPlant.Create();
            p.passList[1].PermeateFlow = 300000;
            p.passList[1].PermeateSplitInfo.Simple = 20;
            p.passList[1].PermeateSplitInfo.SimpleValueType = ValueType.percent;
            p.passList[2].Recovery = 80;
            p.passList[2].StageList[0].NumberOfVessels = 4;
            QCalculate qc = new QCalculate { Flow = new _Flow() };

            qc.getAverageFlux(ref p, 2);
            Assert.Equal(240000, p.passList[2].FeedFlow, 6);
            p.passList[2].FeedFlow = 0;
            qc.startIonbanceCalculate(ref p, 2);
            Assert.Equal(240000, p.passList[2].FeedFlow, 6);
        }

        [Theory]
        [InlineData(ChargeBalanceType.AllIons, "", "Na,Mg,Cl,SO4")]
        [InlineData(ChargeBalanceType.AllCations, "", "Na,Mg")]
        [InlineData(ChargeBalanceType.AllAnions, "", "Cl,SO4")]
        [InlineData(ChargeBalanceType.SpecifiedIons, "Na,Cl", "Na,Cl")]
        [InlineData(ChargeBalanceType.SpecifiedIons, "Mg,Ca,SO4", "Mg,SO4")]
        public void Ion_balance_corrects_the_chosen_ions_and_gives_TDS_and_osmotic_pressure(ChargeBalanceType balance, string specified, string moved)
        {
            Project p = SeawaterPlant.Create();
            CFeedWaterSource source = p.FeedWaterSource;
            source.ChargeBalance = balance;
            string[] ions = specified.Split(',');
            source.SpecifiedIons_Sodium = ions.Contains("Na");
            source.SpecifiedIons_Magnesium = ions.Contains("Mg");
            source.SpecifiedIons_Calcium = ions.Contains("Ca");
            source.SpecifiedIons_Chloride = ions.Contains("Cl");
            source.SpecifiedIons_Sulfate = ions.Contains("SO4");
            waterType wt = source.WaterType;
            wt.Na.ppm = 10000;
            foreach (CFeedWaterIon ion in wt.IonList) ion.BalancedPPM = ion.ppm;
            Assert.True(Math.Abs(ChargeImbalance(wt)) > 5, "the entered water is out of balance");

            new QCalculate().startIonbanceCalculate(ref p, 0);

            string changed = string.Join(",", new[] { wt.Na, wt.Mg, wt.Cl, wt.SO4 }
                .Where(ion => Math.Abs(ion.BalancedPPM - ion.ppm) > 1).Select(ion => ion.ionType.ToString()));
            Assert.Equal(moved, changed);
            Assert.InRange(Math.Abs(ChargeImbalance(wt)), 0, 0.2);
            Assert.InRange(source.TotalDissolvedSolid, 32500, 35500);
            // Seawater of 33,000 to 35,000 ppm: roughly 23 to 27 bar.
            Assert.InRange(source.TotalOsmoticPressure, 330, 390);
        }

        [Fact]
        public void Acid_dosed_feed_of_a_stored_balance_does_not_depend_on_the_balance_mode()
        {
            Func<ChargeBalanceType, double> dosedTds = balance =>
            {
                Project p = SeawaterPlant.Create();
                p.FeedWaterSource.ChargeBalance = balance;
                foreach (CFeedWaterIon ion in p.FeedWaterSource.WaterType.IonList) ion.BalancedPPM = ion.ppm;
                p.passList[0].Chemical.Chemical = ChemicalType.HCl;
                p.passList[0].Chemical.TargetpH = 6;
                new QCalculate().startIonbanceCalculate(ref p, 0);
                return p.FeedWaterSource.TotalDissolvedSolid;
            };

            // The dose is balanced on carbonate as HCl whichever ions the raw water was balanced on.
            Assert.Equal(dosedTds(ChargeBalanceType.AllIons), dosedTds(ChargeBalanceType.AllAnions), 6);
        }

        [Fact]
        public void Second_pass_feed_of_a_TDS_only_permeate_is_that_permeate()
        {
            Project p = SeawaterPlant.Create();
            p.passExportList[0].TPer = new _Ioncomposition { TDS = 300, pH = 7 };

            new QCalculate { Flow = new _Flow() }.startIonbanceCalculate(ref p, 1);

            Assert.Equal(300, p.passExportList[1].Feed.TDS, 6);
            Assert.InRange(p.FeedWaterSource.TotalDissolvedSolid, 250, 350);
        }

        [Fact]
        public void Brackish_UHP_RO_permeate_follows_the_R_G2_feed_and_concentrate_mean()
        {
            // Q_Element's constructor reads the data files SeawaterPlant writes.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SeawaterPlant).TypeHandle);
            Func<WaterType, double> saltPermeability = type =>
            {
                Q_Element element = new Q_Element();
                element.setProductList(new List<products> { new products { No = 1, productsName = "UHP RO", waterType = type, ft2 = 400, gpd = 10000, rejection = 99.5f, feedSpacer = 28, testCondition = "1" } });
                element.setTestConditionList(new List<editCondition> { new editCondition { No = 1, TDS = 2000, FeedPressure = 225, Recovery = 15, Temputure = 25, Ph = 8, Boron = 5 } });
                double area = 0, spacer = 0, leafLength = 0, leaves = 0, hd = 0, a = 0, b = 0, bBoric = 0, pre = 0, power = 0, sc = 0, fe = 0, po4 = 0, sio2 = 0, no = 0;
                element.Element(ref area, ref spacer, ref leafLength, ref leaves, ref hd, ref a, ref b, ref bBoric, ref pre, ref power, ref sc, ref fe, ref po4, ref sio2, ref no, 25, 1, 1, 1);
                return b;
            };

            // Seawater products keep the plain permeate; at 25 °C only that formula differs.
            Assert.Equal((1 + 1 / 0.85) / 2, saltPermeability(WaterType.BrackishWater) / saltPermeability(WaterType.SeaWater), 9);
        }

        // A and B of one element of the catalogue entry numbered no.
        static double[] ElementAB(Q_Element element, int no)
        {
            double area = 0, spacer = 0, leafLength = 0, leaves = 0, hd = 0, a = 0, b = 0, bBoric = 0, pre = 0, power = 0, sc = 0, fe = 0, po4 = 0, sio2 = 0, ret = 0;
            element.Element(ref area, ref spacer, ref leafLength, ref leaves, ref hd, ref a, ref b, ref bBoric, ref pre, ref power, ref sc, ref fe, ref po4, ref sio2, ref ret, 25, 1, 1, no);
            return new[] { a, b };
        }

        [Theory]
        [InlineData("BW 400 ES L", WaterType.BrackishWater)]
        [InlineData("NF 9", WaterType.NFWater)]
        public void A_product_rated_at_its_own_pressure_leaves_the_shared_test_condition(string name, WaterType type)
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SeawaterPlant).TypeHandle);
            editCondition condition = new editCondition { No = 1, TDS = 2000, FeedPressure = 225, Recovery = 15, Temputure = 25, Ph = 8, Boron = 5 };
            Q_Element element = new Q_Element();
            element.setProductList(new List<products> {
                new products { No = 1, productsName = name, waterType = type, ft2 = 400, gpd = 10000, rejection = 99.5f, feedSpacer = 28, testCondition = "1" },
                new products { No = 2, productsName = "BW 400 R", waterType = WaterType.BrackishWater, ft2 = 400, gpd = 10500, rejection = 99.5f, feedSpacer = 28, testCondition = "1" } });
            element.setTestConditionList(new List<editCondition> { condition });

            double[] before = ElementAB(element, 2);
            ElementAB(element, 1);

            Assert.Equal(225, condition.FeedPressure);
            Assert.Equal(before[0], ElementAB(element, 2)[0], 12);
        }

        [Fact]
        public void SW_440_GR_takes_the_mass_transfer_of_its_SR_sibling()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SeawaterPlant).TypeHandle);
            // GR and SR share their temperature factors and pressure-drop factors; with the same
            // catalogue figures every result matches.
            Func<int, string, products> seawater = (no, name) => new products { No = no, productsName = name, waterType = WaterType.SeaWater, elementSize = 8, ft2 = 440, gpd = 7500, rejection = 99.8f, boronRejection = 93, feedSpacer = 28, testCondition = "1" };
            List<products> catalogue = new List<products> { SeawaterPlant.Product, seawater(2, "SW 440 GR"), seawater(3, "SW 440 SR") };
            Q_Element element = new Q_Element();
            element.setProductList(catalogue);
            element.setTestConditionList(new List<editCondition> { SeawaterPlant.Condition });
            double[] gr = ElementAB(element, 2), sr = ElementAB(element, 3);
            Assert.Equal(sr[0], gr[0], 12);
            Assert.Equal(sr[1], gr[1], 12);

            // The element-by-element calculation reads the catalogue from the program's folder.
            string productFile = System.Windows.Forms.Application.StartupPath + "\\product.bin";
            string shipped = File.ReadAllText(productFile);
            try
            {
                File.WriteAllText(productFile, Newtonsoft.Json.JsonConvert.SerializeObject(catalogue));
                Project p = SeawaterPlant.Create();
                new QCalculate().startIonbanceCalculate(ref p, 0);
                Func<int, double> permeatePpm = no =>
                {
                    int n = 7, it = p.DesignCondition.noOfKIterations;
                    QFlowComposition qf = new QFlowComposition();
                    qf.QFlowCompositionSetup(n, it);
                    double[,] elements = new double[it, n];
                    for (int i = 0; i < it; i++) for (int j = 0; j < n; j++) elements[i, j] = no;
                    double totalRec = 0, newFP0 = 0;
                    bool negativeFlux = false, error = false, fpError = false;
                    double[,] fp = null, ndp = null, jf = null, perFlow = null, perPpm = null, nextFlux = null;
                    Q_Functions.Calculation20180206(ref totalRec, ref qf.Total_PPM, ref qf.Total_Fe, ref qf.Total_PO4, ref qf.Total_SiO2, ref qf.Total_Boron3,
                        ref fp, ref qf.Flux, ref ndp, ref jf, ref qf.OperatingTemp, ref qf.Pressuredrop, ref qf.ElementRec, ref qf.Polar, ref qf.T_feed_ar,
                        ref qf.ConcentrationPpm, ref perFlow, ref perPpm, ref negativeFlux, ref nextFlux,
                        850, n, p.FeedWaterSource.TotalDissolvedSolid, p.passList[0].FeedFlow / 20, 25, 1, 1, 1, 0.00089, 0, 1, 8, new _Uncharged(), p.BalancedPPM,
                        elements, it, 0, 0, false, 0.9, ref error, ref newFP0, ref fpError);
                    return qf.Total_PPM[it - 1];
                };
                Assert.Equal(permeatePpm(3), permeatePpm(2), 9);
            }
            finally
            {
                File.WriteAllText(productFile, shipped);
            }
        }

        [Fact]
        public void Calcium_fluoride_saturation_is_finite_at_zero_degrees()
        {
            _AdjFeed feed = new _AdjFeed { Na = 400, Ca = 40, Cl = 700, F = 1, HCO3 = 60 };
            _Ioncomposition conc = new _Ioncomposition { Na = 1600, Ca = 160, Cl = 2800, F = 4, HCO3 = 240 };
            _S_AdjFeed sFeed = new _S_AdjFeed();
            _S_Conc sConc = new _S_Conc();

            Q_Functions.Solubility(ref sFeed, ref sConc, feed, Q_Functions.Molecular_weight(), Q_Functions.Charge(), 0, new _Ioncomposition(), conc, 7);

            Assert.InRange(sFeed.CaF2, 0.001, 1000);
            Assert.InRange(sConc.CaF2, 0.001, 1000);
        }

        [Fact]
        public void Total_carbon_follows_the_blended_bicarbonate()
        {
            Func<double, double> totalCarbon = mixing =>
            {
                _Ioncomposition ppm = new _Ioncomposition(), feed = new _Ioncomposition { Na = 10556, Cl = 18980, HCO3 = 140 };
                PhIonProfile pHppm = new PhIonProfile(); PhIonProfileSecond pHppm2 = new PhIonProfileSecond();
                CarbonateSpeciesFractions mf = new CarbonateSpeciesFractions(); PpmIonProfile m = new PpmIonProfile();
                double tPpm = 0, tPHppm2 = 0, tCarbon = 0, k1 = 0, k2 = 0;
                Q_Functions.Ion_Balance1(ref ppm, ref tPpm, ref pHppm, ref pHppm2, ref tPHppm2, ref tCarbon, ref mf, ref m, ref k1, ref k2,
                    feed, mixing, Q_Functions.Molecular_weight(), Q_Functions.Charge(), 25, 8, 35000);
                return tCarbon;
            };

            Assert.Equal(2 * totalCarbon(1), totalCarbon(2), 9);
        }

        [Fact]
        public void Ion_balance_runs_without_a_ValueLog_folder()
        {
            Project p = SeawaterPlant.Create();
            Directory.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ValueLog"), true);

            new QCalculate().startIonbanceCalculate(ref p, 0);

            Assert.InRange(p.FeedWaterSource.TotalDissolvedSolid, 32500, 35500);
        }

        [Fact]
        public void Element_calculation_gives_permeate_flow_and_quality_per_element()
        {
            Project p = SeawaterPlant.Create();
            new QCalculate().startIonbanceCalculate(ref p, 0);
            int n = 7, it = p.DesignCondition.noOfKIterations;
            QFlowComposition qf = new QFlowComposition();
            qf.QFlowCompositionSetup(n, it);
            double[,] elements = new double[it, n];
            for (int i = 0; i < it; i++) for (int j = 0; j < n; j++) elements[i, j] = SeawaterPlant.Product.No;
            double totalRec = 0, newFP0 = 0, feedPerVessel = p.passList[0].FeedFlow / 20;
            bool negativeFlux = false, error = false, fpError = false;
            double[,] fp = null, ndp = null, jf = null, perFlow = null, perPpm = null, nextFlux = null;

            Q_Functions.Calculation20180206(ref totalRec, ref qf.Total_PPM, ref qf.Total_Fe, ref qf.Total_PO4, ref qf.Total_SiO2, ref qf.Total_Boron3,
                ref fp, ref qf.Flux, ref ndp, ref jf, ref qf.OperatingTemp, ref qf.Pressuredrop, ref qf.ElementRec, ref qf.Polar, ref qf.T_feed_ar,
                ref qf.ConcentrationPpm, ref perFlow, ref perPpm, ref negativeFlux, ref nextFlux,
                850, n, p.FeedWaterSource.TotalDissolvedSolid, feedPerVessel, 25, 1, 1, 1, 0.00089, 0, 1, 8, new _Uncharged(), p.BalancedPPM,
                elements, it, 0, 0, false, 0.9, ref error, ref newFP0, ref fpError);

            Assert.False(error || fpError || negativeFlux);
            int last = it - 1;
            double sum = 0;
            for (int j = 0; j < n; j++)
            {
                Assert.True(perFlow[last, j] > 0);
                if (j > 0) Assert.True(perFlow[last, j] < perFlow[last, j - 1], "permeate falls along the vessel");
                double elementPpm = perPpm[last, j] / perFlow[last, j];
                Assert.InRange(elementPpm, 10, 1000);
                if (j > 0) Assert.True(elementPpm > perPpm[last, j - 1] / perFlow[last, j - 1], "salt passage rises along the vessel");
                Assert.Equal(jf[last, j] - jf[last, j + 1], perFlow[last, j], 6);
                sum += perFlow[last, j];
            }
            Assert.Equal(sum / feedPerVessel * 100, totalRec, 6);
            Assert.InRange(totalRec, 30, 55);
            Assert.InRange(qf.Total_PPM[last], 50, 400);
        }
    }
}
