using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Cognex.DataMan.CogNamer.Common;
using Cognex.DataMan.CogNamer.Logging;
using Cognex.DataMan.CogNamer.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CogNamer.Tests
{
    /// <summary>
    /// This process's CogNamer server on the root end of a veth pair, and the host stand-in (device
    /// "cam-dev", user admin/secret) running in the namespace at the other end.
    /// </summary>
    public sealed class PeerFixture : IDisposable
    {
        public const int Port = 47311;
        public const string HostName = "cam-dev";

        private readonly ConcurrentQueue<PacketInfo> _arrived = new ConcurrentQueue<PacketInfo>();
        private readonly ConcurrentQueue<string> _hostOutput = new ConcurrentQueue<string>();

        public PeerFixture()
        {
            CogNamerEnvironment.Logger = new ConsoleLogger(LogLevel.Error);
            Veth = new VethPair();
            try
            {
                Start();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        private void Start()
        {
            Server = new CogNamerServer(new SocketLayer(Port, new NetworkInterfaceManager(null), true), new PacketProcessorManager());
            Server.PacketArrived += (s, e) => _arrived.Enqueue(e.PacketInfo);
            Server.Start();
            Interface = Server.AvailableNetworkInterfaces.Single(i => i.Name == Veth.RootEnd);

            Host = Veth.Start("mono", $"{VethPair.HostExe} --port {Port} --hostname {HostName} --user admin --password secret --bootup");
            Host.OutputDataReceived += (s, e) => { if (e.Data != null) _hostOutput.Enqueue(e.Data); };
            Host.BeginOutputReadLine();
            var ready = WaitForHostLine(l => l.StartsWith("READY ")).Split(' ');
            HostMac = PhysicalAddress.Parse(ready[3]);
            WaitForHostLine(l => l == "READY");
        }

        public VethPair Veth { get; }
        public CogNamerServer Server { get; private set; }
        public NetworkInterfaceInfo Interface { get; private set; }
        public Process Host { get; private set; }
        public PhysicalAddress HostMac { get; private set; }

        public PacketInfo WaitForPacket(Func<PacketInfo, bool> match) => WaitFor(_arrived, match, "packet");

        public string WaitForHostLine(Func<string, bool> match) => WaitFor(_hostOutput, match, "host output");

        private static T WaitFor<T>(ConcurrentQueue<T> queue, Func<T, bool> match, string what)
        {
            var deadline = Environment.TickCount + 15000;
            while (Environment.TickCount < deadline)
            {
                var found = queue.FirstOrDefault(match);
                if (found != null)
                {
                    return found;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("No matching " + what + ": " + string.Join(" | ", queue));
        }

        public void Dispose()
        {
            if (Host != null)
            {
                Host.StandardInput.Close();
                if (!Host.WaitForExit(5000))
                {
                    Host.Kill();
                }
            }
            Server?.Dispose();
            Veth.Dispose();
        }
    }
}
