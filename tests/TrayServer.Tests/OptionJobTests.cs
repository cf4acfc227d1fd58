using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Xunit;

namespace TrayServer.Tests
{
    /// <summary>
    /// Without --path, on a busy port, in German, logging warnings only, without --dhcp.
    /// </summary>
    public sealed class FlashHost : IDisposable
    {
        private readonly TcpListener _busy;
        public int BusyPort { get; }
        public TrayHost Host { get; }

        public FlashHost()
        {
            BusyPort = TrayHost.FreePort();
            _busy = new TcpListener(IPAddress.Loopback, BusyPort);
            _busy.Start();
            Host = new TrayHost($"--serverUrl http://127.0.0.1:{BusyPort}/ --logFile tas.log --logLevel Warning --logSize 20000 --locale German");
        }

        public void Dispose()
        {
            Host.Dispose();
            _busy.Stop();
        }
    }

    [Collection("tray")]
    public class OptionJobTests : IClassFixture<FlashHost>
    {
        private readonly FlashHost _fixture;
        private TrayHost Host => _fixture.Host;

        public OptionJobTests(FlashHost fixture) => _fixture = fixture;

        [Fact]
        public void ServesThePackedWebClientOnTheNextFreePort()
        {
            Assert.NotEqual(_fixture.BusyPort, Host.Http.BaseAddress.Port);
            var page = Host.Http.GetByteArrayAsync("Devices/Device/index.html").Result;
            Assert.Equal(File.ReadAllBytes(Path.Combine(TrayHost.RepoWeb, "Devices/Device/index.html")), page);
        }

        [Fact]
        public void DhcpRoutesAreAbsentWithoutTheOption()
        {
            Assert.Equal(HttpStatusCode.NotFound, Host.PostSession("api/dhcp/FetchDeviceList", Host.Login("dhcp")).StatusCode);
        }

        [Fact]
        public void LocaleGivesGermanTexts()
        {
            var refused = Host.PostSession("api/dcp/AsyncScanProgress", "none");
            Assert.Equal("Keine gültige Sitzung. Bitte neu anmelden.", (string)JObject.Parse(refused.Content.ReadAsStringAsync().Result)["Message"]);
        }

        [Fact]
        public void LogOptionsSetFileLevelAndSize()
        {
            Host.Login("someone");
            var log = Host.Log;
            Assert.Contains("up to level Warning with max size 20000", log);
            Assert.Contains("[Warn-Program]", log);
            Assert.DoesNotContain("[Info-", log);
        }
    }

    [Collection("tray")]
    public class CommandLineJobTests
    {
        [Fact]
        public void HelpListsTheOptionsWithTheirOwnTexts()
        {
            using (var host = new TrayHost("-h", waitForServer: false))
            {
                Assert.True(TrayHost.WaitFor(() => host.Output.Contains("--adapterIps"), 60), host.Output);
                var locale = host.Output.Substring(host.Output.IndexOf("--locale"));
                Assert.StartsWith("--locale                   Language of the user interface", locale);
            }
        }

        [Fact]
        public void DevicesExportsTheGatewayList()
        {
            using (var host = new TrayHost("--devices", waitForServer: false))
            {
                Assert.True(TrayHost.WaitFor(() => host.HasExited, 60), host.Output);
                var expected = JObject.Parse(File.ReadAllText(Path.Combine(TrayHost.RepoWeb, "Devices/Device/Resource/gw_db.json"))).Count;
                var lines = File.ReadAllLines(Path.Combine(host.Dir, "devices.csv"));
                Assert.Equal("OrderNumber;DeviceType", lines[0]);
                Assert.Equal(expected, lines.Length - 1);
                Assert.Contains(expected + " devices exported", host.Output);
            }
        }
    }
}
