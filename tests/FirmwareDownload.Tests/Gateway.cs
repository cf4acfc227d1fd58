using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using MtxpDevice;

// DebusService keeps its received messages in one static collection, as one download runs at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace FirmwareDownload.Tests
{
    /// <summary>
    /// A device stand-in on an address of 127/8 of its own at the fixed MTXP port 58554 (the services
    /// and the DeBus tunnel connect there), and a folder for the firmware files a test makes.
    /// </summary>
    sealed class Gateway : IDisposable
    {
        static readonly Random Random = new Random();

        /// <summary>The stand-in's module and gateway id (0x0100801F, in the shipped gateway data: switched to its bootloader, image at 0x10000).</summary>
        public const string Name = "BL20_E_GW_EN_0100801F";

        public Gateway()
        {
            lock (Random)
                Ip = new IPAddress(new byte[] { 127, (byte)Random.Next(1, 255), (byte)Random.Next(1, 255), (byte)Random.Next(2, 255) });
            Device = new MtxpDeviceServer();
            Device.ListenTcp(Ip, 58554);
            Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "fwdl-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        public IPAddress Ip { get; }
        public MtxpDeviceServer Device { get; }
        public string Folder { get; }

        public string File(string name, byte[] content)
        {
            var path = Path.Combine(Folder, name);
            System.IO.File.WriteAllBytes(path, content);
            return path;
        }

        public string Text(string name, params string[] lines)
        {
            var path = Path.Combine(Folder, name);
            System.IO.File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>A zip archive holding the given files under their own names.</summary>
        public string Zip(string name, params string[] files)
        {
            var path = Path.Combine(Folder, name);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (var file in files)
                    zip.CreateEntryFromFile(file, Path.GetFileName(file));
            return path;
        }

        public static byte[] Image(int length)
        {
            return Enumerable.Range(0, length).Select(i => (byte)(i * 7 + 3)).ToArray();
        }

        /// <summary>A bootloader file for the DeBus reader: two header requests, then the records.</summary>
        public string BlFile(string name)
        {
            return Text(name, "03-00-01", "03-00-02", "04-10-20-30", "04-40-50-60", "05-AA");
        }

        public void Dispose()
        {
            Device.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
