// Stand-in for an HF RFID reader on a serial line: owns a pty pair, links its slave end under a serial port name, and answers the setup tool's frames (AA len len data crc16) at its own baud rate only, keeping its address and baud rate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace RfidHfReader
{
    public class HfReader : IDisposable
    {
        private static readonly Dictionary<int, uint> SpeedCodes = new Dictionary<int, uint>
        {
            { 4800, 12 }, { 9600, 13 }, { 19200, 14 }, { 38400, 15 }, { 57600, 4097 }, { 115200, 4098 }
        };

        private static readonly Dictionary<byte, int> RateOfCommandValue = new Dictionary<byte, int>
        {
            { 0x01, 115200 }, { 0x02, 57600 }, { 0x04, 38400 }, { 0x08, 19200 }, { 0x10, 9600 }, { 0x20, 4800 }
        };

        private readonly int master;
        private readonly int slave;
        private readonly string link;
        private volatile bool disposed;

        public HfReader(string linkName, int address, int baudrate)
        {
            Address = address;
            Baudrate = baudrate;
            master = posix_openpt(2 | 0x100);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0) throw new IOException("no pty");
            var slaveName = Marshal.PtrToStringAnsi(ptsname(master));
            // Holding the slave open keeps the master readable while the tool closes and reopens the port.
            slave = open(slaveName, 2 | 0x100);
            var attributes = new byte[128];
            tcgetattr(slave, attributes);
            cfmakeraw(attributes);
            tcsetattr(slave, 0, attributes);
            link = linkName;
            if (File.Exists(link)) File.Delete(link);
            symlink(slaveName, link);
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Address { get; private set; }

        public int Baudrate { get; private set; }

        /// <summary>When set, baud rate changes get no answer, as from a reader that refuses them.</summary>
        public bool RefusesBaudrateChange { get; set; }

        /// <summary>Frames received, whether answered or not.</summary>
        public int FramesReceived { get; private set; }

        public static int Checksum(IEnumerable<byte> bytes)
        {
            var digest = 0xFFFF;
            foreach (var b in bytes)
            {
                digest ^= b;
                for (var bit = 0; bit < 8; bit++) digest = (digest & 1) == 1 ? (digest >> 1) ^ 0x8420 : digest >> 1;
            }
            return ~digest & 0xFFFF;
        }

        private byte ReadByte()
        {
            var one = new byte[1];
            while (read(master, one, (IntPtr)1).ToInt64() != 1)
            {
                if (disposed) throw new ObjectDisposedException(link);
                Thread.Sleep(5);
            }
            return one[0];
        }

        private void Serve()
        {
            while (!disposed)
            {
                try
                {
                    Receive();
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        private void Receive()
        {
            if (ReadByte() != 0xAA) return;
            var frame = new List<byte> { 0xAA, ReadByte(), ReadByte() };
            while (frame.Count < frame[1]) frame.Add(ReadByte());
            FramesReceived++;
            var crc = Checksum(frame.Take(frame.Count - 2));
            if (frame.Count < 8 || frame[frame.Count - 2] != (crc & 0xFF) || frame[frame.Count - 1] != crc >> 8) return;
            // The line only carries the frame when both ends use the same rate.
            var attributes = new byte[128];
            tcgetattr(master, attributes);
            if (cfgetospeed(attributes) != SpeedCodes[Baudrate]) return;
            Answer(frame[4], frame[6]);
        }

        private void Answer(byte command, byte value)
        {
            switch (command)
            {
                case 0xE0:
                    Reply(command, 0x01, 0x02, 0x03, 0x04);
                    break;
                case 0xAD:
                    Address = value;
                    Reply(command);
                    break;
                case 0xBD:
                    if (RefusesBaudrateChange || !RateOfCommandValue.ContainsKey(value)) return;
                    Reply(command);
                    Baudrate = RateOfCommandValue[value];
                    break;
            }
        }

        private void Reply(byte command, params byte[] data)
        {
            var frame = new List<byte> { 0xAA, 0, 0, (byte)Address, command, 0x00 };
            frame.AddRange(data);
            frame[1] = frame[2] = (byte)(frame.Count + 2);
            var crc = Checksum(frame);
            frame.Add((byte)(crc & 0xFF));
            frame.Add((byte)(crc >> 8));
            write(master, frame.ToArray(), (IntPtr)frame.Count);
        }

        public void Dispose()
        {
            disposed = true;
            File.Delete(link);
            close(slave);
            close(master);
        }

        public static void Main(string[] args)
        {
            using (var reader = new HfReader(args[0], args.Length > 1 ? int.Parse(args[1]) : 68, args.Length > 2 ? int.Parse(args[2]) : 115200))
            {
                Console.WriteLine("HF reader on " + args[0] + ", address " + reader.Address + " at " + reader.Baudrate + "; Enter ends it");
                Console.ReadLine();
            }
        }

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc")] private static extern int grantpt(int fd);
        [DllImport("libc")] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc")] private static extern int open(string path, int flags);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc")] private static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc")] private static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] private static extern int tcsetattr(int fd, int when, byte[] termios);
        [DllImport("libc")] private static extern void cfmakeraw(byte[] termios);
        [DllImport("libc")] private static extern uint cfgetospeed(byte[] termios);
    }
}
