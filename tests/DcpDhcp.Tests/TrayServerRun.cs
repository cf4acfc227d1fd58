using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DcpDhcp.Tests
{
    /// <summary>
    /// The tray server (xvfb-run mono TrayServer.exe) in a network namespace and a PID namespace of its
    /// own, reached over a veth pair; a second pair joins its device adapter (198.18.93.1/24) to a peer
    /// namespace where the device stand-ins and DHCP clients run. Dispose ends all and removes them.
    /// </summary>
    public sealed class TrayServerRun : IDisposable
    {
        // Where xvfb-run -a starts looking for a display: its X server takes a display whose lock names a process that
        // its PID namespace cannot see, so servers started at the same time must not look from the same number.
        private static readonly Random Displays = new Random(Guid.NewGuid().GetHashCode());

        private static int FirstDisplay() { lock (Displays) return Displays.Next(1000, 60000); }

        public const string AdapterIp = "198.18.93.1";
        private static readonly string TrayServerExe = Path.GetFullPath(Path.Combine(Netns.Dir,
            "../../../../../TrayServer/bin", Path.GetFileName(Path.GetDirectoryName(Netns.Dir)), "net48/TrayServer.exe"));

        private readonly string _serverNs, _httpLink;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "tastest" + Guid.NewGuid().ToString("N"));
        private readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private Process _server;

        public Netns Peer { get; }
        public string SessionId { get; private set; }
        public string PeerInterface => Peer.PeerInterface;
        public string Dir => _dir;

        public TrayServerRun(string tag, int net, string options)
        {
            int pid = Process.GetCurrentProcess().Id;
            _serverNs = "tas" + tag + pid;
            _httpLink = "tah" + tag + pid;
            Netns.Ip($"netns add {_serverNs}");
            try
            {
                Peer = new Netns("tap" + tag, _serverNs);
                Directory.CreateDirectory(Path.Combine(_dir, "web"));
                Netns.Ip($"link add {_httpLink} type veth peer name tal{tag}{pid} netns {_serverNs}");
                Netns.Ip($"addr add 10.250.{net}.2/30 dev {_httpLink}");
                Netns.Ip($"-n {_serverNs} addr add 10.250.{net}.1/30 dev tal{tag}{pid}");
                Netns.Ip($"link set {_httpLink} up");
                Netns.Ip($"-n {_serverNs} link set tal{tag}{pid} up");
                Netns.Ip($"-n {_serverNs} link set lo up");
                Netns.Ip($"-n {_serverNs} addr add {AdapterIp}/24 dev {Peer.HostInterface}");

                string url = $"http://10.250.{net}.1:8088/";
                // A PID namespace hides other running tray servers from its single-instance check.
                _server = Process.Start(new ProcessStartInfo("ip",
                    $"netns exec {_serverNs} unshare -pf --kill-child --mount-proc sh -c \"HOME={_dir} xvfb-run -n {FirstDisplay()} -a mono {TrayServerExe} " +
                    $"--serverUrl {url} --path {_dir}/web --adapterIps {AdapterIp} --logFile {_dir}/tas.log {options}\"")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
                _server.BeginOutputReadLine();
                _server.BeginErrorReadLine();
                _http.BaseAddress = new Uri(url);
                for (var i = 0; i < 120 && SessionId == null; i++)
                {
                    try
                    {
                        var answer = _http.PostAsync("api/logging/connect", new StringContent("dcpdhcp-test")).Result;
                        if (answer.IsSuccessStatusCode)
                            SessionId = JsonConvert.DeserializeObject<string>(answer.Content.ReadAsStringAsync().Result);
                    }
                    catch (AggregateException)
                    {
                        Thread.Sleep(500);
                    }
                }
                if (SessionId == null)
                    throw new InvalidOperationException("The tray server did not answer: " + (File.Exists(_dir + "/tas.log") ? File.ReadAllText(_dir + "/tas.log") : ""));
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>
        /// POST api/ROUTE with the session id (or another) and the given fields; the status and the JSON answer.
        /// </summary>
        public async Task<(int Status, JToken Body)> Post(string route, object fields = null, string sessionId = null)
        {
            var body = fields == null ? new JObject() : JObject.FromObject(fields);
            body["SessionId"] = sessionId ?? SessionId;
            var answer = await _http.PostAsync("api/" + route, new StringContent(body.ToString(), Encoding.UTF8, "application/json"));
            string text = await answer.Content.ReadAsStringAsync();
            return ((int)answer.StatusCode, string.IsNullOrEmpty(text) ? null : JToken.Parse(text));
        }

        public void Dispose()
        {
            _http.Dispose();
            try { if (_server != null && !_server.HasExited) _server.Kill(); } catch { }
            _server?.WaitForExit(5000);
            Peer?.Dispose();
            try { Netns.Ip($"link del {_httpLink}"); } catch { }
            try { Netns.Ip($"netns del {_serverNs}"); } catch { }
            try { Directory.Delete(_dir, true); } catch { }
        }
    }
}
