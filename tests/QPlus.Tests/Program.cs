using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

// The scenarios share the data files beside the program, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QPlus.Tests
{
    /// <summary>
    /// Runs one scenario of <see cref="Scenarios"/> on an STA thread: QPlus finds its language
    /// and data files through Application.StartupPath, the folder of the started executable.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Exception failure = null;
            var t = new Thread(() =>
            {
                try
                {
                    using (var s = new Scenarios())
                        typeof(Scenarios).GetMethod(args[0]).Invoke(s, null);
                }
                catch (TargetInvocationException e) { failure = e.InnerException; }
                catch (Exception e) { failure = e; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            if (failure == null) return 0;
            Console.Error.WriteLine(failure);
            return 1;
        }
    }

    public class QPlusTests
    {
        static void Run(string scenario)
        {
            // CodeBase, not Location: the runner may run a shadow copy, away from QPlus.exe and its files.
            string exe = new Uri(typeof(Program).Assembly.CodeBase).LocalPath;
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + scenario)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(exe),
            };
            using (Process p = Process.Start(start))
            {
                p.OutputDataReceived += (s, e) => { };
                p.BeginOutputReadLine();
                string err = p.StandardError.ReadToEnd();
                Assert.True(p.WaitForExit(60000), scenario + " did not finish");
                Assert.True(p.ExitCode == 0, err);
            }
        }

        [Fact] public void MainWindowOpensWithMenuTabsAndBottomProjectList() => Run(nameof(MainWindowOpensWithMenuTabsAndBottomProjectList));
        [Fact] public void NewProjectOpensBesideTheFirstAndTheBottomListSwitchesBetweenThem() => Run(nameof(NewProjectOpensBesideTheFirstAndTheBottomListSwitchesBetweenThem));
        [Fact] public void DesignInputsComputeFeedAndConcentrateFromPermeateAndRecovery() => Run(nameof(DesignInputsComputeFeedAndConcentrateFromPermeateAndRecovery));
        [Fact] public void SavedProjectOpensAgainWithItsInputsAndCaseAsSavesANumberedCopy() => Run(nameof(SavedProjectOpensAgainWithItsInputsAndCaseAsSavesANumberedCopy));
        [Fact] public void ScalingControlSaveWritesIntoTheProject() => Run(nameof(ScalingControlSaveWritesIntoTheProject));
        [Fact] public void SystemConfigurationShowsTheProjectAndWritesEditsBack() => Run(nameof(SystemConfigurationShowsTheProjectAndWritesEditsBack));
        [Fact] public void ChoosingALanguageChangesTheWindowTexts() => Run(nameof(ChoosingALanguageChangesTheWindowTexts));
        [Fact] public void SetToOriginRestoresTheDataFilesFromDefaultDatas() => Run(nameof(SetToOriginRestoresTheDataFilesFromDefaultDatas));
    }
}
