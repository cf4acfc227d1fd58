// Stand-in for the JallaFen interface box: serves the host API over TCP (default 127.0.0.1:8000) and, with
// --serial DEVICE, on a serial device such as one end of a socat pty pair. Runs until its input closes.
using System;
using System.Net;

namespace JallaFenBox
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var box = new BoxDevice();
            int port = 8000;
            string serial = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--serial") serial = args[i + 1];
            }
            box.Output += (id, payload) => Console.WriteLine($"-> 0x{id:X2} {BitConverter.ToString(payload)}");
            using (var tcp = new TcpLink(box, IPAddress.Loopback, port))
            using (serial == null ? null : new SerialLink(box, serial))
            {
                Console.WriteLine($"box listening on 127.0.0.1:{tcp.Port}" + (serial == null ? "" : $" and {serial}"));
                while (Console.ReadLine() != null) { }
            }
            return 0;
        }
    }
}
