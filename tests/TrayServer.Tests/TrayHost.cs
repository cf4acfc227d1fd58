using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TrayServer.Tests
{
    /// <summary>
    /// xvfb-run mono TrayServer.exe in a folder and a PID namespace of its own (so no other running
    /// tray server meets its single-instance check); a recorder stands in for the browser. With
    /// secondStart the same namespace starts the program once more when SecondStart() is called.
    /// With tray a system tray (trayer) runs on the display before the program, and the display
    /// is written to the file x11 for xdotool.
    /// </summary>
    public sealed class TrayHost : IDisposable
    {
        /// <summary>
        /// Where xvfb-run -a starts looking for a free display. Its X server takes a display whose lock names a process
        /// that its PID namespace cannot see, so hosts started at the same time must not look from the same number.
        /// </summary>
        private static int FirstDisplay() { lock (Displays) return Displays.Next(1000, 60000); }
        private static readonly Random Displays = new Random(Guid.NewGuid().GetHashCode());

        public static readonly string Exe = Environment.GetEnvironmentVariable("TAS_EXE") ?? Path.GetFullPath(Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, "../../../../../TrayServer/bin",
            Path.GetFileName(Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'))), "net48/TrayServer.exe"));

        public static readonly string RepoWeb = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../TrayServer/web"));

        private readonly Process _process;
        public string Dir { get; } = Path.Combine(Path.GetTempPath(), "traytest" + Guid.NewGuid().ToString("N"));
        public HttpClient Http { get; } = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(20) };
        public string Output => _output.ToString();
        private readonly StringBuilder _output = new StringBuilder();

        public TrayHost(string arguments, bool secondStart = false, bool waitForServer = true, bool tray = false)
        {
            Directory.CreateDirectory(Path.Combine(Dir, "web"));
            File.WriteAllText(Path.Combine(Dir, "browser"), "#!/bin/sh\necho \"$@\" >> " + Dir + "/open.log\n");
            Process.Start("chmod", "+x " + Dir + "/browser").WaitForExit();
            var program = "mono " + Exe;
            if (tray)
            {
                File.WriteAllText(Path.Combine(Dir, "tray.sh"), "printf '%s\\n%s\\n' \"$DISPLAY\" \"$XAUTHORITY\" > x11\n"
                    + "until xdotool getdisplaygeometry > /dev/null 2>&1; do sleep 0.1; done\n"
                    + "trayer --edge top --align left --widthtype pixel --width 64 --heighttype pixel --height 32 &\n"
                    + "until xdotool search --onlyvisible --name '^panel$' > /dev/null 2>&1; do sleep 0.1; done\n"
                    + "exec " + program + " \"$@\"\n");
                program = "sh tray.sh";
            }
            var start = $"xvfb-run -n {FirstDisplay()} -a {program} {arguments}";
            var script = secondStart
                ? $"{start} & while [ ! -f second ]; do sleep 0.2; done; {start} > second.out 2>&1; touch second.done; wait"
                : start;
            var info = new ProcessStartInfo("unshare", $"-pf --kill-child --mount-proc sh -c \"{script.Replace("\"", "\\\"")}\"")
            {
                UseShellExecute = false,
                WorkingDirectory = Dir,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            info.EnvironmentVariables["HOME"] = Dir;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Dir, ".config");
            info.EnvironmentVariables["BROWSER"] = Path.Combine(Dir, "browser");
            _process = Process.Start(info);
            _process.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.ErrorDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            if (waitForServer)
            {
                // The program opens the browser on its start page once the server listens.
                if (!WaitFor(() => OpenedPages.Length > 0, 60))
                {
                    var output = Output;
                    Dispose();
                    throw new InvalidOperationException("The tray server did not start: " + output);
                }
                Http.BaseAddress = new Uri(new Uri(OpenedPages[0]).GetLeftPart(UriPartial.Authority) + "/");
            }
        }

        public string[] OpenedPages => File.Exists(Path.Combine(Dir, "open.log")) ? File.ReadAllLines(Path.Combine(Dir, "open.log")) : new string[0];

        public string Log => File.ReadAllText(Path.Combine(Dir, "tas.log"));

        public bool HasExited => _process.WaitForExit(0);

        /// <summary>
        /// Starts the program a second time beside the first; true once that one has ended.
        /// </summary>
        public bool SecondStart(int seconds)
        {
            File.WriteAllText(Path.Combine(Dir, "second"), "");
            return WaitFor(() => File.Exists(Path.Combine(Dir, "second.done")), seconds);
        }

        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (var i = 0; i < seconds * 5; i++)
            {
                if (condition()) return true;
                Thread.Sleep(200);
            }
            return condition();
        }

        public string Login(string login)
        {
            var answer = Http.PostAsync("api/logging/connect", new StringContent(login)).Result;
            return Newtonsoft.Json.JsonConvert.DeserializeObject<string>(answer.Content.ReadAsStringAsync().Result);
        }

        public HttpResponseMessage PostSession(string route, string sessionId)
        {
            var body = "{\"SessionId\":\"" + sessionId + "\"}";
            return Http.PostAsync(route, new StringContent(body, Encoding.UTF8, "application/json")).Result;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Http.Dispose();
            try { if (!_process.HasExited) _process.Kill(); } catch (Exception) { }
            _process.WaitForExit(5000);
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }
    }
}
