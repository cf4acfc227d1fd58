// PROFINET device stand-in: answers DCP identify, set IP parameter, set name of station, signal (wink) and reset factory settings on one adapter, keeping its state and printing each change on a line; it stands in for a real PROFINET field device.
// Usage: mono DcpDevice.exe <adapter> [name] [ip] [mask] [gateway] [typeOfStation] [vendorId] [deviceId]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using NPCat;

namespace DcpDevice
{
    public static class Program
    {
        private static string _name, _type;
        private static IPAddress _ip, _mask, _gateway;
        private static ushort _vendorId, _deviceId;

        public static int Main(string[] args)
        {
            string Arg(int i, string def) => args.Length > i ? args[i] : def;
            _name = Arg(1, "dcp-device");
            _ip = IPAddress.Parse(Arg(2, "0.0.0.0"));
            _mask = IPAddress.Parse(Arg(3, "0.0.0.0"));
            _gateway = IPAddress.Parse(Arg(4, "0.0.0.0"));
            _type = Arg(5, "StandInDevice");
            _vendorId = ushort.Parse(Arg(6, "0x0001").Replace("0x", ""), NumberStyles.HexNumber);
            _deviceId = ushort.Parse(Arg(7, "0x0002").Replace("0x", ""), NumberStyles.HexNumber);

            using (var adapter = NPCatAdapter.Open(args[0], 0x8892))
            {
                byte[] ownMac = adapter.MacAddress.GetAddressBytes();
                Console.WriteLine("ready " + adapter.MacAddress);
                while (true)
                {
                    byte[] f = adapter.Receive(1000);
                    if (f == null || f.Length < 26 || f[12] != 0x88 || f[13] != 0x92 || f[17] != 0)
                        continue;
                    int frameId = f[14] << 8 | f[15];
                    bool toMe = f.Take(6).SequenceEqual(ownMac);
                    var blocks = Blocks(f);
                    if (frameId == 0xFEFE && f[16] == 5 && Matches(blocks))
                        adapter.Send(Frame(f, ownMac, 0xFEFF, IdentifyBlocks()));
                    else if (frameId == 0xFEFD && f[16] == 4 && toMe)
                    {
                        var answer = new List<byte>();
                        foreach (var b in blocks)
                            answer.AddRange(Block(5, 4, new[] { b.Item1, b.Item2, Apply(b.Item1, b.Item2, b.Item3), (byte)0 }.Take(3).ToArray()));
                        adapter.Send(Frame(f, ownMac, 0xFEFD, answer.ToArray()));
                    }
                    Console.Out.Flush();
                }
            }
        }

        /// <summary>
        /// Applies one set block and gives the block error (0 = OK, 1 = option not supported).
        /// </summary>
        private static byte Apply(byte option, byte subOption, byte[] data)
        {
            bool permanent = (data[1] & 1) == 1;
            if (option == 1 && subOption == 2 && data.Length >= 14)
            {
                _ip = new IPAddress(data.Skip(2).Take(4).ToArray());
                _mask = new IPAddress(data.Skip(6).Take(4).ToArray());
                _gateway = new IPAddress(data.Skip(10).Take(4).ToArray());
                Console.WriteLine($"set-ip {_ip} {_mask} {_gateway} {(permanent ? "permanent" : "temporary")}");
            }
            else if (option == 2 && subOption == 2)
            {
                _name = Encoding.ASCII.GetString(data, 2, data.Length - 2);
                Console.WriteLine($"set-name {_name} {(permanent ? "permanent" : "temporary")}");
            }
            else if (option == 5 && subOption == 3)
                Console.WriteLine("wink");
            else if (option == 5 && subOption == 5)
            {
                _name = "";
                _ip = _mask = _gateway = IPAddress.Any;
                Console.WriteLine("factory-reset");
            }
            else
                return 1;
            return 0;
        }

        /// <summary>
        /// An identify request matches when it selects all, or names this device.
        /// </summary>
        private static bool Matches(List<Tuple<byte, byte, byte[]>> blocks)
        {
            return blocks.All(b => (b.Item1 == 0xFF && b.Item2 == 0xFF)
                                   || (b.Item1 == 2 && b.Item2 == 2 && Encoding.ASCII.GetString(b.Item3) == _name));
        }

        private static byte[] IdentifyBlocks()
        {
            var info = new byte[] { 0, 0 };
            return Block(2, 1, info.Concat(Encoding.ASCII.GetBytes(_type)).ToArray())
                .Concat(Block(2, 2, info.Concat(Encoding.ASCII.GetBytes(_name)).ToArray()))
                .Concat(Block(2, 3, info.Concat(new[] { (byte)(_vendorId >> 8), (byte)_vendorId, (byte)(_deviceId >> 8), (byte)_deviceId }).ToArray()))
                .Concat(Block(1, 2, new byte[] { 0, 1 }.Concat(_ip.GetAddressBytes()).Concat(_mask.GetAddressBytes()).Concat(_gateway.GetAddressBytes()).ToArray()))
                .ToArray();
        }

        private static List<Tuple<byte, byte, byte[]>> Blocks(byte[] f)
        {
            var result = new List<Tuple<byte, byte, byte[]>>();
            int end = Math.Min(f.Length, 26 + (f[24] << 8 | f[25]));
            for (int i = 26; i + 4 <= end;)
            {
                int len = f[i + 2] << 8 | f[i + 3];
                result.Add(Tuple.Create(f[i], f[i + 1], f.Skip(i + 4).Take(len).ToArray()));
                i += 4 + len + len % 2;
            }
            return result;
        }

        private static byte[] Block(byte option, byte subOption, byte[] data)
        {
            var b = new List<byte> { option, subOption, (byte)(data.Length >> 8), (byte)data.Length };
            b.AddRange(data);
            if (data.Length % 2 == 1)
                b.Add(0);
            return b.ToArray();
        }

        private static byte[] Frame(byte[] request, byte[] ownMac, int frameId, byte[] blocks)
        {
            var f = new List<byte>();
            f.AddRange(request.Skip(6).Take(6));
            f.AddRange(ownMac);
            f.AddRange(new byte[] { 0x88, 0x92, (byte)(frameId >> 8), (byte)frameId, request[16], 1 });
            f.AddRange(request.Skip(18).Take(4));
            f.AddRange(new byte[] { 0, 0, (byte)(blocks.Length >> 8), (byte)blocks.Length });
            f.AddRange(blocks);
            while (f.Count < 60)
                f.Add(0);
            return f.ToArray();
        }
    }
}
