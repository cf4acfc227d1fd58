using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using Brarivik.Argee;
using Brarivik.Features.BEEP.Communication;
using Brarivik.Protocols.Ibtp;
using Brarivik.Protocols.Ibtp.Scan;
using Brarivik.VB6.IBTP;

namespace Ibtp.Tests
{
    /// <summary>
    /// Caller side of the jobs. NetnsFixture starts this exe inside the caller's network
    /// namespace ("Ibtp.Tests.exe JOB"); each job prints its results one per line.
    /// </summary>
    public static class Jobs
    {
        public static readonly IPAddress AdapterIp = IPAddress.Parse("198.18.5.1");
        public static readonly IPAddress Ip1 = IPAddress.Parse("198.18.5.11");
        public static readonly IPAddress Ip2 = IPAddress.Parse("198.18.5.12");
        public static readonly IPAddress Mask = IPAddress.Parse("255.255.255.0");
        public static readonly IPAddress Gateway = IPAddress.Parse("198.18.5.254");
        public static readonly PhysicalAddress Mac1 = PhysicalAddress.Parse("021B00000001");
        public static readonly PhysicalAddress Mac2 = PhysicalAddress.Parse("021B00000002");

        public static int Main(string[] args)
        {
            switch (args[0])
            {
                case "scan": Scan(); break;
                case "config": Config(); break;
                case "gom": Gom(); break;
                case "argee": Argee(); break;
                case "beep": Beep(); break;
                case "vb6": Vb6(); break;
                // Schedulers left running must not keep the process alive.
                case "exit": new ArgeeScanScheduler(); new BeepScanScheduler(); new IbtpScanScheduler(); Out("exit"); break;
                default: return 2;
            }
            return 0;
        }

        private static void Out(string line)
        {
            lock (typeof(Jobs)) Console.WriteLine(line);
        }

        private static IbtpCommunicationManager Communications()
        {
            var udpClients = new UdpClientManager(NetworkInterface.GetAllNetworkInterfaces());
            return new IbtpCommunicationManager(udpClients.UdpClients);
        }

        private static void Scan()
        {
            using (var manager = new DeviceManager())
            {
                for (var round = 1; round <= 2; round++)
                {
                    foreach (var d in manager.GetDevices(null, 500))
                        Out($"scan{round} {d.MacAddress} {d.IpAddress} {d.Type}");
                    // The UDP sockets open in this namespace, i.e. in this process.
                    Out($"udp{round} {File.ReadAllLines("/proc/self/net/udp").Length - 1}");
                }
            }

            foreach (var com in Communications().IbtpCommunications.Values)
            {
                com.FoundNewIbtpDeviceEventHandler += (s, e) => Out($"event {e.IbtpDevice.MacAddress} {e.IbtpDevice.IpAddress} {e.IbtpDevice.Type}");
                com.BeginListening();
                com.SendRequestAll();
            }
            Thread.Sleep(500);
        }

        private static void Config()
        {
            var newIp = IPAddress.Parse("198.18.6.20");
            using (var manager = new DeviceManager())
            {
                var device = manager.GetDevices(null, 500).Single(d => d.MacAddress.Equals(Mac2));
                manager.Wink(device);
                manager.PowerReset(device);
                manager.NetworkReset(device);
                manager.FactoryReset(device);
                manager.LegacyFactoryReset(device);
                Out($"setaddress {manager.SetAddress(newIp, device.IpAddress, Mask, Gateway, device.NetworkAdapterIp, device.MacAddress)}");
                Thread.Sleep(200);
                var moved = manager.GetDevices(null, 500).Single(d => d.MacAddress.Equals(Mac2));
                Out($"after {moved.IpAddress} {moved.SubNetMask} {moved.Gateway}");
                // Back to the first address; the device is now outside the adapter's subnet.
                manager.SetAddress(Ip2, newIp, Mask, Gateway, moved.NetworkAdapterIp, moved.MacAddress);
                Thread.Sleep(200);
            }
        }

