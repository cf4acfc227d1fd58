using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace DcpDhcp.Tests
{
    /// <summary>
    /// A veth pair: one end in the network namespace hostNs, the other in a network namespace of its own,
    /// where the peer programs run. No packet leaves the pair; Dispose removes all.
    /// </summary>
    public sealed class Netns : IDisposable
    {
        // CodeBase, not Location: the runner may load a shadow copy of this assembly.
        public static readonly string Dir = Path.GetDirectoryName(new Uri(typeof(Netns).Assembly.CodeBase).LocalPath);
        private readonly List<Process> _peers = new List<Process>();
        private readonly string _ipHost;

        public string Name { get; }
        public string HostInterface { get; }
        public string PeerInterface { get; }
        public ConcurrentQueue<string> PeerLog { get; } = new ConcurrentQueue<string>();

        public Netns(string tag, string hostNs)
        {
            int pid = Process.GetCurrentProcess().Id;
            Name = tag + pid;
            HostInterface = tag + "h" + pid;
            PeerInterface = tag + "p" + pid;
            _ipHost = $"-n {hostNs} ";
            try
            {
                Ip($"netns add {Name}");
                Ip($"{_ipHost}link add {HostInterface} type veth peer name {PeerInterface} netns {Name}");
                Ip($"{_ipHost}link set {HostInterface} up");
                Ip($"-n {Name} link set {PeerInterface} up");
                Ip($"-n {Name} link set lo up");
                for (var i = 0; i < 50 && !Ip($"{_ipHost}link show dev {HostInterface}").Contains("state UP"); i++)
                    Thread.Sleep(100);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// Starts a program in the namespace and keeps its output lines in PeerLog.
        /// </summary>
        public void StartPeer(string program, string args)
        {
            var peer = Process.Start(new ProcessStartInfo("ip", $"netns exec {Name} {program} {args}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            peer.OutputDataReceived += (s, e) => { if (e.Data != null) PeerLog.Enqueue(e.Data); };
            peer.ErrorDataReceived += (s, e) => { if (e.Data != null) PeerLog.Enqueue(e.Data); };
            peer.BeginOutputReadLine();
            peer.BeginErrorReadLine();
            _peers.Add(peer);
        }

        public bool WaitFor(Func<string, bool> line, int ms = 10000)
        {
            for (var i = 0; i < ms / 50; i++, Thread.Sleep(50))
                if (PeerLog.Any(line))
                    return true;
            return false;
        }

        public static string Ip(string args) => Run("ip", args);

        public static string Run(string program, string args)
        {
            using (var p = Process.Start(new ProcessStartInfo(program, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                var output = p.StandardOutput.ReadToEndAsync();
                var error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException($"{program} {args}: {error}");
                return output.Result;
            }
        }

        public void Dispose()
        {
            foreach (var peer in _peers)
                try { if (!peer.HasExited) peer.Kill(); } catch { }
            try { Ip($"{_ipHost}link del {HostInterface}"); } catch { }
            try { Ip($"netns del {Name}"); } catch { }
        }
    }
}
