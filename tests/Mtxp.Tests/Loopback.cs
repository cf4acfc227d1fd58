using System;
using System.Diagnostics;
using System.Net;
using System.Threading;

namespace Mtxp.Tests
{
    static class Loopback
    {
        static readonly Random Random = new Random();

        /// <summary>An address of 127/8 of its own, so a fixed port (58554, 1883) is free for this test.</summary>
        public static IPAddress NewAddress()
        {
            lock (Random)
                return new IPAddress(new byte[] { 127, (byte)Random.Next(1, 255), (byte)Random.Next(1, 255), (byte)Random.Next(2, 255) });
        }

        public static Process Start(string file, string arguments)
        {
            var process = Process.Start(new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            return process;
        }

        public static void Stop(Process process)
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit(5000);
        }

        public static void WaitFor(Func<bool> condition, int ms = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end)
                Thread.Sleep(50);
        }
    }
}
