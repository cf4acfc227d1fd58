/*
 * Exposes HTTP endpoints under api/ibtp that check the caller's session and hand each device
 * request to an IbtpService, turning MAC and IP strings into PhysicalAddress and IPAddress values.
 * Scans run in the background: AsyncScanStart and DynamicScan start them, every progress report is
 * written into the shared _lastScanProgress, and clients poll AsyncScanProgress or
 * DynamicScanProgress, then read _lastScan through AsyncScanResult, Scan or DynamicScanProgress.
 * OpenDevice looks up a device in _lastScan and records it in OpenedDevices. GetOpenedDevices
 * lists those devices by MAC, and CloseDevice removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Web.Http;
using System.Net;
using Brarivik.DeviceService.Ibtp;
using Brarivik.DeviceService.Base.Model;
using Multilanguage;
using System.Net.Http;

namespace RestService.Controller
{
    public class IbtpController : BaseIbtpController
    {
        /// <summary>
        /// Shared by every request and session for the life of the process, so each use locks it.
        /// An entry is added by OpenDevice and removed only by CloseDevice, and is keyed by MAC so
        /// a device is listed once however often it is opened.
        /// </summary>
        protected static readonly Dictionary<PhysicalAddress, ScannedDevice> OpenedDevices =
            new Dictionary<PhysicalAddress, ScannedDevice>();

        [HttpPost]
        [Route("api/ibtp/AsyncScanStart")]
        public string AsyncScanStart([FromBody] SessionIdJson json)
        {
            // This check makes a rejected session fail the request itself. The task below is not
            // awaited, so the caller only ever gets "running"; an error of its own check or of the
            // scan ends the progress with the error's message.
            CheckAccess(json);
            // The new scan's progress starts unfinished, so the last scan's end does not read as its own.
            _lastScanProgress = new ScanProgress { Completed = false, Progress = 0, Info = "" };
            Task.Factory.StartNew(async () =>
            {
                CheckAccess(json);
                // Each progress report replaces the shared field that AsyncScanProgress returns.
                var prog = new Progress<ScanProgress>(prg =>
                {
                    _lastScanProgress = prg;
                });
                // _lastScan is replaced only when the scan succeeds, so a failed scan leaves the
                // previous list in place.
                _lastScan = await GetService<IbtpService>(CurrentLanguage).Scan(prog);
            }).Unwrap().ContinueWith(t =>
            {
                // The last reported number is kept: a scan that fails after reporting 40 ends as
                // Completed true, Progress 40, Info set to the error text, after which
                // AsyncScanResult returns whatever _lastScan held before.
                _lastScanProgress = new ScanProgress { Completed = true, Progress = _lastScanProgress.Progress, Info = t.Exception.GetBaseException().Message };
            }, TaskContinuationOptions.OnlyOnFaulted);
            // The scan is still running at this point, so the client must poll AsyncScanProgress
            // until Completed before calling AsyncScanResult.
            return "running";
        }

        [HttpPost]
        [Route("api/ibtp/AsyncScanProgress")]
        public ScanProgress AsyncScanProgress([FromBody] SessionIdJson json)
        {
            CheckAccess(json);
            // Returns the object last written by any scan, whether started here, by ScanRefresh or
            // by DynamicScan.
            return _lastScanProgress;
        }

        [HttpPost]
        [Route("api/ibtp/AsyncScanResult")]
        public List<Brarivik.DeviceService.Base.Model.ScannedDevice> AsyncScanResult([FromBody] SessionIdJson json)
        {
            CheckAccess(json);
            return DoInAction(() =>
            {
                // Guards against reading a list that a running scan has not yet replaced.
                if (!_lastScanProgress.Completed)
                    throw new MultilanguageException(CurrentLanguage, "msgNetworkScanNotCompleted");
                // Unlike Scan, a null _lastScan is returned as is.
                return _lastScan;

            });
        }

        [HttpPost]
        [Route("api/ibtp/ScanRefresh")]
        public async Task<List<ScannedDevice>> ScanRefresh([FromBody] SessionIdJson json)
        {
            CheckAccess(json);

            // Runs the scan within the request and awaits it. Its reports still update the shared
            // progress, so clients polling AsyncScanProgress see them too.
            return await DoInActionAsync( async () =>
            {
                var prog = new Progress<ScanProgress>(prg =>
                {
                    _lastScanProgress = prg;
                });
                _lastScan = await GetService<IbtpService>(CurrentLanguage).Scan(prog);
                return _lastScan;

            });
        }

        [HttpPost]
        [Route("api/ibtp/Scan")]
        public async Task<List<ScannedDevice>> Scan([FromBody] SessionIdJson json)
        {

            // No scanning happens here. The cached list is returned, and an access failure inside
            // the task comes back as an exception at the await.
            return await Task.Factory.StartNew(() =>
              {
                  CheckAccess(json);
                  // A null list becomes an empty one, so callers never receive null.
                  if (_lastScan == null)
                      return new List<ScannedDevice>();
                  return _lastScan;
              });
        }

        [HttpPost]
        [Route("api/ibtp/DynamicScan")]
        public async Task<List<BasicScannedDevice>> DynamicScan([FromBody] SessionIdJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {
                // The session id goes to GetService here, and the detail task reuses this same
                // service instance, which DynamicScanProgress later reads through.
                var srv = GetService<IbtpService>(CurrentLanguage, json.SessionId);
                var devs = await srv.BasicScan(); // fast scan
                // The progress of an earlier scan must not read as this detail scan's end.
                _lastScanProgress = new ScanProgress { Completed = false, Progress = 30, Info = "" };
                // This task is not awaited, so the request returns the basic results while the
                // detail scan continues and reports into _lastScanProgress.
                var detailScan = Task.Factory.StartNew(async () => // then start detail scan
                {
                    var prog = new Progress<ScanProgress>(prg =>
                    {
                        _lastScanProgress = prg;
                    });
                    await srv.DoDetailScan(prog, null, 0, 30, 70, 100);
                }).Unwrap().ContinueWith(t => // a failed detail scan ends the progress with the error's message
                {
                    _lastScanProgress = new ScanProgress { Completed = true, Progress = _lastScanProgress.Progress, Info = t.Exception.GetBaseException().Message };
                }, TaskContinuationOptions.OnlyOnFaulted);
                return devs; // return the preliminary results
            });
        }

        /// <summary>
        /// Request the current state of a dynamic detail scan
        /// </summary>
        /// <param name="json">session token</param>
        /// <returns>
        /// The current state and progress of the ongoing detail scan, including the devices captured so far
        /// </returns>
        [HttpPost]
        [Route("api/ibtp/DynamicScanProgress")]
        public DynamicScanProgress DynamicScanProgress([FromBody] SessionIdJson json)
        {
            CheckAccess(json);
            return DoInAction(() =>
            {
                var srv = GetService<IbtpService>(CurrentLanguage, json.SessionId);
                // _lastScan is refreshed from the service only once the detail scan is completed,
                // so AsyncScanResult and OpenDevice then see the detailed list.
                if (_lastScanProgress.Completed)
                    _lastScan = srv.GetLastScan();
                // FetchDetailScanResults is called on every poll, whether or not the scan has
                // finished.
                var r = new DynamicScanProgress
                {
                    Completed = _lastScanProgress.Completed,
                    Info = _lastScanProgress.Info,
                    Progress = _lastScanProgress.Progress,
                    FetchedDevices = srv.FetchDetailScanResults()
                };

                return r;
            });
        }

        [HttpPost]
        [Route("api/ibtp/Wink")]
        public async Task<bool> Wink([FromBody] SessionIdMacIpJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {
                IPAddress ip = null;
                // A missing or malformed Ip leaves ip null, and Wink is called with a null
                // address.
                IPAddress.TryParse(json.Ip, out ip);
                // Colons are removed first, so "00:11:22:33:44:55" is parsed as "001122334455".
                await GetService<IbtpService>(CurrentLanguage).Wink(PhysicalAddress.Parse(json.Mac.Replace(":", "")), ip);

                return true;
            });
        }

        [HttpPost]
        [Route("api/ibtp/GetDevice")]
        public async Task<ScannedDevice> GetDevice([FromBody] ExtendedIpJson json)
        {
            CheckAccess(json);
            return await DoInActionAsync(async () =>
            {
                // Here the Mac string is parsed as sent, without the colon removal done in Wink
                // and SetTime.
                return await GetService<IbtpService>(CurrentLanguage).GetDevice(PhysicalAddress.Parse(json.Mac));
            });
        }



        [HttpPost]
        [Route("api/ibtp/ReadDeviceInfo")]
        public async Task<ScannedDevice> ReadDeviceInfo([FromBody] IpJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {
                return await GetService<IbtpService>(CurrentLanguage).ReadScannedDeviceInfo(IPAddress.Parse(json.Ip));
            });
        }

        [HttpPost]
        [Route("api/ibtp/Reset")]
        public async Task<bool> Reset([FromBody] ResetModeJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {
                // Reset's result is neither awaited nor read, so true is returned as soon as the
                // call returns.
                GetService<IbtpService>(CurrentLanguage).Reset(PhysicalAddress.Parse(json.Mac), json.Mode);
                return true;
            });
        }

        [HttpPost]
        [Route("api/ibtp/CheckDevice")]
        public async Task<bool> CheckDevice([FromBody] SessionIdMacJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {
                return await GetService<IbtpService>(CurrentLanguage).CheckDevice(
                    PhysicalAddress.Parse(json.Mac));
            });
        }

        [HttpPost]
        [Route("api/ibtp/SetTime")]
        public async Task<bool> SetTime([FromBody] SetTimeJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {

                await GetService<IbtpService>(CurrentLanguage).SetTime(PhysicalAddress.Parse(json.Mac.Replace(":", "")), json.Time);
                return true;
            });
        }

        [HttpPost]
        [Route("api/ibtp/SetProfinetName")]
        public async Task<bool> SetProfinetName([FromBody] SetProfinetNameJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {

                await GetService<IbtpService>(CurrentLanguage).SetProfinetName(PhysicalAddress.Parse(json.Mac), json.Name);
                return true;
            });
        }


        [HttpPost]
        [Route("api/ibtp/GetObj")]
        public async Task<List<byte>> GetObj([FromBody] GetObjJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {
                var list = await GetService<IbtpService>(CurrentLanguage).GetObj(PhysicalAddress.Parse(json.Mac), json.GomId, json.GomInst);
                // The returned byte sequence is copied into a List<byte> for the response.
                return list.ToList();
            });
        }

        [HttpPost]
        [Route("api/ibtp/CheckPassword")]
        public async Task<bool> CheckPassword([FromBody] CheckPasswordJson json)
        {
            CheckAccess(json);
            IPAddress ip;
            // As in Wink, an unparsable Ip gives a null address instead of an error.
            IPAddress.TryParse(json.Ip, out ip);
            return await DoInActionAsync(async () =>
            {
                return await GetService<IbtpService>(CurrentLanguage).CheckPassword(PhysicalAddress.Parse(json.Mac), json.Password, ip);
            });
        }


        [HttpPost]
        [Route("api/ibtp/CheckActiveProtocols")]
        public async Task<List<string>> CheckActiveProtocols([FromBody] SessionIdMacJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {
                return await GetService<IbtpService>(CurrentLanguage).CheckActiveProtocols(PhysicalAddress.Parse(json.Mac));
            });
        }

        [HttpPost]
        [Route("api/ibtp/ChangePassword")]
        public async Task<bool> ChangePassword([FromBody] ChangePasswordJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {
                return await GetService<IbtpService>(CurrentLanguage).ChangePassword(PhysicalAddress.Parse(json.Mac), json.OldPassword, json.NewPassword);
            });
        }


        [HttpPost]
        [Route("api/ibtp/SetAddress")]
        public bool SetAddress([FromBody] SetAddressJson json)
        {
            CheckAccess(json);

            return DoInAction(() =>
             {
                 // All four address strings must parse; any malformed one throws before the
                 // service is called.
                 return GetService<IbtpService>(CurrentLanguage).SetAddress(PhysicalAddress.Parse(json.MacAddress), IPAddress.Parse(json.NewIp), IPAddress.Parse(json.SubnetMask), IPAddress.Parse(json.Gateway));
             });
        }

        [HttpPost]
        [Route("api/ibtp/OpenDevice")]
        public async Task<HttpResponseMessage> OpenDevice([FromBody] OpenDeviceJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
             {
                 var response = new HttpResponseMessage { StatusCode = HttpStatusCode.BadRequest };
                 var ip = json.Url.Replace(@"http://", string.Empty);
                 ScannedDevice device = null;
                 if (_lastScan != null)
                 {
                     device = _lastScan.FirstOrDefault(x => x.Ip != null && x.Ip.Equals(ip));
                 }
                 // The BadRequest default is overwritten before anything is checked, so a returned
                 // response is always OK.
                 response.StatusCode = HttpStatusCode.OK;
                 // A device missing from the last scan is not recorded, but the cookie below is
                 // still set. A MAC that is already open keeps its first entry.
                 lock (OpenedDevices)
                     if (device != null && !OpenedDevices.ContainsKey(PhysicalAddress.Parse(device.Mac)))
                         OpenedDevices.Add(PhysicalAddress.Parse(device.Mac), device);

                 // The cookie holds the full Url, is valid for one day, and is scoped to the host
                 // the request was sent to.
                 var ck = new System.Net.Http.Headers.CookieHeaderValue(ProxyController.DeviceCookie, json.Url)
                 {
                     Expires = DateTimeOffset.Now.AddDays(1),
                     Domain = Request.RequestUri.Host,
                     Path = "/"
                 };
                 response.Headers.AddCookies(new[] { ck });
                 // The body carries only the proxy's network timeout, formatted as text.
                 response.Content = new StringContent(string.Format("{0}", ProxyController.NetworkTimeout));

                 return response;
             });
        }

        [HttpGet]
        [Route("api/ibtp/GetOpenedDevices")]
        public async Task<string> GetOpenedDevices([FromUri] SessionIdJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {
                List<string> keys;
                // The keys are copied under the lock so serialization runs without holding it.
                // PhysicalAddress.ToString gives hex digits without separators, such as
                // "001122334455".
                lock (OpenedDevices)
                    keys = OpenedDevices.Keys.Select(x => x.ToString()).ToList();
                return await Task.FromResult(Newtonsoft.Json.JsonConvert.SerializeObject(keys));
            });
        }

        [HttpPost]
        [Route("api/ibtp/CloseDevice")]
        public async Task<bool> CloseDevice([FromBody] SessionIdMacJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync(async () =>
            {
                // Keys compare by address bytes, so any format PhysicalAddress.Parse accepts finds
                // the entry.
                var key = PhysicalAddress.Parse(json.Mac);
                bool success;
                lock (OpenedDevices)
                {
                    // The check and removal share one lock, so two concurrent closes of one MAC
                    // return true only once. An unknown MAC gives false.
                    success = OpenedDevices.ContainsKey(key);
                    if (success)
                        OpenedDevices.Remove(key);
                }
                return await Task.FromResult<bool>(success);
            });
        }
    }
}
