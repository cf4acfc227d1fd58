// IBTP device stand-in: plays one or more IBTP devices on UDP port 58553 (multicast 224.0.5.128 and broadcast), answering scans, set address, wink, resets and GOM reads/writes from the state it keeps; it stands in for real IBTP field devices.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace IbtpDevice
{
    /// <summary>
    /// State of one device: network settings, name and GOM objects keyed by uid and instance.
    /// </summary>
    internal class Device
    {
        public byte[] Mac;
        public IPAddress Ip, Mask, Gateway;
        public string Name;
        public uint FwVersion = 0x03010005;
        public ushort Mode = 500, Typecode = 0x0101, ManufacturerId = 0x0046;
        public uint GatewayId = 0x00104000;
        // Power reset, wink, legacy factory reset, GOM access, network reset; factory reset.
        public byte[] Capabilities = { 0xCD, 0x01, 0x00, 0x00 };
        public Dictionary<string, byte[]> Gom = new Dictionary<string, byte[]>();

        public string MacText => BitConverter.ToString(Mac);

        public static string Key(uint uid, short instance) => $"{uid:X8}/{instance}";
    }

    internal static class Program
    {
        private const int Port = 58553;
        private const uint Cookie = 0x0306135E;
        private static readonly List<Device> Devices = new List<Device>();

        /// <summary>
        /// Usage: IbtpDevice.exe STATEFILE [PORT]. The state file holds lines
        /// "device MAC IP MASK GATEWAY NAME" and, below each device, "gom UID INSTANCE text|hex VALUE".
        /// Each handled request is printed as one line on standard output.
        /// </summary>
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: IbtpDevice.exe STATEFILE [PORT]");
                return 2;
            }
            LoadState(args[0]);
            var port = args.Length > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : Port;

            var udp = new UdpClient();
            udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udp.Client.Bind(new IPEndPoint(IPAddress.Any, port));
            udp.EnableBroadcast = true;
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces().Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback))
            {
                var address = nic.GetIPProperties().UnicastAddresses.Select(a => a.Address).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                if (address == null) continue;
                try { udp.JoinMulticastGroup(IPAddress.Parse("224.0.5.128"), address); }
                catch (SocketException e) { Console.Error.WriteLine($"join on {address}: {e.Message}"); }
            }
            Print($"ready {Devices.Count} devices on port {port}");

            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                var request = udp.Receive(ref from);
                foreach (var reply in Handle(request))
                    udp.Send(reply, reply.Length, from);
            }
        }

        private static void Print(string line)
        {
            Console.Out.WriteLine(line);
            Console.Out.Flush();
        }

        private static void LoadState(string path)
        {
            Device device = null;
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                var parts = line.Split(new[] { ' ' }, 6, StringSplitOptions.RemoveEmptyEntries);
                if (parts[0] == "device")
                {
                    device = new Device
                    {
                        Mac = PhysicalAddress.Parse(parts[1].ToUpperInvariant()).GetAddressBytes(),
                        Ip = IPAddress.Parse(parts[2]),
                        Mask = IPAddress.Parse(parts[3]),
                        Gateway = IPAddress.Parse(parts[4]),
                        Name = parts.Length > 5 ? parts[5] : ""
                    };
                    Devices.Add(device);
                }
                else if (parts[0] == "gom" && device != null)
                {
                    var value = line.Split(new[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);
                    var data = value[3] == "text" ? Encoding.ASCII.GetBytes(value.Length > 4 ? value[4] : "") : ParseHex(value.Length > 4 ? value[4] : "");
                    device.Gom[Device.Key(uint.Parse(value[1], NumberStyles.HexNumber), short.Parse(value[2], CultureInfo.InvariantCulture))] = data;
                }
                else
                    throw new InvalidDataException("bad state line: " + line);
            }
        }

        private static byte[] ParseHex(string hex)
        {
            hex = hex.Replace(" ", "").Replace("-", "");
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        /// <summary>
        /// Returns the replies to one request: a scan is answered by every device, all other
        /// commands only by the device whose MAC the request carries.
        /// </summary>
        private static IEnumerable<byte[]> Handle(byte[] request)
        {
            if (request.Length < 30 || BitConverter.ToUInt32(request, 0) != Cookie || request[5] != 1)
                yield break;

            byte cmd = request[6];
            var mac = request.Skip(20).Take(6).ToArray();
            if (cmd == 1)
            {
                Print("scan");
                foreach (var d in Devices)
                    yield return Reply(d, cmd, 2);
                yield break;
            }

            var device = Devices.FirstOrDefault(d => d.Mac.SequenceEqual(mac));
            if (device == null)
                yield break;

            switch (cmd)
            {
                case 2:
                case 5:
                    device.Ip = ReadAddress(request, 8);
                    device.Mask = ReadAddress(request, 12);
                    device.Gateway = ReadAddress(request, 16);
                    Print($"setip {device.MacText} {device.Ip} {device.Mask} {device.Gateway}");
                    yield return Reply(device, cmd, 2);
                    break;
                case 4:
                    Print($"info {device.MacText}");
                    yield return Reply(device, cmd, 2);
                    break;
                case 6:
                case 7:
                case 14:
                case 15:
                case 102:
                    var name = cmd == 6 ? "legacyfactoryreset" : cmd == 7 ? "wink" : cmd == 14 ? "networkreset" : cmd == 15 ? "factoryreset" : "reset";
                    Print($"{name} {device.MacText}");
                    yield return Reply(device, cmd, 2);
                    break;
                case 12:
                case 13:
                    yield return GomAccess(device, cmd, request);
                    break;
                default:
                    Print($"unknown command {cmd} {device.MacText}");
                    yield return Reply(device, cmd, 3);
                    break;
            }
        }

        private static byte[] GomAccess(Device device, byte cmd, byte[] request)
        {
            var uidBytes = request.Skip(140).Take(4).ToArray();
            var uid = (uint)(uidBytes[0] << 24 | uidBytes[1] << 16 | uidBytes[2] << 8 | uidBytes[3]);
            var instance = (short)(request[144] << 8 | request[145]);
            var size = (short)(request[146] << 8 | request[147]);
            var key = Device.Key(uid, instance);
            byte[] data;
            if (!device.Gom.TryGetValue(key, out data))
            {
                Print($"{(cmd == 12 ? "gomread" : "gomwrite")} {device.MacText} {uid:X8} {instance} unknown");
                return Reply(device, cmd, 3, uidBytes, instance, new byte[0]);
            }

            if (cmd == 13)
            {
                data = request.Skip(148).Take(Math.Max((int)size, 0)).ToArray();
                device.Gom[key] = data;
                Print($"gomwrite {device.MacText} {uid:X8} {instance} {BitConverter.ToString(data)}");
            }
            else
                Print($"gomread {device.MacText} {uid:X8} {instance}");

            return Reply(device, cmd, 2, uidBytes, instance, data);
        }

        private static IPAddress ReadAddress(byte[] frame, int offset)
        {
            return new IPAddress(frame.Skip(offset).Take(4).Reverse().ToArray());
        }

        private static void WriteAddress(byte[] frame, int offset, IPAddress address)
        {
            address.GetAddressBytes().Reverse().ToArray().CopyTo(frame, offset);
        }

        /// <summary>
        /// Builds an IBTP 1.12 frame (255 bytes, little-endian header, big-endian GOM fields).
        /// </summary>
        private static byte[] Reply(Device d, byte cmd, byte opcode, byte[] gomUid = null, short instance = 0, byte[] gomData = null)
        {
            var frame = new byte[255];
            BitConverter.GetBytes(Cookie).CopyTo(frame, 0);
            frame[4] = 4;
            frame[5] = opcode;
            frame[6] = cmd;
            frame[7] = (byte)(opcode == 3 ? 1 : 0);
            WriteAddress(frame, 8, d.Ip);
            WriteAddress(frame, 12, d.Mask);
            WriteAddress(frame, 16, d.Gateway);
            d.Mac.CopyTo(frame, 20);
            BitConverter.GetBytes(d.Mode).CopyTo(frame, 26);
            BitConverter.GetBytes(d.Typecode).CopyTo(frame, 28);
            d.Capabilities.CopyTo(frame, 30);
            BitConverter.GetBytes(d.FwVersion).CopyTo(frame, 34);
            BitConverter.GetBytes(d.GatewayId).CopyTo(frame, 38);
            BitConverter.GetBytes(d.ManufacturerId).CopyTo(frame, 42);
            Encoding.ASCII.GetBytes(d.Name).Take(63).ToArray().CopyTo(frame, 44);
            if (gomUid != null)
            {
                gomUid.CopyTo(frame, 140);
                frame[144] = (byte)(instance >> 8);
                frame[145] = (byte)instance;
                var data = gomData.Take(frame.Length - 148).ToArray();
                frame[146] = (byte)(data.Length >> 8);
                frame[147] = (byte)data.Length;
                data.CopyTo(frame, 148);
            }
            return frame;
        }
    }
}
