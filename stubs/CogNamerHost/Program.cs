// Stand-in for a device host program: runs the CogNamer server on every usable interface and does the
// host's part of the protocol (answer Identify with Hello, answer IPAssign/Restart/Flash/FactoryReset,
// announce Bootup and Hello). Start: mono CogNamerHost.exe --port 5353 --hostname cam-1 [--user u --password p] [--bootup]
// Stdin commands: "hello" broadcasts a Hello on each interface; end of input stops the host.
using System;
using System.Linq;
using System.Net;
using Cognex.DataMan.CogNamer.Common;
using Cognex.DataMan.CogNamer.Logging;
using Cognex.DataMan.CogNamer.Server;

namespace CogNamerHost
{
    public static class Program
    {
        private const int DeviceType = 1;
        private const int ProductId = 100;

        private static CogNamerServer _server;
        private static string _hostName = Environment.MachineName;
        private static string _userName;
        private static string _password;

        public static int Main(string[] args)
        {
            var port = 0;
            var bootup = false;
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--hostname": _hostName = args[++i]; break;
                    case "--user": _userName = args[++i]; break;
                    case "--password": _password = args[++i]; break;
                    case "--bootup": bootup = true; break;
                    default: Console.Error.WriteLine("Unknown option " + args[i]); return 2;
                }
            }

            if (port <= 0)
            {
                Console.Error.WriteLine("Usage: CogNamerHost --port N [--hostname name] [--user u --password p] [--bootup]");
                return 2;
            }

            CogNamerEnvironment.Logger = new ConsoleLogger(LogLevel.Warning);
            _server = new CogNamerServer(new SocketLayer(port, new NetworkInterfaceManager(null), CogNamerEnvironment.RunningOnLinux), new PacketProcessorManager());
            _server.PacketArrived += OnPacketArrived;
            _server.Start();

            foreach (var networkInterface in _server.AvailableNetworkInterfaces)
            {
                Console.WriteLine($"READY {networkInterface.Name} {networkInterface.IpAddress} {networkInterface.MacAddress}");
                if (bootup)
                {
                    _server.BroadcastBootupPacket(networkInterface, DeviceType, "Stand-in", "CogNamer host stand-in", "1.0", "SN-" + _hostName, _hostName, ProductId, new ServicesList { "cognamer" });
                }
            }
            Console.WriteLine("READY");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "hello")
                {
                    foreach (var networkInterface in _server.AvailableNetworkInterfaces)
                    {
                        Console.WriteLine("SENT Hello " + Announce(networkInterface, null, true));
                    }
                }
            }

            _server.Dispose();
            return 0;
        }

        private static bool Announce(NetworkInterfaceInfo networkInterface, IPAddress target, bool broadcast)
        {
            var services = new ServicesList { "cognamer" };
            return broadcast
                ? _server.BroadcastHelloPacket(networkInterface, true, DeviceType, "Stand-in", "CogNamer host stand-in", "1.0", "SN-" + _hostName, _hostName, ProductId, services)
                : _server.SendUnicastHelloPacket(target, DeviceType, "Stand-in", "CogNamer host stand-in", "1.0", "SN-" + _hostName, _hostName, ProductId, networkInterface, services);
        }

        private static void OnPacketArrived(object sender, CogNamerPacketArrivedEventArgs e)
        {
            var info = e.PacketInfo;
            var packet = info.Packet;
            // A device answers after some milliseconds. An earlier answer can reach the sender's temporary
            // broadcast socket, bound to the same address and port, before that socket is closed (a loaded
            // sender took 20 ms to close it), and the sender's retries wait on the first request's window only.
            System.Threading.Thread.Sleep(100);
            Console.WriteLine($"RECEIVED {packet.Command} {info.AddressingType} from {info.SenderEndPoint} host {packet.ExtractHostName()}");

            switch (packet.Command)
            {
                case CommandType.Identify:
                    var wantedName = packet.ExtractHostName();
                    if (wantedName.Length == 0 || wantedName == _hostName)
                    {
                        Announce(info.SourceInterface, info.SenderEndPoint.Address, packet.Flags.HasFlag(FlagType.Broadcast));
                    }
                    break;
                case CommandType.IPAssign:
                case CommandType.Restart:
                case CommandType.FactoryReset:
                    var credentials = packet.FindRecord(RecordType.Credentials) as CredentialsRecord;
                    var allowed = _userName == null || (credentials != null && credentials.UserName == _userName && credentials.Password == _password);
                    if (allowed && packet.Command == CommandType.IPAssign)
                    {
                        var settings = packet.FindRecord(RecordType.NetworkSettings) as NetworkSettingsRecord;
                        Console.WriteLine($"IPASSIGN dhcp={settings?.IsDhcpEnabled} ip={packet.ExtractIPAddress()} mask={settings?.SubnetMask} host={packet.ExtractHostName()}");
                    }
                    _server.SendSimpleResponse(info, allowed ? ErrorCode.Success : ErrorCode.InvalidPassword);
                    break;
                case CommandType.Flash:
                    _server.SendSimpleResponse(info, ErrorCode.Success);
                    break;
            }
        }
    }
}
