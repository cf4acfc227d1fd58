using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QPlus;
using QPlusLib;
using Xunit;

namespace QPlusCalc.Tests
{
    /// <summary>
    /// The design run and the batch runs, started from the main window's own buttons on a
    /// project entered into its project box. Message boxes are read and closed as they open.
    /// </summary>
    public class Scenarios : IDisposable
    {
        readonly frmMain _main;
        readonly List<string> _messages = new List<string>();
        readonly Timer _boxCloser = new Timer { Interval = 100 };

        public Scenarios()
        {
            _main = new frmMain("");
            _main.Show();
            Application.DoEvents();
            _boxCloser.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.GetType().Name.Contains("MessageBox")) continue;
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    _messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    f.Close();
                }
            };
            _boxCloser.Start();
        }

        public void Dispose()
        {
            _boxCloser.Stop();
            _main.Dispose();
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static void Click(object o, string handler)
        {
            o.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        static void near(double expected, double actual) { Assert.InRange(actual, expected * 0.995, expected * 1.005); }

        ucProjectBox Selected => Field<ucProjectBox>(_main, "_selectedProject");

        /// <summary>Standard seawater, 634000 gpd permeate at 45 % from 20 vessels of 7 SW elements.</summary>
        static void enterSeawaterDesign(Project p)
        {
            p.FeedWaterSource.WaterSource = p.editWaterSourceList.First(x => x.Name.StartsWith("Seawater"));
            waterType wt = p.FeedWaterSource.WaterType;
            wt.Na.ppm = 10556; wt.Cl.ppm = 18980; wt.Mg.ppm = 1262; wt.Ca.ppm = 400; wt.K.ppm = 380;
            wt.SO4.ppm = 2649; wt.HCO3.ppm = 140; wt.B.ppm = 4.5; wt.Sr.ppm = 13; wt.Br.ppm = 65;
            wt.Na.BalancedPPM = 0; // the new project's sample balance; these ions are not balanced yet
            p.DesignCondition.temperature = 25;
            p.DesignCondition.ph = 8;
            p.DesignCondition.usePermeate = true;
            p.DesignCondition.useRecovery = true;
            p.DesignCondition.useFeed = p.DesignCondition.useConcentrate = false;
            CPass pass = p.passList[0];
            pass.PermeateFlow = 634000;
            pass.Recovery = 45;
            pass.StageList[0].NumberOfVessels = 20;
            pass.StageList[0].ElementList[0] = new CProduct { ProductName = "SW 400 R", ProductNumebr = 1, Length = 7, ElementSize = 8 };
        }

        /// <summary>The Run button, then the window's messages until the run is over.</summary>
        void run(ucProjectBox box)
        {
            box._showFinishedMessage = false;
            box.updateProjectBoxAllControls();
            Click(box, "btnRun_Click");
            Assert.False(Field<CButton>(box, "btnRun").Enabled, "Run can be clicked again while the run goes");
            var sw = Stopwatch.StartNew();
            while (!Field<CButton>(box, "btnRun").Enabled || Field<bool>(box, "_calculatingNow"))
            {
                Assert.True(sw.ElapsedMilliseconds < 90000, "the run did not end");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(30); }
        }

        public void OnePassSeawaterDesignGivesElementAndPassResultsAndWarnings()
        {
            ucProjectBox box = Selected;
            enterSeawaterDesign(box._Project);
            run(box);

            Assert.Empty(_messages);
            ProjectExportData ex = box._Project.passExportList[0];
            StageTable st = ex.stageTableList.Single();
            Assert.Equal(7, st.FluxList.Count);
            Assert.Equal(45, ex.Recovery, 0);
            near(634000, ex.PermeateFlow_gpd);
            Assert.InRange(ex.FeedPressure_psi, 750, 1150);
            Assert.InRange(ex.PermeateTDS_ppm, 50, 600);
            Assert.True(ex.TPer.Cl > ex.TPer.SO4, "chloride passes the membrane more than sulfate");
            Assert.InRange(ex.TConc.TDS, 55000, 70000);
            for (int j = 1; j < 7; j++) Assert.True(st.PermeateFlowList[j] < st.PermeateFlowList[j - 1]);
            Assert.InRange(ex.SpecificEnergy_kwh, 1, 10);
            // 7900 gpd per element gives about 20 gfd in the lead element: over the open-intake limit.
            Assert.Contains(box._Project.passList[0].StageList[0].warningMsgs, m => m.StartsWith("Flux Over"));
            Assert.Contains(true, st.FluxErrList);
            Assert.Contains("Pass 1: feed", ucProjectBox.resultSummary(box._Project));
        }

        public void TwoPassDesignWithPermeateSplitAndRecirculation()
        {
            ucProjectBox box = Selected;
            Project p = box._Project;
            enterSeawaterDesign(p);
            p.passList[0].PermeateSplitInfo.UsePermeateSplit = true;
            p.passList[0].PermeateSplitInfo.Simple = 20;
            p.passList[0].PermeateSplitInfo.SimpleValueType = QPlusLib.ValueType.percent;
            CPass pass2 = p.passList[1];
            pass2.usePass = true;
            pass2.Recovery = 85;
            p.DesignCondition.useRecovery2 = true;
            pass2.SafetyFactor = 1;
            pass2.RecirculationInfo.UseRecirculation = true;
            pass2.RecirculationInfo.Concentrate = 50;
            pass2.RecirculationInfo.ConcentrateValueType = QPlusLib.ValueType.percent;
            pass2.StageList[0].NumberOfVessels = 4;
            pass2.StageList[0].ElementList[0] = new CProduct { ProductName = "BW 400 R", ProductNumebr = 2, Length = 7, ElementSize = 8 };
            pass2.StageList.Add(new CStage { NumberOfVessels = 2, ElementList = { new CProduct { ProductName = "BW 400 R", ProductNumebr = 2, Length = 7, ElementSize = 8 } } });
            run(box);
            double[] first = { p.passExportList[0].TPer.pH, p.passExportList[1].PermeateTDS_ppm };
            run(box);

            Assert.Empty(_messages);
            ProjectExportData ex1 = p.passExportList[0], ex2 = p.passExportList[1];
            // A repeated run gives the same figures, and the feed water keeps its own balance.
            near(first[0], ex1.TPer.pH);
            near(first[1], ex2.PermeateTDS_ppm);
            Assert.InRange(p.FeedWaterSource.WaterType.Cl.BalancedPPM, 18000, 20000);
            // Pass 2 is fed by 80 % of pass 1's permeate; half its concentrate goes back to its feed.
            near(ex1.PermeateFlow_gpd * 0.8, ex2.FeedFlow_gpd);
            near(ex2.FeedFlow_gpd * 0.85, ex2.PermeateFlow_gpd);
            Assert.Equal(2, ex2.stageTableList.Count);
            StageTable st2 = ex2.stageTableList[0], st3 = ex2.stageTableList[1];
            near(ex2.FeedFlow_gpd + ex2.FeedFlow_gpd * 0.15 * 0.5, st2.RoFeedFlow_gpd);
            // The second stage takes the first stage's concentrate, at its pressure.
            near(st2.ConcentrateFlow_gpd, st3.RoFeedFlow_gpd);
            near(st2.ConcentratePressure_psi, st3.ROFeedPressure_psi);
            Assert.True(ex2.QFlowDataList[1].Feed.Na > ex2.QFlowDataList[0].Feed.Na);
            Assert.True(ex2.PermeateTDS_ppm < ex1.PermeateTDS_ppm / 5, "the second pass desalts the first pass's permeate");
            Assert.True(ex2.FeedPressure_psi < ex1.FeedPressure_psi);
        }

        public void RunFillsReportFiguresAndKeepsTheEnteredPermeate()
        {
            ucProjectBox box = Selected;
            Project p = box._Project;
            enterSeawaterDesign(p);
            double entered = p.passList[0].PermeateFlow = Q_Conversion.flowChangeForSave(100, p.nowUnit.Flow);
            run(box);
            run(box);

            Assert.Equal(entered, p.passList[0].PermeateFlow);
            var f = new frmExcelExport();
            f.setProjectData(p);
            f.txtPath.Text = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "qpluscalc-" + Guid.NewGuid().ToString("N") + ".xlsx");
            f.btnExcel_Click(null, EventArgs.Empty);
            GemBox.Spreadsheet.ExcelWorksheet ws = GemBox.Spreadsheet.ExcelFile.Load(f.txtPath.Text).Worksheets[0];
            System.IO.File.Delete(f.txtPath.Text);
            var rows = Enumerable.Range(0, 100).Select(r => Enumerable.Range(0, 6).Select(c => ws.Cells[r, c].Value).ToArray()).ToList();
            near(p.passExportList[0].Feedsalinity_ppm, (double)rows.First(r => "TDS".Equals(r[0]))[3]);
            object[] op = rows.First(r => r[0] is string s && s.StartsWith("Osmotic pressure"));
            Assert.True((double)op[5] > (double)op[3] * 1.5, "concentrate osmotic pressure " + op[5]);
            Assert.InRange((double)rows.First(r => "CaSO4 (%)".Equals(r[0]))[2], 1, 100);
        }

        /// <summary>Design Tools, Compaction: the maximum temperature set through its button, then the correction ticked.</summary>
        public void CompactionComputedForARunDesign()
        {
            ucProjectBox box = Selected;
            enterSeawaterDesign(box._Project);
            run(box);
            var compaction = Field<frmCompactionCalculation>(box, "_windowCompaction");
            var maxTemp = Field<frmMaxTempConfig>(box, "_windowMaxTempConfig");
            Timer t = new Timer { Interval = 50 }, t2 = new Timer { Interval = 50 };
            t2.Tick += (s, e) => { t2.Stop(); maxTemp.Controls.Find("txtMaxTemp", true)[0].Text = "40"; ((Button)maxTemp.Controls.Find("btnSave", true)[0]).PerformClick(); };
            t.Tick += (s, e) => { t.Stop(); t2.Start(); compaction.btnMaxTemp.PerformClick(); compaction.chkCorrection.Checked = true; compaction.Close(); };
            t.Start();
            box.showCompaction();

            Assert.Equal(40, box._Project.DesignCondition.maxTemperature);
            var m = System.Text.RegularExpressions.Regex.Match(compaction.lblResult.Text, @"Pass 1: feed pressure ([\d.]+) \w+, with compaction ([\d.]+)");
            Assert.True(m.Success, compaction.lblResult.Text);
            Assert.InRange(double.Parse(m.Groups[2].Value) - double.Parse(m.Groups[1].Value), 0.5, 10);
        }

        frmBatchCalculation openBatch(ucProjectBox box)
        {
            box._Project.fileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "qpluscalc-" + Guid.NewGuid().ToString("N") + ".qplus");
            box._Project.SaveFile(box._Project.fileName);
            var form = Field<frmBatchCalculation>(box, "_windowBatchCalculation");
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) => { t.Stop(); batchJob(form); form.Close(); };
            t.Start();
            Click(box, "btnBatchCalculation_Click");
            System.IO.File.Delete(box._Project.fileName);
            return form;
        }

        Action<frmBatchCalculation> batchJob;

        public void BatchNormalCaseGivesOneRowPerTemperature()
        {
            ucProjectBox box = Selected;
            enterSeawaterDesign(box._Project);
            DataGridView grid = null;
            batchJob = form =>
            {
                ucBatchCalculation_NormalCase uc = Field<ucBatchCalculation_NormalCase>(form, "ucNormalCase");
                Field<RadioButton>(uc, "radioTemp").Checked = true;
                Field<TextEdit>(uc, "txtTemp1").EditValue = "15";
                Field<TextEdit>(uc, "txtTemp2").EditValue = "35";
                Field<TextEdit>(uc, "txtTemp3").EditValue = "10";
                Click(form, "btnCalculate_Click");
                grid = Field<DataGridView>(form, "gridResult");
            };
            openBatch(box);

            Assert.Equal(3, grid.Rows.Count);
            double[] pressure = grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToDouble(r.Cells[5].Value)).ToArray();
            Assert.Equal(new object[] { 15.0, 25.0, 35.0 }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value).ToArray());
            // The inputs not swept keep the design's values.
            Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(8.0, r.Cells[2].Value));
            // Warmer water flows more easily: the pressure falls as the temperature rises.
            Assert.True(pressure[0] > pressure[1] && pressure[1] > pressure[2], string.Join(",", pressure));
        }

        public void BatchSpecificCaseGivesOneRowPerCase()
        {
            ucProjectBox box = Selected;
            enterSeawaterDesign(box._Project);
            for (int i = 0; i < 7; i++)
            {
                box._Project.batchCalculation.SpecificCase[i].FeedTemperature = 25;
                box._Project.batchCalculation.SpecificCase[i].FeedpH = 8;
                box._Project.batchCalculation.SpecificCase[i].MembraneAge_1stPass = i;
                box._Project.batchCalculation.SpecificCase[i].FlowParameter_1stPass = 634000;
            }
            DataGridView grid = null;
            batchJob = form =>
            {
                Field<RadioButton>(form, "rdoSpecific").Checked = true;
                Click(form, "btnCalculate_Click");
                grid = Field<DataGridView>(form, "gridResult");
            };
            openBatch(box);

            Assert.Equal(7, grid.Rows.Count);
            double[] tds = grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToDouble(r.Cells[7].Value)).ToArray();
            // Older membranes pass more salt.
            for (int i = 1; i < 7; i++) Assert.True(tds[i] > tds[i - 1], string.Join(",", tds));
        }

        public void CheckedInputsGiveTheirMessage()
        {
            ucProjectBox box = Selected;
            enterSeawaterDesign(box._Project);
            box._Project.passList[0].Recovery = 120;
            run(box);
            box._Project.passList[0].Recovery = 45;
            box._Project.passList[0].StageList[0].NumberOfVessels = 1;
            run(box);

            Assert.Equal(new[] { "Pass 1: the recovery must lie between 0 and 100 %." }, _messages.Take(1));
            Assert.Equal(2, _messages.Count);
            Assert.StartsWith("Pass 1: the recovery of 45 % needs a feed pressure above", _messages[1]);
            Assert.False(Field<CButton>(box, "btnDesignExport").Enabled);
        }
    }
}
