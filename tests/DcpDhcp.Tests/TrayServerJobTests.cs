using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DcpDhcp.Tests
{
    /// <summary>
    /// The tray server started with --dhcp, a PROFINET device stand-in on its adapter.
    /// </summary>
    public sealed class DhcpEnabledServer : IDisposable
    {
        public TrayServerRun Run { get; } = new TrayServerRun("d", 1, "--dhcp");

        public DhcpEnabledServer()
        {
            Run.Peer.StartPeer("mono", $"{Path.Combine(Netns.Dir, "DcpDevice.exe")} {Run.PeerInterface} dcp-device-1 198.18.93.50 255.255.255.0 198.18.93.1");
            Assert.True(Run.Peer.WaitFor(l => l.StartsWith("ready")), string.Join("\n", Run.Peer.PeerLog));
        }

        public void Dispose() => Run.Dispose();
    }

    public class TrayServerJobTests : IClassFixture<DhcpEnabledServer>
    {
        private readonly TrayServerRun _run;

        public TrayServerJobTests(DhcpEnabledServer server) => _run = server.Run;

        [Fact]
        public async Task DcpRoutesScanAndConfigureTheDevice()
        {
            Assert.Equal((200, true), Bool(await _run.Post("dcp/supported")));
            var driver = (await _run.Post("dcp/DriverInfo")).Body;
            Assert.True((bool)driver["Installed"] && (bool)driver["Running"]);

            Assert.Equal("running", (string)(await _run.Post("dcp/AsyncScanStart")).Body);
            JToken progress = null;
            for (var i = 0; i < 100 && !(bool)(progress = (await _run.Post("dcp/AsyncScanProgress")).Body)["Completed"]; i++)
                await Task.Delay(100);
            var device = (JObject)Assert.Single((JArray)(await _run.Post("dcp/AsyncScanResult")).Body);
            Assert.Equal(("dcp-device-1", "198.18.93.50", TrayServerRun.AdapterIp), ((string)device["Name"], (string)device["Ip"], (string)device["AdapterIp"]));
            Assert.Equal(device.ToString(), Assert.Single((JArray)(await _run.Post("dcp/Scan")).Body).ToString());

            var target = new { AdapterIp = TrayServerRun.AdapterIp, Mac = (string)device["Mac"] };
            Assert.Equal((200, true), Bool(await _run.Post("dcp/Wink", target)));
            Assert.Equal((200, true), Bool(await _run.Post("dcp/SetIpConfiguration", new { target.AdapterIp, target.Mac, IpAddress = "198.18.93.60", SubNetMask = "255.255.0.0", Gateway = "198.18.93.2", SetPermanent = true })));
            Assert.Equal((200, true), Bool(await _run.Post("dcp/SetProfinetName", new { target.AdapterIp, target.Mac, Name = "line-2.press", SetPermanent = false })));
            device = (JObject)Assert.Single((JArray)(await _run.Post("dcp/ScanRefresh")).Body);
            Assert.Equal(("line-2.press", "198.18.93.60", "255.255.0.0"), ((string)device["Name"], (string)device["Ip"], (string)device["SubnetMask"]));
            Assert.Equal((200, true), Bool(await _run.Post("dcp/FactoryReset", target)));
            Assert.Contains("wink", _run.Peer.PeerLog);
            Assert.Contains("factory-reset", _run.Peer.PeerLog);

            var refused = await _run.Post("dcp/SetProfinetName", new { target.AdapterIp, target.Mac, Name = "Line 2", SetPermanent = false });
            Assert.Equal(500, refused.Status);
        }

        [Fact]
        public async Task DhcpRoutesLeaseAssignAndStop()
        {
            var adapter = new { Ip = TrayServerRun.AdapterIp };
            Assert.Contains((JArray)(await _run.Post("dhcp/GetNetworks")).Body, n => (string)n["Ip"] == TrayServerRun.AdapterIp && (string)n["SubnetMask"] == "255.255.255.0");
            Assert.Equal((200, false), Bool(await _run.Post("dhcp/IsAnotherDhcpServerPresent", adapter)));

            Assert.Equal(401, (await _run.Post("dhcp/StartServer", new { Ip = TrayServerRun.AdapterIp, LeaseTime = 600 }, Guid.NewGuid().ToString())).Status);
            // An address of no adapter: the start fails, and the answer says so.
            Assert.Equal(500, (await _run.Post("dhcp/StartServer", new { Ip = "198.18.94.1", LeaseTime = 600 })).Status);
            Assert.Equal((200, true), Bool(await _run.Post("dhcp/StartServer", new { Ip = TrayServerRun.AdapterIp, LeaseTime = 600 })));
            await Task.Delay(500);
            string lease = Lease();
            Assert.StartsWith("bound 198.18.93.", lease);
            var device = Assert.Single((JArray)(await _run.Post("dhcp/FetchDeviceList")).Body);
            Assert.Equal(lease.Split(' ')[1], (string)device["Ip"]);

            Assert.Equal((200, true), Bool(await _run.Post("dhcp/AssignIp", new { MacAddress = (string)device["MacAddress"], Ip = "198.18.93.77", SubnetMask = "255.255.255.0", Gateway = "198.18.93.1" })));
            Assert.Equal("bound 198.18.93.77 255.255.255.0 198.18.93.1", Lease());
            Assert.Equal((200, false), Bool(await _run.Post("dhcp/IsAnotherDhcpServerPresent", adapter)));

            Netns.Ip($"-n {_run.Peer.Name} addr add 198.18.93.3/24 dev {_run.PeerInterface}");
            File.WriteAllText(Path.Combine(_run.Dir, "udhcpd.conf"), $"interface {_run.PeerInterface}\nstart 198.18.93.100\nend 198.18.93.110\nlease_file {_run.Dir}/leases\npidfile {_run.Dir}/udhcpd.pid\n");
            _run.Peer.StartPeer("busybox", $"udhcpd -f {_run.Dir}/udhcpd.conf");
            await Task.Delay(500);
            Assert.Equal((200, true), Bool(await _run.Post("dhcp/IsAnotherDhcpServerPresent", adapter)));

            Assert.Equal((200, true), Bool(await _run.Post("dhcp/StopServer")));
        }

        /// <summary>
        /// One run of busybox udhcpc in the peer namespace: "bound IP MASK ROUTER", or null.
        /// </summary>
        private string Lease()
        {
            File.WriteAllText(Path.Combine(_run.Dir, "script"), "#!/bin/sh\necho \"$1 $ip $subnet $router\"\n");
            Netns.Run("chmod", $"+x {_run.Dir}/script");
            string output = Netns.Run("ip", $"netns exec {_run.Peer.Name} udhcpc -i {_run.PeerInterface} -f -q -n -t 3 -T 1 -s {_run.Dir}/script");
            return output.Split('\n').FirstOrDefault(l => l.StartsWith("bound"))?.Trim();
        }

        private static (int, bool) Bool((int Status, JToken Body) answer) => (answer.Status, answer.Body?.Type == JTokenType.Boolean && (bool)answer.Body);
    }

    public class TrayServerWithoutDhcpTests
    {
        [Fact]
        public async Task DhcpRoutesAreAbsentWithoutTheOption()
        {
            using (var run = new TrayServerRun("n", 5, ""))
            {
                Assert.Equal(404, (await run.Post("dhcp/GetNetworks")).Status);
                Assert.Equal(200, (await run.Post("dcp/supported")).Status);
            }
        }
    }
}
