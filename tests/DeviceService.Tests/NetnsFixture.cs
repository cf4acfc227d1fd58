using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace DeviceService.Tests
{
    /// <summary>
    /// Two network namespaces joined by a veth pair: the device stand-ins in one (IbtpDevice with
    /// three devices, MtxpDevice with its web services as device 1), the caller in the other. No
    /// packet leaves them; Dispose removes both.
    /// </summary>
    public sealed class NetnsFixture : IDisposable
    {
        // CodeBase, not Location: the runner may load a shadow copy of this assembly.
        private static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(NetnsFixture).Assembly.CodeBase).LocalPath);
        private readonly string _hostNs = "devsh" + Process.GetCurrentProcess().Id;
        private readonly string _deviceNs = "devsd" + Process.GetCurrentProcess().Id;
        private Process _device;
        private Process _mtxp;

        public ConcurrentQueue<string> DeviceLog { get; } = new ConcurrentQueue<string>();

        public NetnsFixture()
        {
            try { Setup(); }
            catch { Dispose(); throw; }
        }

        private void Setup()
        {
            var hostIf = "dsh" + Process.GetCurrentProcess().Id;
            var deviceIf = "dsd" + Process.GetCurrentProcess().Id;
            Ip($"netns add {_hostNs}");
            Ip($"netns add {_deviceNs}");
            Ip($"link add {hostIf} netns {_hostNs} type veth peer name {deviceIf} netns {_deviceNs}");
            Ip($"-n {_hostNs} addr add 198.18.7.1/24 dev {hostIf}");
            Ip($"-n {_deviceNs} addr add 198.18.7.11/24 dev {deviceIf}");
            Ip($"-n {_deviceNs} addr add 198.18.7.12/24 dev {deviceIf}");
            foreach (var (ns, dev) in new[] { (_hostNs, hostIf), (_deviceNs, deviceIf), (_hostNs, "lo"), (_deviceNs, "lo") })
                Ip($"-n {ns} link set {dev} up");

            _device = Start(_deviceNs, Path.Combine(Dir, "IbtpDevice.exe"), Path.Combine(Dir, "devices.txt"));
            Log(_device);
            _mtxp = Start(_deviceNs, Path.Combine(Dir, "MtxpDevice.exe"), "--address 198.18.7.11 --port 58554 --password secret --http http://198.18.7.11:80/");
            Log(_mtxp);
            for (var i = 0; i < 100 && !(DeviceLog.Contains("ready 3 devices on port 58553") && DeviceLog.Any(l => l.StartsWith("MTXP device web"))); i++)
                Thread.Sleep(100);
            // Until the veth carrier is up the interface reports Down and the code skips it.
            for (var i = 0; i < 50 && !Ip($"-n {_hostNs} link show dev {hostIf}").Contains("state UP"); i++)
                Thread.Sleep(100);
        }

        private void Log(Process p)
        {
            p.OutputDataReceived += (s, e) => { if (e.Data != null) DeviceLog.Enqueue(e.Data); };
            p.ErrorDataReceived += (s, e) => { if (e.Data != null) DeviceLog.Enqueue(e.Data); };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
        }

        /// <summary>
        /// Runs DeviceService.Tests.exe JOB in the callers' namespace and returns its output lines.
        /// </summary>
        public string[] RunJob(string job)
        {
            using (var p = Start(_hostNs, Path.Combine(Dir, "DeviceService.Tests.exe"), job))
            {
                var output = p.StandardOutput.ReadToEndAsync();
                var error = p.StandardError.ReadToEndAsync();
                if (!p.WaitForExit(120000)) p.Kill();
                return (output.Result + error.Result).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        private static Process Start(string ns, string exe, string args)
        {
            var info = new ProcessStartInfo("ip", $"netns exec {ns} mono {exe} {args}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            return Process.Start(info);
        }

        private static string Ip(string args)
        {
            using (var p = Process.Start(new ProcessStartInfo("ip", args) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new InvalidOperationException("ip " + args + " failed");
                return output;
            }
        }

        public void Dispose()
        {
            foreach (var p in new[] { _device, _mtxp })
                try { p?.Kill(); p?.WaitForExit(5000); } catch (InvalidOperationException) { }
            // Removing the namespaces also removes the veth pair.
            foreach (var ns in new[] { _hostNs, _deviceNs })
                try { Ip($"netns delete {ns}"); } catch (InvalidOperationException) { }
        }
    }
}
