// Stand-in for a DeBus RFID reader: decodes command frames (FF FF SOC DST SRC CMD data CRC STOP, F8-stuffed) and
// answers them (SOM DST SRC CMD ERR data CRC STOP) from the state it keeps: version, status, parameter memory,
// the tags in its field (tag commands 0x83/0x88, UhfTagReader), bootloader mode and the firmware records it was sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace DeBusReader
{
    public class Reader
    {
        const byte SHFT = 0xF8, SOM = 0xFB, SOC = 0xFD, STOP = 0xFE;

        /// <summary>Error byte the bootloader answers with when it takes a firmware record.</summary>
        public const byte BootloaderAck = 47;
        public const byte BadCommand = 0x20;
        /// <summary>Error byte the bootloader answers with when it refuses a broken firmware record (one without data).</summary>
        public const byte InvalidData = 0x22;

        public byte Address = 0x3F;
        public int SerialNumber = 12345678;
        public byte[] ReaderType = { 1, 2 };
        public ushort FirmwareVersion = 0x0102;
        public ushort HardwareVersion = 0x0201;
        /// <summary>Status block of command 13 (20 bytes).</summary>
        public byte[] Status = { 0x80, 0x00, 0x00, 0x08, 0, 24, 0xF6, 30, 31, 0x01, 0x2C, 0x00, 0x05, 0x00, 0x01, 0x86, 0xA0, 0x00, 0x03, 7 };
        /// <summary>Parameter memory, read with command 9 (start, count) and written with command 10 (start, bytes).
        /// 0x07/0x08: reader type id (LSB first); 0x10: power, 0x11/0x12: cycle time (LSB first), 0x13: mode.</summary>
        public byte[] Memory = new byte[256];
        public bool InBootloader;
        public int ResetCount;
        /// <summary>Records taken in bootloader mode: command byte, then data.</summary>
        public List<byte[]> FirmwareRecords = new List<byte[]>();
        /// <summary>Every command received, in order.</summary>
        public List<byte> Received = new List<byte>();
        /// <summary>The tag side: the tags in the field and the answers to the tag commands.</summary>
        public UhfTagReader.TagReader TagReader = new UhfTagReader.TagReader();

        public Reader()
        {
            Memory[0x07] = 0x34;
            Memory[0x08] = 0x12;
            Memory[0x10] = 80;
            Memory[0x11] = 0xF4;
            Memory[0x12] = 0x01;
            Memory[0x13] = 1;
        }

        readonly List<byte> _buffer = new List<byte>();
        readonly object _lock = new object();

        /// <summary>Takes raw bytes from the line; returns the raw answer frames of every complete command frame.</summary>
        public List<byte[]> Receive(byte[] raw)
        {
            var answers = new List<byte[]>();
            lock (_lock)
            {
                foreach (var b in raw)
                {
                    _buffer.Add(b);
                    if (b != STOP)
                        continue;
                    var frame = Unstuff(_buffer);
                    _buffer.Clear();
                    var answer = Answer(frame);
                    if (answer != null)
                        answers.Add(answer);
                }
            }
            return answers;
        }

        byte[] Answer(List<byte> frame)
        {
            var start = frame.IndexOf(SOC);
            // SOC DST SRC CMD [data] CRC-L CRC-H STOP
            if (start < 0 || frame.Count - start < 7)
                return null;
            var body = frame.Skip(start).Take(frame.Count - start - 3).ToList();
            var crc = Crc(body);
            if (frame[frame.Count - 3] != crc[1] || frame[frame.Count - 2] != crc[0])
                return null;
            var dst = body[1];
            var src = body[2];
            var cmd = body[3];
            var data = body.Skip(4).ToArray();
            // Destination 0 reaches any reader (scan).
            if (dst != Address && dst != 0)
                return null;
            Received.Add(cmd);
            byte error = 0;
            var reply = new byte[0];
            if (cmd == 1 && data.Length == 2 && data[0] == 0xBB && data[1] == 0xBB)
            {
                InBootloader = true;
            }
            else if (cmd == 1 && data.Length == 0)
            {
                InBootloader = false;
                ResetCount++;
            }
            else if (InBootloader)
            {
                // A record is taken and answered with the number of data bytes taken; a broken one (no data) is refused.
                if (data.Length > 0)
                {
                    FirmwareRecords.Add(new[] { cmd }.Concat(data).ToArray());
                    error = BootloaderAck;
                    reply = new[] { (byte)data.Length };
                }
                else
                {
                    error = InvalidData;
                }
            }
            else if (TagReader.Handles(cmd))
            {
                var answer = TagReader.Answer(cmd, data);
                cmd = answer.Item1;
                error = answer.Item2;
                reply = answer.Item3;
            }
            else if (cmd == 2)
            {
                reply = BitConverter.GetBytes(SerialNumber).Concat(ReaderType)
                    .Concat(BitConverter.GetBytes(FirmwareVersion)).Concat(BitConverter.GetBytes(HardwareVersion)).ToArray();
            }
            else if (cmd == 9 && data.Length == 2 && data[0] + data[1] <= Memory.Length)
            {
                reply = new[] { data[0] }.Concat(Memory.Skip(data[0]).Take(data[1])).ToArray();
            }
            else if (cmd == 10 && data.Length >= 1 && data[0] + data.Length - 1 <= Memory.Length)
            {
                Array.Copy(data, 1, Memory, data[0], data.Length - 1);
                reply = new[] { data[0] };
            }
            else if (cmd == 13)
            {
                reply = Status;
            }
            else
            {
                error = BadCommand;
            }
            return Encode(src, cmd, error, reply);
        }

        byte[] Encode(byte dst, byte cmd, byte error, byte[] data)
        {
            var body = new List<byte> { SOM, dst, Address, cmd, error };
            body.AddRange(data);
            var crc = Crc(body);
            var frame = body.Take(5).ToList();
            frame.AddRange(Stuff(data));
            frame.AddRange(Stuff(new[] { crc[1], crc[0] }));
            frame.Add(STOP);
            return frame.ToArray();
        }

        /// <summary>DeBus CRC: {high, low}.</summary>
        static byte[] Crc(IEnumerable<byte> bytes)
        {
            byte lo = 0, hi = 0;
            foreach (var value in bytes)
            {
                var d = value;
                var t = lo;
                lo = hi;
                hi = t;
                d ^= hi;
                d ^= (byte)(d << 4);
                lo ^= (byte)(d >> 4);
                lo ^= (byte)(d << 3);
                hi = (byte)(d ^ (d >> 5));
            }
            return new[] { hi, lo };
        }

        static IEnumerable<byte> Stuff(IEnumerable<byte> bytes)
        {
            foreach (var b in bytes)
            {
                if (b == SHFT || b == SOM || b == SOC || b == STOP)
                {
                    yield return SHFT;
                    yield return (byte)(b == SHFT ? 0 : b == SOM ? 1 : b == SOC ? 2 : 3);
                }
                else
                    yield return b;
            }
        }

        static List<byte> Unstuff(List<byte> bytes)
        {
            var result = new List<byte>();
            for (var i = 0; i < bytes.Count; i++)
            {
                if (bytes[i] == SHFT && i + 1 < bytes.Count)
                    result.Add(new byte[] { SHFT, SOM, SOC, STOP }[bytes[++i] & 3]);
                else
                    result.Add(bytes[i]);
            }
            return result;
        }

        /// <summary>Serves the reader end of a serial line (for example a pty made by socat) until it closes.</summary>
        public Thread ServeSerial(string path)
        {
            // Separate streams: one FileStream that both reads and writes a tty writes read bytes back.
            var input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            var output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            var thread = new Thread(() =>
            {
                var buffer = new byte[256];
                try
                {
                    int n;
                    while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        foreach (var answer in Receive(buffer.Take(n).ToArray()))
                        {
                            output.Write(answer, 0, answer.Length);
                            output.Flush();
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                finally
                {
                    input.Dispose();
                    output.Dispose();
                }
            }) { IsBackground = true, Name = "DeBus reader" };
            thread.Start();
            return thread;
        }
    }

    public static class Program
    {
        /// <summary>DeBusReader.exe --serial /path/to/pty [--address 63] [--tag EPC[:ACCESSPASSWORD][,EPC...]] (hex)</summary>
        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                options[args[i].TrimStart('-')] = args[i + 1];
            if (!options.TryGetValue("serial", out var serial))
            {
                Console.Error.WriteLine("usage: DeBusReader.exe --serial /path/to/pty [--address 63] [--tag EPC[:ACCESSPASSWORD][,EPC...]]");
                return 1;
            }
            var reader = new Reader();
            if (options.TryGetValue("address", out var address))
                reader.Address = byte.Parse(address);
            if (options.TryGetValue("tag", out var tags))
            {
                foreach (var epcAndPassword in tags.Split(','))
                {
                    var parts = epcAndPassword.Split(':');
                    var tag = new UhfTagReader.Tag(Hex(parts[0]));
                    if (parts.Length > 1)
                        Array.Copy(Hex(parts[1]), 0, tag.Reserved, 4, 4);
                    reader.TagReader.Tags.Add(tag);
                }
            }
            var thread = reader.ServeSerial(serial);
            Console.WriteLine($"DeBus reader {reader.Address} on serial line {serial}, {reader.TagReader.Tags.Count} tag(s) in the field");
            thread.Join();
            return 0;
        }

        static byte[] Hex(string text) => Enumerable.Range(0, text.Length / 2).Select(i => Convert.ToByte(text.Substring(2 * i, 2), 16)).ToArray();
    }
}
