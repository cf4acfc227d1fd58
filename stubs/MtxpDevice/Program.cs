// Stand-in for an MTXP gateway device: command-line start.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace MtxpDevice
{
    public static class Program
    {
        /// <summary>
        /// MtxpDevice.exe [--address 127.0.0.1] [--port 58554] [--serial /path/to/pty]
        ///                [--mqtt host:port --group G --secret S --server ID]
        ///                [--gateway-id N] [--name NAME] [--password PW] [--http http://ADDRESS:80/]
        /// </summary>
        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                options[args[i].TrimStart('-')] = args[i + 1];

            var state = new MtxpDeviceState();
            if (options.TryGetValue("gateway-id", out var id))
                state.GatewayId = id.StartsWith("0x") ? Convert.ToUInt32(id.Substring(2), 16) : uint.Parse(id);
            if (options.TryGetValue("name", out var name))
                state.GatewayIdString = name;
            if (options.TryGetValue("password", out var password))
                state.Password = password;

            var server = new MtxpDeviceServer(state);
            if (options.ContainsKey("port") || options.ContainsKey("address") || args.Length == 0)
            {
                var address = IPAddress.Parse(options.TryGetValue("address", out var a) ? a : "127.0.0.1");
                var port = server.ListenTcp(address, int.Parse(options.TryGetValue("port", out var p) ? p : "58554"));
                Console.WriteLine($"MTXP device listening on {address}:{port}");
            }
            if (options.TryGetValue("http", out var http))
            {
                server.ServeHttp(http);
                Console.WriteLine($"MTXP device web services on {http}");
            }
            if (options.TryGetValue("serial", out var serial))
            {
                server.ServeSerial(serial);
                Console.WriteLine($"MTXP device on serial line {serial}");
            }
            if (options.TryGetValue("mqtt", out var broker))
            {
                server.ServeMqtt(broker, options["group"], options["secret"], options["server"]);
                Console.WriteLine($"MTXP device behind MQTT proxy topics on {broker}");
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
