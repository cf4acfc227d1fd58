/*
 * Exposes HTTP POST endpoints for DCP network device operations, each of which first calls
 * CheckAccess on the posted session data. Each endpoint then gets a DcpService for the current
 * language and runs its work inside DoInAction or DoInActionAsync. Scanning also has a polling
 * workflow. AsyncScanStart resets static state and starts a background scan that writes its
 * progress, result or error into static fields. AsyncScanProgress reads that progress, and
 * AsyncScanResult returns the device list once the scan has completed. Device endpoints take a MAC
 * string and an adapter IP and pass parsed PhysicalAddress and IPAddress values to the service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using System.Net;
using System.Web.Http;
using RestService.Controller;
using Brarivik.Tas.Dcp.Service;
using Brarivik.DeviceService.Base.Model;

namespace Brarivik.Tas.Dcp.Restservice
{
    public class DcpController : BaseController
    {
        /// <summary>
        /// These fields are static, so every request and controller instance shares one scan state,
        /// and starting a new scan overwrites the previous one's result, error and progress.
        /// </summary>
        protected static List<ScannedDcpDevice> _lastScan;
        protected static ScanProgress _lastScanProgress;
        private static Exception _lastScanError;

        static DcpController()
        {
            // Gives AsyncScanProgress a non-null, not-completed value to return before any scan
            // has been started.
            _lastScanProgress = new ScanProgress{ Completed = false, Progress = 0, Info = ""};

            Resource.LanguageSupport.UseLanguageSupport();
        }

        [HttpPost]
        [Route("api/dcp/AsyncScanStart")]
        public string AsyncScanStart([FromBody]SessionIdJson json)
        {
            CheckAccess(json);

            // A new scan starts from an empty, not completed state.
            _lastScan = null;
            _lastScanError = null;
            _lastScanProgress = new ScanProgress{ Completed = false, Progress = 0, Info = ""};

            // StartNew with an async lambda yields a Task<Task>, and Unwrap returns a task that
            // finishes only when the awaited Scan finishes. Without it, the OnlyOnFaulted
            // continuation would watch only the outer task, which ends at the first await, and it
            // would miss Scan failures.
            Task.Factory.StartNew(async () =>
            {
                // This runs on a background thread, so an exception here faults the task and is
                // recorded as the scan error rather than returned to the caller.
                CheckAccess(json);

                var updateProgress = new Progress<ScanProgress>(prg =>
                {
                    _lastScanProgress = prg;
                });
                _lastScan = await GetService<DcpService>(CurrentLanguage).Scan(updateProgress);
            }).Unwrap().ContinueWith(t =>
            {
                // GetBaseException unwraps the AggregateException, so AsyncScanResult rethrows the
                // original failure.
                _lastScanError = t.Exception.GetBaseException();
                // The progress is marked completed so that pollers stop waiting. The last reported
                // percentage is kept, and the error message goes into Info.
                _lastScanProgress = new ScanProgress{ Completed = true, Progress = _lastScanProgress.Progress, Info = _lastScanError.Message };
            }, TaskContinuationOptions.OnlyOnFaulted);

            // Returns immediately. Clients then poll AsyncScanProgress and call AsyncScanResult
            // once it reports completion.
            return "running";
        }

        [HttpPost]
        [Route("api/dcp/AsyncScanProgress")]
        public ScanProgress AsyncScanProgress([FromBody]SessionIdJson json)
        {
            CheckAccess(json);

            return _lastScanProgress;
        }


        [HttpPost]
        [Route("api/dcp/AsyncScanResult")]
        public List<ScannedDcpDevice> AsyncScanResult([FromBody]SessionIdJson json)
        {
            CheckAccess(json);

            return DoInAction<List<ScannedDcpDevice>>( () => 
            {
                // The error is checked first. A failed scan is marked Completed but leaves
                // _lastScan null, so without this check the caller would get "not completed"
                // instead of the real failure.
                if (_lastScanError != null)
                    throw _lastScanError;

                // Completion comes from the progress reports and the assigned result.
                if (_lastScanProgress.Completed == false || _lastScan == null)
                    throw new Multilanguage.MultilanguageException(CurrentLanguage, "msgNetworkScanNotCompleted");

                return _lastScan;
            });
        }

        [HttpPost]
        [Route("api/dcp/ScanRefresh")]
        public async Task<List<ScannedDcpDevice>> ScanRefresh([FromBody]SessionIdJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync<List<ScannedDcpDevice>>(async () =>
            {
                // Unlike the async workflow, this awaits the scan within the request and does not
                // touch the static scan state.
                return await GetService<DcpService>(CurrentLanguage).BasicScan();
            });
        }

        [HttpPost]
        [Route("api/dcp/Scan")]
        public List<ScannedDcpDevice> Scan([FromBody]SessionIdJson json)
        {
            CheckAccess(json);

            return DoInAction<List<ScannedDcpDevice>>(() =>
            {
                return GetService<DcpService>(CurrentLanguage).LastScan();
            });
        }

        [HttpPost]
        [Route("api/dcp/Wink")]
        public async Task<bool> Wink([FromBody]SessionIdAdapterMacJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync<bool>(async () =>
            {
                var dcp = GetService<DcpService>(CurrentLanguage);

                // The colons are stripped and the text is uppercased so that PhysicalAddress.Parse
                // accepts it. For example, "00:1b:1b:12:34:56" becomes "001B1B123456".
                PhysicalAddress mac = PhysicalAddress.Parse(json.Mac.Replace(":","").ToUpper());
                return dcp.Wink(IPAddress.Parse(json.AdapterIp), mac);
            });
        }

        [HttpPost]
        [Route("api/dcp/FactoryReset")]
        public async Task<bool> FactoryReset([FromBody]SessionIdAdapterMacJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync<bool>(async () =>
            {
                var dcp = GetService<DcpService>(CurrentLanguage);

                PhysicalAddress mac = PhysicalAddress.Parse(json.Mac.Replace(":", "").ToUpper());
                return dcp.FactoryReset(IPAddress.Parse(json.AdapterIp), mac);
            });
        }

        [HttpPost]
        [Route("api/dcp/SetIpConfiguration")]
        public async Task<bool> SetIpConfiguration([FromBody]SessionSetIpconfigurationJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync<bool>(async () =>
            {
                var dcp = GetService<DcpService>(CurrentLanguage);

                PhysicalAddress mac = PhysicalAddress.Parse(json.Mac.Replace(":", "").ToUpper());

                // Every address string is parsed before the service is called, so a malformed IP,
                // mask or gateway throws inside DoInActionAsync and nothing is sent.
                return dcp.SetIpConfiguration(
                    IPAddress.Parse(json.AdapterIp),
                    mac,
                    IPAddress.Parse(json.IpAddress),
                    IPAddress.Parse(json.SubNetMask),
                    IPAddress.Parse(json.Gateway),
                    json.SetPermanent);
            });
        }

        [HttpPost]
        [Route("api/dcp/SetProfinetName")]
        public async Task<bool> SetProfinetName([FromBody]SessionSetProfinetNameJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync<bool>(async () =>
            {
                var dcp = GetService<DcpService>(CurrentLanguage);

                PhysicalAddress mac = PhysicalAddress.Parse(json.Mac.Replace(":", "").ToUpper());

                return dcp.SetName(
                    IPAddress.Parse(json.AdapterIp),
                    mac,
                    json.Name,
                    json.SetPermanent);
            });
        }

        [HttpPost]
        [Route("api/dcp/DriverInfo")]
        public async Task<NPCatDriverInfo> GetDriverInfo([FromBody]SessionIdJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync<NPCatDriverInfo>(async () =>
            {
                return GetService<DcpService>(CurrentLanguage).GetNPCatDriverInfo();
            });
        }


        [HttpPost]              
        [Route("api/dcp/supported")]
        public async Task<bool> DcpSupported([FromBody]SessionIdJson json)
        {
            CheckAccess(json);

            return await DoInActionAsync<bool>(async () =>
            {
                return GetService<DcpService>(CurrentLanguage).DcpSupported();
            });
        }
    }
}
