using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using GemBox.Spreadsheet;
using QPlus;
using QPlusLib;
using Xunit;

namespace QPlusReports.Tests
{
    public class ReportTests
    {
        /// <summary>Runs a scenario in a mono process started from the output folder, QPlus's StartupPath.</summary>
        static void Run(string scenario)
        {
            string exe = new Uri(typeof(ReportTests).Assembly.CodeBase).LocalPath;
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + scenario)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(exe),
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(start))
            {
                p.OutputDataReceived += (s, e) => { };
                p.BeginOutputReadLine();
                string err = p.StandardError.ReadToEnd();
                Assert.True(p.WaitForExit(60000), scenario + " did not finish");
                Assert.True(p.ExitCode == 0, err);
            }
        }

        [Fact] public void DesignExportWritesAWorkbookThatReadsBackAndADetailedPdf() => Run(nameof(Scenarios.DesignExport));
        [Fact] public void SummaryShowsRunResultsAndLeavesOutTheDetailSections() => Run(nameof(Scenarios.SummaryWithResults));
    }

    public static class Scenarios
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string dir = Path.Combine(Path.GetTempPath(), "qplus-report-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                typeof(Scenarios).GetMethod(args[0]).Invoke(null, new object[] { dir });
                return 0;
            }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); return 1; }
            finally { Directory.Delete(dir, true); }
        }

        static Project NewProject()
        {
            var p = new Project();
            p.defaultSetup();
            p.ProjectName = "Plant A";
            return p;
        }

        /// <summary>Rows of the first sheet as (column 0 text, row cells).</summary>
        static List<object[]> Rows(string file)
        {
            ExcelWorksheet ws = ExcelFile.Load(file).Worksheets[0];
            var rows = new List<object[]>();
            for (int r = 0; r < 200; r++)
                rows.Add(Enumerable.Range(0, 11).Select(c => ws.Cells[r, c].Value).ToArray());
            return rows;
        }

        static void Check(bool ok, string what) { if (!ok) throw new Exception(what); }

        public static void DesignExport(string dir)
        {
            Project p = NewProject();
            p.passList[0].RecirculationInfo.UseRecirculation = true;
            p.passList[0].RecirculationInfo.Concentrate = 50;
            var f = new frmExcelExport();
            f.setProjectData(p);
            f.txtPath.Text = Path.Combine(dir, "design.xlsx");
            f.btnExcel_Click(null, EventArgs.Empty);

            List<object[]> rows = Rows(f.txtPath.Text);
            Check(rows.Any(r => "Project".Equals(r[0]) && "Plant A".Equals(r[1])), "project name row");
            double feed = Math.Round(Q_Conversion.flowChangeForPrint(p.passList[0].FeedFlow, p.nowUnit.Flow), 2);
            Check(rows.Any(r => "Pass 1".Equals(r[0]) && r[1] is double d && d == feed), "pass 1 feed " + feed);
            Check(rows.Any(r => "Stage 1".Equals(r[0]) && r[1] is double v && v == p.passList[0].StageList[0].NumberOfVessels), "stage 1 vessels");
            Check(rows.Any(r => r[0] is string s && s.EndsWith("Water Analysis")), "water analysis section");
            Check(rows.Any(r => r[1] is double c && c == 50 && "Pass 1".Equals(r[3])), "concentrate recirculation back to pass 1");

            f.btnPdf_Click(null, EventArgs.Empty);
            byte[] pdf = File.ReadAllBytes(Path.Combine(dir, "Plant A.pdf"));
            Check(System.Text.Encoding.ASCII.GetString(pdf, 0, 5) == "%PDF-", "pdf header");
        }

        public static void SummaryWithResults(string dir)
        {
            Project p = NewProject();
            var e = new ProjectExportData { FeedFlow_gpd = 100000, PermeateFlow_gpd = 45000, ConcentrateFlow_gpd = 55000, Recovery = 45, FeedPressure_psi = 800 };
            e.stageTableList.Add(new StageTable { stageNumber = 1, RoFeedFlow_gpd = 100000, ROFeedFlowList = { 12000 }, PermeateFlowList = { 1500 } });
            p.passExportList.Clear();
            p.passExportList.Add(e);

            List<object[]> rows = Rows(new ReportExcelSave().exportSummaryToExcel(p, dir));
            object[] pass1 = rows.First(r => "Pass 1".Equals(r[0]));
            Check((double)pass1[1] == Math.Round(Q_Conversion.flowChangeForPrint(100000, p.nowUnit.Flow), 2), "run feed flow");
            Check((double)pass1[6] == Math.Round(Q_Conversion.pressureChangeForPrint(800, p.nowUnit.Pressure), 2), "run feed pressure");
            Check(rows.Any(r => "Stage 1".Equals(r[0]) && r[4] is double), "stage result flow");
            Check(!rows.Any(r => r[0] is string s && (s.EndsWith("Within Vessels") || s.EndsWith("Water Analysis"))), "summary holds no detail sections");
        }
    }
}
