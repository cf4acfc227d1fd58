// Stand-in for the JallaFen SENT/CAN interface box (a device): keeps the box's settings and channel state and
// answers the host's requests. SENT channels 1+2 and 3+4 are wired to each other (a loopback harness), so a frame
// sent on one channel is received on its partner; the box's CAN channel sits on the Kvaser stand-in bus.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace JallaFenBox
{
    public class BoxDevice
    {
        /// <summary>Message to the host: id and payload (replies and unsolicited frames).</summary>
        public event Action<byte, byte[]> Output;

        public uint SerialNumber = 20240117;
        public byte[] HardwareInfo = { 0x01, 0x00, 0x02, 0x00, 0x4A, 0x46, 3, 1 }; // hw id, variant, product, minor, major
        public byte[] SoftwareInfo = { 7, 2 };                                        // minor, major
        public ushort[] AdcValues = { 1000, 2000, 3000, 4000 };                       // 14-bit raw values

        private class Register
        {
            public byte Write, Read, KeyMask, Group;
            public byte[] Default;
        }

        private const byte GroupDevice = 0, GroupSent = 1, GroupCan = 2;

        // Write id, read id, mask of the first byte that names the instance (0 = single), group, default payload.
        private static readonly Register[] Registers =
        {
            new Register { Write = 113, Read = 112, KeyMask = 0x07, Group = GroupSent, Default = new byte[] { 0, 0x62, 0, 0x2C, 0x01, 0xE4, 0x00 } },
            new Register { Write = 115, Read = 114, KeyMask = 0x07, Group = GroupSent, Default = new byte[] { 0, 0, 0, 0 } },
            new Register { Write = 135, Read = 134, KeyMask = 0x07, Group = GroupSent, Default = new byte[] { 0, 0 } },
            new Register { Write = 88, Read = 87, KeyMask = 0xFF, Group = GroupDevice, Default = new byte[] { 0, 0, 0, 0, 0 } },
            new Register { Write = 133, Read = 132, KeyMask = 0x47, Group = GroupDevice, Default = new byte[] { 0, 0, 0, 0, 0 } },
            new Register { Write = 129, Read = 128, KeyMask = 0x07, Group = GroupDevice, Default = new byte[] { 0, 0, 0, 0, 0, 1, 0 } },
            new Register { Write = 131, Read = 130, KeyMask = 0x07, Group = GroupDevice, Default = new byte[] { 0, 0, 0, 0x88, 0x13 } },
            new Register { Write = 86, Read = 85, KeyMask = 0x7F, Group = GroupCan, Default = new byte[] { 0, 0, 0 } },
            new Register { Write = 82, Read = 81, KeyMask = 0, Group = GroupDevice, Default = BitConverter.GetBytes(0x321u) },
            new Register { Write = 84, Read = 83, KeyMask = 0, Group = GroupDevice, Default = BitConverter.GetBytes(0x123u) },
            new Register { Write = 90, Read = 89, KeyMask = 0xFF, Group = GroupCan, Default = new byte[] { 0, 0 } },
        };

        private readonly Dictionary<(byte read, byte key), byte[]> values = new Dictionary<(byte, byte), byte[]>();
        private readonly Dictionary<(byte read, byte key), byte[]> eeprom = new Dictionary<(byte, byte), byte[]>();

        private static readonly byte[] DefaultIp = { 192, 168, 1, 100 };
        private byte[] ip = (byte[])DefaultIp.Clone();
        private byte mask = 24;
        private ushort port = 8000;
        private byte[] gateway = new byte[4];
        private readonly byte[] mac = { 0x02, 0x4A, 0x46, 0x00, 0x00, 0x17 };
        private long rtcOffsetSeconds;

        private readonly bool[] sentRunning = new bool[4];
        private bool canRunning;
        private bool canUnlocked;
        private readonly Stopwatch clock = Stopwatch.StartNew();

        /// <summary>The link the current request came in on is CAN (CAN settings then need the lock open).</summary>
        public bool RequestOverCan { get; set; }

        /// <summary>The box's own CAN channel on the bus (null when none is attached).</summary>
        public CanBusPort CanChannel { get; set; }

        public BoxDevice()
        {
            RestoreDefaults(null);
        }

        private void Send(byte id, params byte[] payload) => Output?.Invoke(id, payload);

        private void Error(byte code, byte relatedId, params byte[] extra) =>
            Send(255, new[] { code, relatedId }.Concat(extra).ToArray());

        private byte[] Timestamp() => BitConverter.GetBytes((ulong)(clock.ElapsedTicks * 1_000_000.0 / Stopwatch.Frequency));

        private void RestoreDefaults(byte? group)
        {
            foreach (var reg in Registers.Where(r => group == null || r.Group == group))
            {
                foreach (var key in Keys(reg))
                {
                    var v = (byte[])reg.Default.Clone();
                    if (reg.KeyMask != 0) v[0] = key;
                    values[(reg.Read, key)] = v;
                }
            }
        }

        private static IEnumerable<byte> Keys(Register reg)
        {
            if (reg.KeyMask == 0) return new byte[] { 0 };
            if (reg.KeyMask == 0x47) return new byte[] { 0, 1, 2, 3, 0x40, 0x41, 0x42, 0x43 };
            return reg.KeyMask == 0x07 || reg.KeyMask == 0xFF ? new byte[] { 0, 1, 2, 3 } : new byte[] { 0 };
        }

        public void Receive(byte id, byte[] data)
        {
            lock (this)
            {
                Handle(id, data ?? new byte[0]);
            }
        }

        private void Handle(byte id, byte[] d)
        {
            var reg = Registers.FirstOrDefault(r => r.Write == id || r.Read == id);
            if (reg != null)
            {
                HandleRegister(reg, id, d);
                return;
            }

            switch (id)
            {
                case 17: Send(id, BitConverter.GetBytes(SerialNumber)); break;
                case 18: Send(id, HardwareInfo); break;
                case 19: Send(id, SoftwareInfo); break;
                case 253:
                case 254:
                    Send(id);
                    Send(1);                                   // boot-up after the restart
                    break;

                case 20:
                    ip = (byte[])DefaultIp.Clone(); mask = 24; port = 8000; gateway = new byte[4];
                    Send(id);
                    break;
                case 21: Send(id, ip.Append(mask).Concat(BitConverter.GetBytes(port)).Concat(mac).ToArray()); break;
                case 22:
                    if (d.Length < 7) { Error(163, id); break; }
                    ip = d.Take(4).ToArray(); mask = d[4]; port = BitConverter.ToUInt16(d, 5);
                    Send(id);
                    break;
                case 23: Send(id, ip); break;
                case 24: ip = d.Take(4).ToArray(); Send(id); break;
                case 25: Send(id, BitConverter.GetBytes(port)); break;
                case 26: port = BitConverter.ToUInt16(d, 0); Send(id); break;
                case 27: Send(id, mac); break;
                case 28: Send(id, gateway); break;
                case 29: gateway = d.Take(4).ToArray(); Send(id); break;
                case 30: Send(id, BitConverter.GetBytes((uint)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + rtcOffsetSeconds))); break;
                case 31:
                    rtcOffsetSeconds = BitConverter.ToUInt32(d, 0) - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    Send(id);
                    break;

                case 80: canUnlocked = d.Length > 0 && d[0] == 1; Send(id); break;
                case 91: Send(id, (byte)(canRunning ? 1 : 0)); break;
                case 99: CopyGroup(values, eeprom, GroupCan); Send(id, d.Take(1).ToArray()); break;
                case 100: CopyGroup(eeprom, values, GroupCan); Send(id, d.Take(1).ToArray()); break;
                case 101: RestoreDefaults(GroupCan); Send(id, d.Take(1).ToArray()); break;
                case 103: canRunning = true; CanChannel?.Start(this); Send(id, d.Take(1).ToArray()); break;
                case 104: canRunning = false; CanChannel?.Stop(); Send(id, d.Take(1).ToArray()); break;
                case 105: Send(id, d.Take(1).Concat(Timestamp()).ToArray()); break;
                case 106: CanSend(d); break;

                case 116:
                case 117:
                    {
                        var ch = d[0] & 7;
                        if (ch > 3) { Error(242, id, (byte)ch); break; }
                        sentRunning[ch] = id == 116;
                        Send(id, (byte)ch);
                        break;
                    }
                case 118: Send(id, d.Take(1).Concat(Timestamp()).ToArray()); break;
                case 119: CopyGroup(eeprom, values, GroupSent); Send(id); break;
                case 120: CopyGroup(values, eeprom, GroupSent); Send(id); break;
                case 121: RestoreDefaults(GroupSent); Send(id); break;
                case 122: Send(id, sentRunning.Select(r => (byte)(r ? 1 : 0)).ToArray()); break;
                case 123: Send(id, PackAdc()); break;
                case 124: Send(id, d.Take(1).ToArray()); break;
                case 144: SentSendFast(d); break;
                case 145: SentSendSlow(d); break;

                default: Error(162, id); break;
            }
        }

        private void HandleRegister(Register reg, byte id, byte[] d)
        {
            byte key = reg.KeyMask == 0 ? (byte)0 : (byte)(d.Length > 0 ? d[0] & reg.KeyMask : 0);
            if (!values.ContainsKey((reg.Read, key)))
            {
                Error(242, id, key);
                return;
            }
            if (id == reg.Read)
            {
                Send(id, values[(reg.Read, key)]);
                return;
            }
            if (reg.Group == GroupCan && RequestOverCan && !canUnlocked)
            {
                Error(165, id);
                return;
            }
            if (reg.Read == 112 && sentRunning[key])
            {
                Error(241, id, key);
                return;
            }
            if (d.Length < reg.Default.Length && reg.Read != 132 && reg.Read != 85)
            {
                Error(163, id);
                return;
            }
            var stored = (byte[])d.Clone();
            if (reg.KeyMask != 0 && reg.KeyMask != 0xFF) stored[0] = (byte)(d[0] & ~0x80);
            values[(reg.Read, key)] = stored;
            Send(id, reg.KeyMask == 0 ? new byte[0] : new[] { key });
        }

        private static void CopyGroup(Dictionary<(byte, byte), byte[]> from, Dictionary<(byte, byte), byte[]> to, byte group)
        {
            foreach (var reg in Registers.Where(r => r.Group == group))
                foreach (var entry in from.Where(e => e.Key.Item1 == reg.Read).ToList())
                    to[entry.Key] = (byte[])entry.Value.Clone();
        }

        private byte[] PackAdc()
        {
            var v = AdcValues;
            return new[]
            {
                (byte)v[0], (byte)((v[0] >> 8) & 0x3F | (v[1] & 0x03) << 6), (byte)(v[1] >> 2),
                (byte)((v[1] >> 10) & 0x0F | (v[2] & 0x0F) << 4), (byte)(v[2] >> 4),
                (byte)((v[2] >> 12) & 0x03 | (v[3] & 0x3F) << 2), (byte)(v[3] >> 6)
            };
        }

        /// <summary>SENT CRC4 (polynomial x^4+x^3+x^2+1, seed 5) over the status-less data nibbles.</summary>
        public static byte SentCrc(IEnumerable<byte> nibbles)
        {
            byte[] table = { 0, 13, 7, 10, 14, 3, 9, 4, 1, 12, 6, 11, 15, 2, 8, 5 };
            byte crc = 5;
            foreach (var n in nibbles) crc = (byte)(table[crc] ^ (n & 0x0F));
            return table[crc];
        }

        private byte[] SentConfig(int ch) => values[(112, (byte)ch)];

        private void SentSendFast(byte[] d)
        {
            int ch = d[0] & 7;
            if (ch > 3) { Error(242, 144, (byte)ch); return; }
            if (!sentRunning[ch]) { Error(243, 144, (byte)ch); return; }
            int nibbles = d[1] >> 4;
            int bytes = (nibbles + 1) / 2;
            var packed = d.Skip(2).Take(bytes).ToArray();
            var dataNibbles = new List<byte>();
            for (int i = 0; i < nibbles; i++) dataNibbles.Add((byte)(i % 2 == 0 ? packed[i / 2] & 0x0F : packed[i / 2] >> 4));
            byte crc = SentCrc(dataNibbles);
            Send(144, (byte)ch);

            int partner = ch ^ 1;
            if (!sentRunning[partner]) return;
            int expected = SentConfig(partner)[1] >> 4;
            if (expected != nibbles)
            {
                // The receiver expected another nibble count: a framing error on the nibble where the frame broke.
                var code = (byte)Math.Min(10, 2 + Math.Min(expected, nibbles));
                Send(151, new[] { (byte)partner, (byte)(1 << 4 | code) }.Concat(Timestamp()).ToArray());
                return;
            }
            var frame = new[] { (byte)partner, d[1] }.Concat(packed).Append((byte)(crc << 4 | crc)).Concat(Timestamp()).ToArray();
            Send(149, frame);
        }

        private void SentSendSlow(byte[] d)
        {
            int ch = d[0] & 7;
            if (ch > 3) { Error(242, 145, (byte)ch); return; }
            if (!sentRunning[ch]) { Error(243, 145, (byte)ch); return; }
            Send(145, (byte)ch);
            int partner = ch ^ 1;
            if (!sentRunning[partner]) return;
            bool crcFault = (SentConfig(ch)[2] & 0x40) != 0;      // sender set to transmit a wrong slow CRC
            if (crcFault)
            {
                Send(152, new[] { (byte)partner, (byte)0 }.Concat(Timestamp()).ToArray());
                return;
            }
            // The send request marks short serial with bit 6; the receive report marks enhanced serial with it.
            byte flags = d[4];
            byte mode = (byte)((flags & 0x40) == 0 ? 0x40 | (flags & 0x80) : 0);
            Send(150, new[] { (byte)partner, d[1], d[2], d[3], mode, (byte)(flags & 0x3F) }.Concat(Timestamp()).ToArray());
        }

        private void CanSend(byte[] d)
        {
            if (!canRunning) { Error(243, 106, d.Take(1).ToArray()); return; }
            byte param = d[1];
            bool ext = (param & 1) != 0;
            uint frameId = ext ? BitConverter.ToUInt32(d, 2) : BitConverter.ToUInt16(d, 2);
            int lenIndex = ext ? 6 : 4;
            var data = d.Skip(lenIndex + 1).Take(d[lenIndex]).ToArray();
            bool sent = CanChannel?.Transmit(frameId, ext, (param & 0x10) != 0, data) ?? false;
            if (sent) Send(106, d[0]);
            else Error(224, 106, d[0]);
        }

        /// <summary>A frame the box's CAN channel read from its bus.</summary>
        public void CanFrameFromBus(uint frameId, bool ext, bool fd, bool errorFrame, byte[] data)
        {
            lock (this)
            {
                if (!canRunning) return;
                if (errorFrame)
                {
                    Send(108, new byte[] { 0, 0 }.Concat(Timestamp()).ToArray());
                    return;
                }
                byte param = (byte)((fd ? 0x10 : 0) | (ext ? 1 : 0));
                var idBytes = ext ? BitConverter.GetBytes(frameId) : BitConverter.GetBytes((ushort)frameId);
                Send(107, new byte[] { 0, param }.Concat(Timestamp()).Concat(idBytes).Append((byte)data.Length).Concat(data).ToArray());
            }
        }
    }
}