        private static void Gom()
        {
            var com = Communications().IbtpCommunications[AdapterIp];
            com.BeginListening();
            com.GetProfinetName(Mac1, Ip1, out var before);
            Out($"pnname {before}");
            Out($"pnset {com.SetProfinetName(Mac1, Ip1, "plc-renamed")}");
            com.GetProfinetName(Mac1, Ip1, out var after);
            Out($"pnname {after}");
            Out($"protocols {com.GetActiveProtocols(Mac1, Ip1, out var protocols)} {protocols}");
            Out($"dhcp {com.GetDhcpClientIsActive(Mac1, Ip1)}");
            try { Out($"dhcp2 {com.GetDhcpClientIsActive(Mac2, Ip2)}"); }
            catch (Exception e) { Out($"dhcp2 error {e.Message}"); }
            using (var access = new IbtpGomAccess(AdapterIp))
                Out($"gomaccess {BitConverter.ToString(access.GetObjectById(Ip1, Mac1, 0x00271141, 0, 2).Result.Take(2).ToArray())}");
        }

        private static void Argee()
        {
            var communications = Communications();
            var argee = new ArgeeCommunicationManager(communications.IbtpCommunications).ArgeeCommunications[AdapterIp];
            var events = new CountdownEvent(2);
            argee.FoundNewArgeeDeviceEventHandler += (s, e) =>
            {
                Out($"argee-event {e.ArgeeDevice.MacAddress} running={e.ArgeeDevice.IsProgramRunning} locked={e.ArgeeDevice.IsLocked}");
                if (!events.IsSet) events.Signal();
            };
            var scheduler = new ArgeeScanScheduler();
            scheduler.AddJob(argee, Mac1, Ip1);
            events.Wait(5000);
            scheduler.StopProcessing();
            Out($"argee-state {argee.GetProgramState(Mac2, Ip2)?.ToString() ?? "none"} {argee.SendIsLockedRequest(Mac2, Ip2)?.ToString() ?? "none"}");
            Out($"argee-title {communications.IbtpCommunications[AdapterIp].GetArgeeTitle(Mac1, Ip1)}");
        }

        private static void Beep()
        {
            var communications = Communications();
            var com = communications.IbtpCommunications[AdapterIp];
            com.BeginListening();
            var beep = new BeepCommunicationManager(communications.IbtpCommunications).BeepCommunications[AdapterIp];
            var events = new CountdownEvent(3);
            beep.FoundNewBeepDeviceEventHandler += (s, e) =>
            {
                Out($"beep-event {e.BeepDevice.MacAddress} master={e.BeepDevice.MasterMacAddress}");
                if (!events.IsSet) events.Signal();
            };
            var scheduler = new BeepScanScheduler();
            scheduler.AddJob(beep, Mac1, Ip1);
            scheduler.AddJob(beep, Mac2, Ip2);
            events.Wait(5000);
            scheduler.StopProcessing();

            beep.TryGetBeepOperationMode(Mac1, Ip1, out var mode1);
            beep.TryGetBeepOperationMode(Mac2, Ip2, out var mode2);
            Out($"beep-mode {mode1} {mode2}");
            beep.TryGetSlaves(Mac1, Ip1, out var slaves);
            foreach (var slave in slaves)
                Out($"beep-slave {slave.MacAddress} {slave.NumModules} {slave.OrderNum} {slave.DeviceType} {slave.VersionNum}");
            Out($"beep-master {beep.TryGetBeepMasterMac(Mac2, Ip2, out var master)} {master}");
            Out($"beep-slaveid {beep.TryGetSlaveId(Mac2, Ip2, out var slaveId)} {slaveId}");
        }

        private static void Vb6()
        {
            var ibtp = new IbtpCom();
            ibtp.IbtRawMessage += (ref byte[] buffer) => Out($"raw {buffer.Length} {buffer[6]} {BitConverter.ToString(buffer, 20, 6)}");
            ibtp.IbtError += message => Out($"error {message}");
            Out($"open {ibtp.Open(AdapterIp.ToString())}");
            // IBTP 1.02 scan request: cookie, version 2, opcode 1 (request), command 1 (scan all).
            var request = new byte[64];
            new byte[] { 0x5E, 0x13, 0x06, 0x03, 2, 1, 1 }.CopyTo(request, 0);
            Out($"send {ibtp.Send(request)}");
            Thread.Sleep(1000);
            ibtp.Close();
        }
    }
}
