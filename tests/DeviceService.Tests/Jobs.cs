extern alias devsvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Microsoft.Owin.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestService.User;

namespace DeviceService.Tests
{
    /// <summary>
    /// Caller side of the jobs. NetnsFixture starts this exe inside the caller's network namespace
    /// ("DeviceService.Tests.exe JOB"): it starts the tray server's web host (030 Startup with the
    /// 031/032 controllers) on loopback, logs in and calls the routes over HTTP, printing what they
    /// answer one line each.
    /// </summary>
    public static class Jobs
    {
        public const string Mac1 = "021B00000001", Mac2 = "021B00000002", Mac3 = "021B00000003";
        public const string Ip1 = "198.18.7.11", Ip2 = "198.18.7.12", Ip3 = "198.18.9.13", Adapter = "198.18.7.1";
        private const string Url = "http://127.0.0.1:8090/";
        private static readonly HttpClient Http = new HttpClient { BaseAddress = new Uri(Url), Timeout = TimeSpan.FromSeconds(90) };
        private static string _session;
        private static string _work;

        public static int Main(string[] args)
        {
            _work = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "devsvc-" + Guid.NewGuid().ToString("N"))).FullName;
            // %APPDATA% (upload folder, PlcServiceCli) lies in the job's own folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_work, "config"));
            try
            {
                devsvc::Brarivik.DeviceService.Base.BaseIbtpService.IbtpScanTimeout = 500;
                devsvc::Brarivik.DeviceService.Base.BaseIbtpService.ReadGatewayList(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gw_db.json")));
                USBMasterRestService.Startup.WebRoot = Directory.CreateDirectory(Path.Combine(_work, "web")).FullName;
                // The web host finds the controllers among the loaded assemblies.
                Out("controllers " + typeof(RestService.Controller.IbtpController).Assembly.GetName().Name);
                using (WebApp.Start<USBMasterRestService.Startup>(Url))
                {
                    // The browser's first call: the login that gives the session.
                    _session = JToken.Parse(Http.PostAsync("api/logging/connect", new StringContent("tester")).Result.Content.ReadAsStringAsync().Result).ToString();
                    Out("session " + (UserService.Instance.CheckAccess(Guid.Parse(_session)) != null));
                    switch (args[0])
                    {
                        case "ibtp": Ibtp(); break;
                        case "argee": Argee(); break;
                        case "beep": Beep(); break;
                        case "diagnose": Diagnose(); break;
                        case "update": Update(); break;
                        case "services": Services(); break;
                        case "texts": Texts(); break;
                        default: return 2;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Out("exception " + ex);
                return 1;
            }
            finally
            {
                try { Directory.Delete(_work, true); } catch (IOException) { }
            }
        }

        private static void Out(string line)
        {
            lock (typeof(Jobs)) Console.WriteLine(line);
        }

        private static string Json(object o) => JsonConvert.SerializeObject(o, Formatting.None);

        /// <summary>
        /// POSTs body (with the session) as JSON; the answer's JSON, or null after printing the
        /// HTTP error.
        /// </summary>
        private static JToken Post(string route, object body = null, string session = null)
        {
            var json = JObject.FromObject(body ?? new { });
            json["SessionId"] = session ?? _session;
            var response = Http.PostAsync(route, new StringContent(json.ToString(), Encoding.UTF8, "application/json")).Result;
            var text = response.Content.ReadAsStringAsync().Result;
            if (!response.IsSuccessStatusCode)
            {
                Out($"http {(int)response.StatusCode} {route} {text}");
                return null;
            }
            return text.Length == 0 ? JValue.CreateNull() : JToken.Parse(text);
        }

        private static JToken WaitCompleted(string progressRoute, int tries = 600)
        {
            JToken progress = null;
            for (var i = 0; i < tries; i++)
            {
                progress = Post(progressRoute);
                if (progress != null && progress.Type == JTokenType.Object && (bool)progress["Completed"])
                    break;
                Thread.Sleep(100);
            }
            return progress;
        }

        private static string Devices(JToken list) =>
            string.Join(" ", list.Select(d => $"{d["Mac"]}/{d["Ip"]}").OrderBy(x => x));

        private static void Ibtp()
        {
            // The adapter loses its address while the quick scan waits for answers, so the detail
            // scan fails: its progress ends with the error.
            var adapter = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().First(n => n.GetIPProperties().UnicastAddresses.Any(a => a.Address.ToString() == Adapter)).Name;
            foreach (var route in new[] { "AsyncScanStart", "DynamicScan" })
            {
                var started = System.Threading.Tasks.Task.Run(() => Post("api/ibtp/" + route));
                Thread.Sleep(250);
                System.Diagnostics.Process.Start("ip", $"addr del {Adapter}/24 dev {adapter}").WaitForExit();
                started.Wait();
                var failed = WaitCompleted(route == "DynamicScan" ? "api/ibtp/DynamicScanProgress" : "api/ibtp/AsyncScanProgress", 50);
                Out($"failed {route} {failed["Completed"]} {failed["Info"]}");
                System.Diagnostics.Process.Start("ip", $"addr add {Adapter}/24 dev {adapter}").WaitForExit();
            }

            Out("start " + Post("api/ibtp/AsyncScanStart"));
            var progress = WaitCompleted("api/ibtp/AsyncScanProgress");
            Out($"progress {progress["Completed"]} {progress["Progress"]}");
            var result = Post("api/ibtp/AsyncScanResult");
            foreach (var d in result.OrderBy(d => (string)d["Mac"]))
                Out($"device {d["Mac"]} {d["Ip"]} {d["AdapterIp"]} order={d["OrderNumber"]} type={d["DeviceType"]} argee={d["ArgeeVersion"]} ping={d["TasteRespondsToPing"]} web20={d["TasteWeb20ServicesSupported"]}");
            Out("refresh " + Devices(Post("api/ibtp/ScanRefresh")));
            Out("scan " + Devices(Post("api/ibtp/Scan")));
            Out("dynamic " + Devices(Post("api/ibtp/DynamicScan")));
            var dynamic = WaitCompleted("api/ibtp/DynamicScanProgress");
            Out($"dynamicprogress {dynamic["Completed"]} {Devices(dynamic["FetchedDevices"])}");

            Out("wink " + Post("api/ibtp/Wink", new { Mac = "02:1B:00:00:00:02", Ip = Ip2 }));
            var device = Post("api/ibtp/GetDevice", new { Mac = Mac1 });
            Out($"getdevice {device["Mac"]} {device["OrderNumber"]} {device["DeviceType"]}");
            var info = Post("api/ibtp/ReadDeviceInfo", new { Ip = Ip1 });
            Out($"readdeviceinfo {info["Ip"]} {info["OrderNumber"]} {info["ArgeeVersion"]}");
            for (var mode = 0; mode < 4; mode++)
                Out($"reset{mode} " + Post("api/ibtp/Reset", new { Mac = Mac2, Mode = mode }));
            Out("checkdevice " + Post("api/ibtp/CheckDevice", new { Mac = Mac2 }) + " " + Post("api/ibtp/CheckDevice", new { Mac = "021B000000FF" }));
            Out("settime1 " + Post("api/ibtp/SetTime", new { Mac = "02:1B:00:00:00:01", Time = 0x01020304u }));
            Out("settime3 " + Post("api/ibtp/SetTime", new { Mac = "02:1B:00:00:00:03", Time = 0x01020304u }));
            Out("getobj1 " + Json(Post("api/ibtp/GetObj", new { Mac = Mac1, GomId = 0x620001u, GomInst = 0 })));
            Out("getobj3 " + Json(Post("api/ibtp/GetObj", new { Mac = Mac3, GomId = 0x620001u, GomInst = 0 })));
            Out("setname1 " + Post("api/ibtp/SetProfinetName", new { Mac = Mac1, Name = "plc-neu" }));
            Out("setname3 " + Post("api/ibtp/SetProfinetName", new { Mac = Mac3, Name = "plc-drei" }));
            Out("name1 " + Encoding.ASCII.GetString(Post("api/ibtp/GetObj", new { Mac = Mac1, GomId = 0x2D0001u, GomInst = 0 }).Select(b => (byte)b).ToArray()).TrimEnd('\0'));
            Out("password " + Post("api/ibtp/CheckPassword", new { Mac = Mac1, Password = "secret" }) + " " + Post("api/ibtp/CheckPassword", new { Mac = Mac1, Password = "wrong" }));
            Out("changepassword " + Post("api/ibtp/ChangePassword", new { Mac = Mac1, OldPassword = "secret", NewPassword = "geheim" })
                + " " + Post("api/ibtp/CheckPassword", new { Mac = Mac1, Password = "geheim" }) + " " + Post("api/ibtp/CheckPassword", new { Mac = Mac1, Password = "secret" }));
            Out("protocols " + Json(Post("api/ibtp/CheckActiveProtocols", new { Mac = Mac1 })));
            Out("setaddress " + Post("api/ibtp/SetAddress", new { MacAddress = Mac2, NewIp = "198.18.7.22", SubnetMask = "255.255.255.0", Gateway = "198.18.7.254" }));

            var open = Http.PostAsync("api/ibtp/OpenDevice", new StringContent(Json(new { SessionId = _session, Url = "http://" + Ip1 }), Encoding.UTF8, "application/json")).Result;
            Out($"open {(int)open.StatusCode} {open.Content.ReadAsStringAsync().Result} {string.Join(";", open.Headers.TryGetValues("Set-Cookie", out var c) ? c : new string[0])}");
            var opened = Http.GetAsync("api/ibtp/GetOpenedDevices?SessionId=" + _session).Result;
            Out($"opened {(int)opened.StatusCode} {opened.Content.ReadAsStringAsync().Result}");
            Out("close " + Post("api/ibtp/CloseDevice", new { Mac = Mac1 }) + " " + Post("api/ibtp/CloseDevice", new { Mac = Mac1 }));
            // Sessions open, list and close the same device at the same time.
            System.Net.ServicePointManager.DefaultConnectionLimit = 16;
            ThreadPool.SetMinThreads(64, 64);
            Enumerable.Range(0, 3000).AsParallel().WithDegreeOfParallelism(16).ForAll(i =>
            {
                if (i % 3 == 0) Post("api/ibtp/OpenDevice", new { Url = "http://" + Ip1 });
                else if (i % 3 == 1) Post("api/ibtp/CloseDevice", new { Mac = Mac1 });
                else if (Http.GetAsync("api/ibtp/GetOpenedDevices?SessionId=" + _session).Result is var r && !r.IsSuccessStatusCode)
                    Out($"http {(int)r.StatusCode} api/ibtp/GetOpenedDevices {r.Content.ReadAsStringAsync().Result}");
            });
            Out("nosession " + Post("api/ibtp/Scan", null, Guid.NewGuid().ToString()));
            // Back to its address for the next jobs.
            Post("api/ibtp/SetAddress", new { MacAddress = Mac2, NewIp = Ip2, SubnetMask = "255.255.255.0", Gateway = "198.18.7.254" });
        }

        /// <summary>
        /// An ARGEE program file: the V3 layout (12-byte header, then objects of a 12-byte header and
        /// little-endian data) with the order number (0x490098) and kernel version (0x490076)
        /// objects and a program body.
        /// </summary>
        public static byte[] ArgeeProgram(uint orderNumber, byte major, byte minor, byte generation = 0x30)
        {
            var objects = new List<byte>();
            foreach (var (uid, data) in new[] { (0x490098u, BitConverter.GetBytes(orderNumber)), (0x490076u, new byte[] { 0, 0, minor, major }) })
            {
                objects.AddRange(BitConverter.GetBytes(uid));
                objects.AddRange(new byte[4]);
                objects.AddRange(new byte[] { (byte)data.Length, 0, 0, 0 });
                objects.AddRange(data);
            }
            var file = new List<byte> { 0xFF, 0xFF, 0xFF, generation };
            file.AddRange(BitConverter.GetBytes(12 + objects.Count + 64));
            file.AddRange(new byte[] { 2, 0, 0, 0 });
            file.AddRange(objects);
            file.AddRange(Enumerable.Repeat((byte)0x11, 64));
            return file.ToArray();
        }

        private static string Upload(string ips, byte[] program)
        {
            var form = new MultipartFormDataContent
            {
                { new StringContent(_session), "sessionId" },
                { new StringContent(ips), "ip" },
                { new ByteArrayContent(program), "file", "program.argee" }
            };
            var response = Http.PostAsync("api/argee/Download", form).Result;
            var answer = JToken.Parse(response.Content.ReadAsStringAsync().Result);
            return string.Join(" ", answer.Select(r => $"{r["Ip"]}={(int)r["Error"]}"));
        }

        private static void Argee()
        {
            Out("start " + Post("api/argee/AsyncScanStart"));
            var progress = WaitCompleted("api/argee/AsyncScanProgress");
            Out($"progress {progress["Completed"]} {progress["Progress"]}");
            foreach (var d in Post("api/argee/AsyncScanResult").OrderBy(d => (string)d["ScannedDevice"]["Mac"]))
                Out($"argee {d["ScannedDevice"]["Mac"]} runtime={d["DeviceInfo"]["RuntimeVersion"]} title={d["DeviceInfo"]["ProjectTitle"]} running={d["DeviceInfo"]["IsProgramRunning"]} locked={d["DeviceInfo"]["IsLocked"]}");
            Out("scan " + Post("api/argee/Scan").Count());
            var dev1 = new { Mac = Mac1, Ip = Ip1, AdapterIp = Adapter };
            var dev2 = new { Mac = Mac2, Ip = Ip2, AdapterIp = Adapter };
            var dev3 = new { Mac = Mac3, Ip = Ip3, AdapterIp = Adapter };
            Out("runtime " + Post("api/argee/RuntimeVersion", dev1) + " " + Post("api/argee/RuntimeVersion", dev2));
            Out("supported " + Post("api/argee/IsArgeeSupported", dev2) + " " + Post("api/argee/IsArgeeSupported", dev3));
            Out("lock " + Post("api/argee/SetLockState", new { Mac = Mac1, Ip = Ip1, AdapterIp = Adapter, IsLocked = true }));
            var info = Post("api/argee/DeviceInfo", dev1);
            Out($"deviceinfo {info["RuntimeVersion"]} {info["ProjectTitle"]} {info["IsProgramRunning"]} {info["ProjectVersion"]}");
            Out("title " + Post("api/argee/ProjectTitle", dev1));
            Out("running " + Post("api/argee/IsProjectRunning", dev1) + " " + Post("api/argee/IsProjectRunning", dev2));
            // Errors: 0 none, 3 order number mismatch, 5 deprecated environment, 7 wrong format.
            Out("download " + Upload(Ip1, ArgeeProgram(6814100, 1, 2)));
            Out("downloadv2 " + Upload(Ip1, ArgeeProgram(6814100, 1, 9, 0x20)));
            Out("downloadother " + Upload(Ip1, ArgeeProgram(6814101, 1, 2)));
            Out("downloadnewer " + Upload(Ip1, ArgeeProgram(6814100, 1, 10)));
            Out("downloadbad " + Upload(Ip1, new byte[] { 1, 2, 3, 4, 5 }));
            var refused = Http.PostAsync("api/argee/Download", new MultipartFormDataContent { { new StringContent(Guid.NewGuid().ToString()), "sessionId" }, { new StringContent(Ip1), "ip" }, { new ByteArrayContent(new byte[16]), "file", "program.argee" } }).Result;
            Out($"downloadnosession {(int)refused.StatusCode} {Directory.GetFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RestService.Main.FirmwareController"), "BodyPart_*").Length}");
            var deleted = Post("api/argee/DeleteProgram", new { Ips = new[] { Ip1 } });
            Out("delete " + string.Join(" ", deleted.Select(r => $"{r["Ip"]}={(int)r["Error"]}")));
        }

