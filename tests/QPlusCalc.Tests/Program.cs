using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

// The scenarios share the data files beside the program, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QPlusCalc.Tests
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

    public class QPlusCalcTests
    {
        static void Run(string scenario)
        {
            string exe = new Uri(typeof(Program).Assembly.CodeBase).LocalPath;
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
                Assert.True(p.WaitForExit(120000), scenario + " did not finish");
                Assert.True(p.ExitCode == 0, err);
            }
        }

        [Fact] public void OnePassSeawaterDesignGivesElementAndPassResultsAndWarnings() => Run(nameof(OnePassSeawaterDesignGivesElementAndPassResultsAndWarnings));
        [Fact] public void TwoPassDesignWithPermeateSplitAndRecirculation() => Run(nameof(TwoPassDesignWithPermeateSplitAndRecirculation));
        [Fact] public void BatchNormalCaseGivesOneRowPerTemperature() => Run(nameof(BatchNormalCaseGivesOneRowPerTemperature));
        [Fact] public void BatchSpecificCaseGivesOneRowPerCase() => Run(nameof(BatchSpecificCaseGivesOneRowPerCase));
        [Fact] public void CheckedInputsGiveTheirMessage() => Run(nameof(CheckedInputsGiveTheirMessage));
    }
}
