using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

// The scenarios share the data files beside the program, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QPlusScenarioRunner
{
    /// <summary>
    /// The QPlus test projects are executables: each test starts its own project's executable on one
    /// scenario of its Scenarios class (name, then its string arguments), run on an STA thread.
    /// QPlus finds its language and data files through Application.StartupPath, the folder of the
    /// started executable.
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
                    Type scenarios = typeof(Program).Assembly.GetTypes().Single(x => x.Name == "Scenarios");
                    using (var s = (IDisposable)Activator.CreateInstance(scenarios))
                        scenarios.GetMethod(args[0]).Invoke(s, args.Skip(1).ToArray());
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

        /// <summary>Runs one scenario in its own process; a failing scenario fails the test with its error.</summary>
        public static void Run(params string[] scenario)
        {
            // CodeBase, not Location: the runner may run a shadow copy, away from QPlus.exe and its files.
            string exe = new Uri(typeof(Program).Assembly.CodeBase).LocalPath;
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", scenario.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(exe),
            };
            // QPlus names its files with backslashes.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(start))
            {
                p.OutputDataReceived += (s, e) => { };
                p.BeginOutputReadLine();
                var err = p.StandardError.ReadToEndAsync();
                bool finished = p.WaitForExit(120000);
                if (!finished) p.Kill();
                Assert.True(finished, scenario[0] + " did not finish: " + err.Result);
                Assert.True(p.ExitCode == 0, err.Result);
            }
        }
    }
}