        private static void Beep()
        {
            Out("start " + Post("api/beep/AsyncScanStart"));
            var progress = WaitCompleted("api/beep/AsyncScanProgress");
            Out($"progress {progress["Completed"]} {progress["Progress"]}");
            foreach (var d in Post("api/beep/AsyncScanResult"))
                Out($"beep {d["ScannedDevice"]["Mac"]} mode={d["BeepOperationMode"]} active={d["BeepActivated"]} status={d["MasterStatusSet"]} slaves={string.Join(",", d["SlaveDevices"].Select(x => (string)x["Mac"]))}");
            Out("refresh " + Post("api/beep/ScanRefresh").Count());
            Out("scan " + Post("api/beep/Scan").Count());
            Out("wink " + Post("api/beep/NetworkWink", new { Mac = Mac1 }));
        }

        private static void Diagnose()
        {
            Out("lasttime " + Post("api/diagnose/LastScanTime"));
            Out("start " + Post("api/diagnose/AsyncScanStart"));
            var progress = WaitCompleted("api/diagnose/AsyncScanProgress");
            Out($"progress {progress["Completed"]} {progress["Progress"]}");
            foreach (var d in Post("api/diagnose/AsyncScanResult").OrderBy(d => (string)d["ScannedDevice"]["Mac"]))
                Out($"diagnose {d["ScannedDevice"]["Mac"]} read={d["DiagnosticsRead"]} has={d["HasDiagnostics"]} errors={string.Join(",", d["Errors"].Select(e => (string)e["Code"]))}");
            var first = (DateTime)Post("api/diagnose/LastScanTime");
            Out("lasttime set");
            Out("refreshstart " + Post("api/diagnose/AsyncRefreshStart"));
            Thread.Sleep(300);
            WaitCompleted("api/diagnose/AsyncScanProgress");
            Out("refreshed " + ((DateTime)Post("api/diagnose/LastScanTime") > first));
            Out("scan " + Post("api/diagnose/Scan").Count());
            Out("scanrefresh " + Post("api/diagnose/ScanRefresh").Count(d => (bool)d["DiagnosticsRead"]));
        }

