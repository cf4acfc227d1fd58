using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using Cognex.DataMan.CogNamer.Common;
using Cognex.DataMan.CogNamer.Logging;
using Xunit;

namespace CogNamer.Tests
{
    /// <summary>
    /// Each test gets a folder standing for the system root (etc/..., bin/hostname); CogNamerEnvironment.SystemRoot points there.
    /// </summary>
    public class NetworkSettingsTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "cognamer-" + Guid.NewGuid().ToString("N"));
        private readonly NetworkInterfaceInfo _eth7 = new NetworkInterfaceInfo(7, "eth7", "eth7", IPAddress.Parse("192.168.5.5"),
            IPAddress.Parse("255.255.255.0"), PhysicalAddress.None, false, IPAddress.Any, IPAddress.Any, "");

        public NetworkSettingsTests()
        {
            CogNamerEnvironment.Logger = new ConsoleLogger(LogLevel.Error);
            CogNamerEnvironment.SystemRoot = _root;
            Directory.CreateDirectory(Path.Combine(_root, "etc/network"));
            Directory.CreateDirectory(Path.Combine(_root, "etc/netplan"));
            Directory.CreateDirectory(Path.Combine(_root, "bin"));
            // Stands in for hostname -F: prints the name instead of setting this machine's host name.
            File.WriteAllText(Path.Combine(_root, "bin/hostname"), "#!/bin/sh\ncat \"$2\"\n");
            Process.Start("chmod", "+x " + Path.Combine(_root, "bin/hostname")).WaitForExit();
        }

        public void Dispose()
        {
            CogNamerEnvironment.SystemRoot = string.Empty;
            Directory.Delete(_root, true);
        }

        private INetworkConfigurationFileManager Open(string format)
        {
            switch (format)
            {
                case "dhcpcd": return new DhcpcdpConfigurationFileManager();
                case "ifupdown": return new IfupdownNetworkConfigurationFileManager();
                default: return new NetplanNetworkConfigurationFileManager();
            }
        }

        private string WriteInitialFile(string format)
        {
            switch (format)
            {
                case "dhcpcd":
                    File.WriteAllText(Path.Combine(_root, "etc/dhcpcd.conf"), "hostname\nclientid\n\ninterface eth7\nstatic ip_address=192.168.5.5/24\n\n");
                    return "etc/dhcpcd.conf";
                case "ifupdown":
                    File.WriteAllText(Path.Combine(_root, "etc/network/interfaces"), "auto lo\niface lo inet loopback\n\nauto eth7\niface eth7 inet dhcp\n\n");
                    return "etc/network/interfaces";
                default:
                    File.WriteAllText(Path.Combine(_root, "etc/netplan/01-netcfg.yaml"), "network:\n  version: 2\n  renderer: networkd\n  ethernets:\n    eth7:\n      dhcp4: yes\n");
                    return "etc/netplan/01-netcfg.yaml";
            }
        }

        [Theory]
        [InlineData("dhcpcd")]
        [InlineData("ifupdown")]
        [InlineData("netplan")]
        public void StaticAddressDhcpAndHostNameAreWrittenAndReadBack(string format)
        {
            WriteInitialFile(format);

            Assert.True(new NetworkInterfaceManager(Open(format)).SetNetworkSettings(_eth7, "cam-7", false,
                IPAddress.Parse("10.1.2.3"), IPAddress.Parse("255.255.255.0"), IPAddress.Parse("10.1.2.1")));

            var written = Open(format).InterfaceDefinitions.Single(d => d.Name == "eth7");
            Assert.False(written.IsDhcpEnabled);
            Assert.Equal(IPAddress.Parse("10.1.2.3"), written.IpAddress);
            Assert.Equal(IPAddress.Parse("255.255.255.0"), written.SubnetMask);
            Assert.Equal(IPAddress.Parse("10.1.2.1"), written.DefaultGateway);
            Assert.Equal("cam-7", File.ReadAllText(Path.Combine(_root, "etc/hostname")));

            Assert.True(new NetworkInterfaceManager(Open(format)).SetNetworkSettings(_eth7, null, true, null, null, null));

            // dhcpcd keeps no section for a DHCP interface.
            Assert.All(Open(format).InterfaceDefinitions.Where(d => d.Name == "eth7"), d => Assert.True(d.IsDhcpEnabled));
            Assert.Equal(format != "dhcpcd", Open(format).InterfaceDefinitions.Any(d => d.Name == "eth7"));
        }

        [Theory]
        [InlineData("ifupdown")]
        [InlineData("netplan")]
        public void GatewayOutsideTheSubnetLeavesTheFileUnchanged(string format)
        {
            var file = Path.Combine(_root, WriteInitialFile(format));
            var before = File.ReadAllText(file);

            new NetworkInterfaceManager(Open(format)).SetNetworkSettings(_eth7, null, false,
                IPAddress.Parse("10.1.2.3"), IPAddress.Parse("255.255.255.0"), IPAddress.Parse("10.9.9.1"));

            Assert.Equal(before, File.ReadAllText(file));
        }

        [Fact]
        public void NetplanDhcpGivenAsTrueIsReadAsDhcp()
        {
            File.WriteAllText(Path.Combine(_root, "etc/netplan/01-netcfg.yaml"),
                "network:\n  version: 2\n  ethernets:\n    eth7:\n      dhcp4: true\n    eth8:\n      dhcp4: no\n      addresses: [10.1.2.3/24]\n");

            var read = Open("netplan").InterfaceDefinitions.ToList();
            Assert.Equal(new[] { "eth7", "eth8" }, read.Select(d => d.Name));
            Assert.True(read[0].IsDhcpEnabled);
        }

        [Fact]
        public void DhcpcdSaveKeepsTheOtherInterfaceSections()
        {
            File.WriteAllText(Path.Combine(_root, "etc/dhcpcd.conf"), "hostname\n\ninterface eth7\nstatic ip_address=192.168.5.5/24\n\ninterface wlan0\nstatic ip_address=10.9.9.9/24\n\n");

            new NetworkInterfaceManager(Open("dhcpcd")).SetNetworkSettings(_eth7, null, false,
                IPAddress.Parse("10.1.2.3"), IPAddress.Parse("255.255.255.0"), IPAddress.Parse("10.1.2.1"));

            var text = File.ReadAllText(Path.Combine(_root, "etc/dhcpcd.conf"));
            Assert.Contains("interface wlan0\nstatic ip_address=10.9.9.9/24\n", text);
            Assert.DoesNotContain("192.168.5.5", text);
        }

        [Fact]
        public void IfupdownStaticAddressWithoutGatewayIsWritten()
        {
            WriteInitialFile("ifupdown");

            new NetworkInterfaceManager(Open("ifupdown")).SetNetworkSettings(_eth7, null, false,
                IPAddress.Parse("10.1.2.3"), IPAddress.Parse("255.255.255.0"), IPAddress.None);

            Assert.Equal(IPAddress.Parse("10.1.2.3"), Open("ifupdown").InterfaceDefinitions.Single(d => d.Name == "eth7").IpAddress);
        }

        [Fact]
        public void FailedSaveIsLoggedWithItsReason()
        {
            var logger = new RecordingLogger();
            CogNamerEnvironment.Logger = logger;
            WriteInitialFile("ifupdown");
            var manager = new IfupdownNetworkConfigurationFileManager();
            Directory.CreateDirectory(Path.Combine(_root, "etc/network/interfaces.tmp"));

            new NetworkInterfaceManager(manager).SetNetworkSettings(_eth7, null, true, null, null, null);

            Assert.Contains(logger.Errors, m => m.StartsWith("Save: Error saving " + _root + "/etc/network/interfaces: "));
        }

        private class RecordingLogger : ILogger
        {
            public readonly System.Collections.Concurrent.ConcurrentQueue<string> Errors = new System.Collections.Concurrent.ConcurrentQueue<string>();
            public ILogger ForType<T>() => this;
            public void Debug(string message) { }
            public void Debug(string format, params object[] formatArgs) { }
            public void Info(string message) { }
            public void Info(string format, params object[] formatArgs) { }
            public void Warning(string message) { }
            public void Warning(string format, params object[] formatArgs) { }
            public void Warning(Exception exception, string message) { }
            public void Error(string message) => Errors.Enqueue(message);
            public void Error(string format, params object[] formatArgs) => Errors.Enqueue(string.Format(format, formatArgs));
            public void Error(Exception exception, string message) => Errors.Enqueue(message);
        }
    }
}
