using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace TrayServer.Tests
{
    [CollectionDefinition("tray", DisableParallelization = true)]
    public class TrayCollection
    {
    }

    public sealed class PathHost : IDisposable
    {
        public TrayHost Host { get; }

        public PathHost()
        {
            Host = new TrayHost($"--serverUrl http://127.0.0.1:{TrayHost.FreePort()}/ --path web --logFile tas.log --dhcp", secondStart: true);
            File.WriteAllText(Path.Combine(Host.Dir, "web", "hello.html"), "<p>from the path folder</p>");
        }

        public void Dispose() => Host.Dispose();
    }

    /// <summary>
    /// Start with --serverUrl, --path and --dhcp; the routes of the host, serverbase and the login.
    /// </summary>
    [Collection("tray")]
    public class StartJobTests : IClassFixture<PathHost>
    {
        private readonly TrayHost _host;

        public StartJobTests(PathHost fixture) => _host = fixture.Host;

        [Fact]
        public void ServesThePathFolderAndRedirectsTheRoot()
        {
            var root = _host.Http.GetAsync("").Result;
            Assert.Equal(HttpStatusCode.MovedPermanently, root.StatusCode);
            Assert.Equal(new Uri(_host.Http.BaseAddress, "index.html"), root.Headers.Location);
            Assert.Equal("<p>from the path folder</p>", _host.Http.GetStringAsync("hello.html").Result);
            Assert.Contains("Server started", _host.Log);
        }

        [Fact]
        public void SecondStartOpensTheRunningServersPageAndEnds()
        {
            Assert.True(_host.SecondStart(60), _host.Output);
            // The second start hands the page to xdg-open and ends without waiting for it.
            Assert.True(TrayHost.WaitFor(() => _host.OpenedPages.Length == 2, 10), _host.Output);
            var pages = _host.OpenedPages;
            Assert.Equal(pages[0], pages[1]);
            Assert.EndsWith("/Devices/Device/index.html?v=1.0.0.0", pages[0]);
            Assert.DoesNotContain("//Devices", pages[0]);
            Assert.False(_host.HasExited);
        }

        [Fact]
        public void ServerbaseStoresValuesAndGivesTheDomain()
        {
            var domain = JObject.Parse(JToken.Parse(_host.Http.GetStringAsync("api/serverbase/domaininfo").Result).ToString());
            Assert.True(domain.ContainsKey("domain"));

            var set = _host.Http.PostAsync("api/serverbase/storeset/color", new System.Net.Http.StringContent("\"blue\"")).Result;
            Assert.Equal("\"OK\"", set.Content.ReadAsStringAsync().Result);
            Assert.Equal("\"blue\"", JToken.Parse(_host.Http.GetStringAsync("api/serverbase/storeget/color").Result).ToString());
            Assert.Contains("\"color\"", File.ReadAllText(Path.Combine(_host.Dir, ".config/TrayServer/TrayServer.json")));
        }

        [Theory]
        [InlineData(null, HttpStatusCode.Unauthorized)]
        [InlineData("not-a-guid", HttpStatusCode.Unauthorized)]
        [InlineData("0c6bb7f4-5d8c-4b3e-9d7e-000000000000", HttpStatusCode.Unauthorized)]
        [InlineData("login", HttpStatusCode.OK)]
        public void CallsNeedASessionOfTheLogin(string session, HttpStatusCode expected)
        {
            if (session == "login")
                session = _host.Login("tester");
            Assert.Equal(expected, _host.PostSession("api/dcp/AsyncScanProgress", session).StatusCode);
        }

        [Fact]
        public void LoginsGiveOneSessionPerLoginAndReportTheBrowser()
        {
            var first = _host.Login("alice");
            Assert.Equal(first, _host.Login("alice"));
            Assert.NotEqual(first, _host.Login("bob"));
            Assert.Contains("Client connected: 127.0.0.1", _host.Log);
        }

        [Fact]
        public void DhcpRoutesArePresentWithTheOption()
        {
            Assert.NotEqual(HttpStatusCode.NotFound, _host.PostSession("api/dhcp/FetchDeviceList", _host.Login("dhcp")).StatusCode);
        }
    }
}