        /// <summary>
        /// The text each scan ends with, in the language the browser asks for.
        /// </summary>
        private static void Texts()
        {
            foreach (var language in new[] { "en", "de" })
            {
                Http.DefaultRequestHeaders.AcceptLanguage.Clear();
                Http.DefaultRequestHeaders.AcceptLanguage.ParseAdd(language);
                foreach (var scan in new[] { "argee", "beep", "diagnose" })
                {
                    Post($"api/{scan}/AsyncScanStart");
                    Out($"text {language} {scan} {WaitCompleted($"api/{scan}/AsyncScanProgress")["Info"]}");
                }
            }
        }

        private static void Update()
        {
            // The update stand-in: the files of version 2.0.0 under UpdateUrl (App.config).
            var zip = new MemoryStream();
            using (var archive = new System.IO.Compression.ZipArchive(zip, System.IO.Compression.ZipArchiveMode.Create, true))
                foreach (var (name, text) in new[] { ("tas.exe", "new program"), ("readme.txt", "version 2") })
                    using (var writer = new StreamWriter(archive.CreateEntry(name).Open()))
                        writer.Write(text);
            var files = new Dictionary<string, byte[]>
            {
                ["/taste/trayserver.json"] = Encoding.UTF8.GetBytes("{\"info_En\":\"changes-en.txt\",\"info\":\"changes.txt\",\"file\":\"tas-2.0.0.zip\",\"version\":\"2.0.0\"}"),
                ["/taste/changes-en.txt"] = Encoding.UTF8.GetBytes("fixed all"),
                ["/taste/tas-2.0.0.zip"] = zip.ToArray()
            };
            var listener = new System.Net.HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:8091/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = listener.GetContext();
                        Out("updateserver " + context.Request.Url.AbsolutePath);
                        if (files.TryGetValue(context.Request.Url.AbsolutePath, out var body))
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        else
                            context.Response.StatusCode = 404;
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();

            // A copy of the program folder.
            var folder = Directory.CreateDirectory(Path.Combine(_work, "program")).FullName;
            File.WriteAllText(Path.Combine(folder, "tas.exe"), "old program");
            RestService.Controller.UpdateController.CurrentExe = Path.Combine(folder, "tas.exe");
            RestService.Controller.UpdateController.ProgramVersion = "1.0.0";
            RestService.Controller.UpdateController.RestartAction = () => Out("restart called");

            var check = Post("api/update/check", new { CheckBetaVersion = false });
            Out($"check {check["ActualVersion"]} {check["AvailableVersion"]} {check["Filename"]} {check["CanInstallExe"]} {Encoding.UTF8.GetString(Convert.FromBase64String((string)check["ChangeLog"]))}");
            Out("install " + Post("api/update/install", new { CheckBetaVersion = false }));
            foreach (var file in Directory.GetFiles(folder).OrderBy(f => f))
                Out($"file {Path.GetFileName(file)} {File.ReadAllText(file)}");
            Out("restart " + Post("api/update/restart", new { }));
            Out("implemented " + Post("api/update/implemented", new { }));
            listener.Stop();
        }

