using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace CogNamer.Tests
{
    /// <summary>
    /// A veth pair made by the test: one end (RootEnd, RootAddress) in this process's namespace, the
    /// other (10.x.y.2/24) in a network namespace of its own. Dispose removes both.
    /// </summary>
    public sealed class VethPair : IDisposable
    {
        private static int _count;

        public VethPair()
        {
            var id = Process.GetCurrentProcess().Id % 100000;
            var n = Interlocked.Increment(ref _count);
            Namespace = $"cnt{id}n{n}";
            RootEnd = $"cnr{id}n{n}";
            var peerEnd = $"cnp{id}n{n}";
            // A subnet no route of this namespace uses yet.
            var third = (id * 7 + n) % 250;
            while (RunIp($"route show 10.213.{third}.0/24").Trim().Length > 0)
            {
                third = (third + 1) % 250;
            }
            var subnet = $"10.213.{third}";
            RootAddress = subnet + ".1";
            PeerAddress = subnet + ".2";

            try
            {
                Create(peerEnd, subnet);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        private void Create(string peerEnd, string subnet)
        {
            Ip($"netns add {Namespace}");
            Ip($"link add {RootEnd} type veth peer name {peerEnd}");
            Ip($"link set {peerEnd} netns {Namespace}");
            Ip($"addr add {RootAddress}/24 broadcast {subnet}.255 dev {RootEnd}");
            Ip($"-n {Namespace} addr add {PeerAddress}/24 broadcast {subnet}.255 dev {peerEnd}");
            Ip($"-n {Namespace} link set {peerEnd} up");
            Ip($"link set {RootEnd} up");

            // The root end is usable once the kernel reports the link up.
            for (var i = 0; i < 50 && File.ReadAllText($"/sys/class/net/{RootEnd}/operstate").Trim() != "up"; i++)
            {
                Thread.Sleep(100);
            }
        }

        public string Namespace { get; }
        public string RootEnd { get; }
        public string RootAddress { get; }
        public string PeerAddress { get; }

        /// <summary>
        /// Starts a program inside the namespace (ip netns exec also mounts the namespace's /sys).
        /// </summary>
        public Process Start(string program, string arguments)
        {
            return Process.Start(new ProcessStartInfo("ip", $"netns exec {Namespace} {program} {arguments}")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = false
            });
        }

        public void Dispose()
        {
            Ip($"link del {RootEnd}", check: false);
            Ip($"netns del {Namespace}", check: false);
        }

        public static void Ip(string arguments, bool check = true)
        {
            RunIp(arguments, check);
        }

        private static string RunIp(string arguments, bool check = true)
        {
            using (var process = Process.Start(new ProcessStartInfo("ip", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (check && process.ExitCode != 0)
                {
                    throw new InvalidOperationException($"ip {arguments}: {error.Result}");
                }
                return output;
            }
        }

        public static string HostExe => Path.Combine(Path.GetDirectoryName(typeof(VethPair).Assembly.Location), "CogNamerHost.exe");
    }
}