        /// <summary>
        /// The services no route calls: CODESYS (through PlcServiceCli), firmware download and the
        /// BEEP master backup, called as their public methods.
        /// </summary>
        private static void Services()
        {
            // PlcServiceCli.exe where the tray server extracts it.
            var cli = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PlcServiceCli")).FullName;
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlcServiceCli.exe"), Path.Combine(cli, "PlcServiceCli.exe"));
            var codesys = new Brarivik.DeviceService.Codesys.CodesysService();
            var infos = codesys.GetApplicationInfos("admin", "pw", System.Net.IPAddress.Parse(Ip1)).Result;
            Out($"codesys appinfos {infos.Status} {infos.Json}");
            Out("codesys stop " + codesys.StopApplication("admin", "pw", System.Net.IPAddress.Parse(Ip1), "App 1").Result);
            // A dash-a in the password, which the log must not show, and in the user name.
            Out("codesys dashpassword " + codesys.StopApplication("admin", "pw-asecret9", System.Net.IPAddress.Parse(Ip1), "App 1").Result);
            Out("codesys dashuser " + codesys.StopApplication("max-admin", "pw", System.Net.IPAddress.Parse(Ip1), "App 1").Result);
            var scan = codesys.ScanCodesys(new Progress<Brarivik.DeviceService.Base.Model.ScanProgress>(), null, null).Result;
            Out("codesys scan " + scan.Count);
            // A tool that answers with many lines right before it exits, on stdout (app-infos) or
            // stderr (app-info), called many times at once as the scan does: every answer is read whole.
            var tool = Path.Combine(cli, "PlcServiceCli.exe");
            var answer = new[] { "[" }.Concat(Enumerable.Range(1, 2000).Select(i => $"  {{\"Name\": \"App {i}\"}}" + (i < 2000 ? "," : ""))).Concat(new[] { "]" }).ToArray();
            File.WriteAllLines(Path.Combine(cli, "answer.txt"), answer);
            File.WriteAllText(tool, "#!/bin/sh\ncase \"$7\" in app-infos) exec cat \"${0%/*}/answer.txt\";; *) exec cat \"${0%/*}/answer.txt\" >&2;; esac\n");
            System.Diagnostics.Process.Start("chmod", "+x " + tool).WaitForExit();
            var outAnswers = Enumerable.Range(0, 20).Select(_ => codesys.GetApplicationInfos("admin", "pw", System.Net.IPAddress.Parse(Ip1))).ToArray();
            var errAnswers = Enumerable.Range(0, 20).Select(_ => codesys.GetApplicationInfo("admin", "pw", System.Net.IPAddress.Parse(Ip1), "App 1")).ToArray();
            Out($"codesys whole {outAnswers.Count(t => t.Result.Json == string.Concat(answer))} {errAnswers.Count(t => t.Result.Json == string.Concat(answer))}");

            var firmware = new Brarivik.DeviceService.Firmware.FirmwareService();
            Out("firmware checkname " + firmware.CheckFileName(System.Net.IPAddress.Parse(Ip1), "BL20-E-GW-EN", 0x0100801F, "BL20_E_GW_EN_0100801F_V3.2.2.bin")
                + " " + firmware.CheckFileName(System.Net.IPAddress.Parse(Ip1), "BL20-E-GW-EN", 0x0100801F, "OTHER_0100801F_V3.2.2.bin"));
            var image = new FileInfo(Path.Combine(_work, "BL20_E_GW_EN_0100801F_V3.2.2.bin"));
            File.WriteAllBytes(image.FullName, Enumerable.Range(0, 4096).Select(i => (byte)i).ToArray());
            var id = firmware.Download(new List<string> { Ip1 }, image, Brarivik.Common.FirmwareDownload.Model.DownloadMode.AUTO);
            Brarivik.DeviceService.Firmware.Model.DeviceProgressInfo last = null;
            for (var i = 0; i < 600 && firmware.SessionProgress(id.ToString()) != null; i++)
            {
                last = firmware.DeviceProgress(Ip1, id.ToString()) ?? last;
                Thread.Sleep(100);
            }
            Out($"firmware {last?.IsDone} {last?.IsSuccess} {last?.IsError} {last?.Message} {image.Exists}");
            var failed = firmware.Download(new List<string> { "no-ip" }, image, Brarivik.Common.FirmwareDownload.Model.DownloadMode.AUTO);
            for (var i = 0; i < 50 && firmware.SessionProgress(failed.ToString()) != null; i++)
                Thread.Sleep(100);
            Out("firmware failed session ended " + (failed != Guid.Empty && firmware.SessionProgress(failed.ToString()) == null));

            var backup = new Brarivik.DeviceService.Beep.BeepBackupService();
            var counts = new Dictionary<uint, ushort> { [0x5A0002] = 1, [0x5A0003] = 1, [0x5A0006] = 32, [0x5A0009] = 4, [0x5A000A] = 32, [0x5A000B] = 32, [0x5A000C] = 32, [0x5A000D] = 1 };
            using (var mtxp = Brarivik.Protocols.Mtxp.Connector.MtxpConnector.OpenConnector($"type:ETHERNET;address:{Ip1};port:58554"))
                foreach (var o in counts)
                    for (ushort i = 0; i < o.Value; i++)
                        mtxp.SetObjAsync(o.Key, i, new[] { (byte)(o.Key & 0xFF), (byte)i }).Wait();
            var konfig = backup.BackupDevice(System.Net.IPAddress.Parse(Ip1)).Result;
            Out($"beepbackup {konfig.Objects.Count} {konfig.Objects.Sum(o => o.Data.Count)} {konfig.Objects[2].Data[5]}");
            using (var mtxp = Brarivik.Protocols.Mtxp.Connector.MtxpConnector.OpenConnector($"type:ETHERNET;address:{Ip1};port:58554"))
                mtxp.SetObjAsync(0x5A0006, 5, new byte[] { 0xEE }).Wait();
            backup.RestoreDevice(System.Net.IPAddress.Parse(Ip1), konfig).Wait();
            using (var mtxp = Brarivik.Protocols.Mtxp.Connector.MtxpConnector.OpenConnector($"type:ETHERNET;address:{Ip1};port:58554"))
                Out("beeprestore " + Convert.ToBase64String(mtxp.GetObjAsync(0x5A0006, 5, 1).Result));
        }
    }
}
