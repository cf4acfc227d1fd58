/*
 * Serves HTTP POST endpoints that scan the network for beep devices and make one device wink. Scan
 * results and scan progress are kept in fields shared by every request. The asynchronous path
 * needs calls in order: AsyncScanStart, then AsyncScanProgress polled until Completed, then
 * AsyncScanResult. BeepScan only returns the stored result, while ScanRefresh rescans and waits
 * for the new result.
 */
using Multilanguage;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Web.Http;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Base.Model;
using Brarivik.DeviceService.Beep;
using Brarivik.DeviceService.Beep.Model;

namespace RestService.Controller
{
    public class BeepController : BaseIbtpController
    {
        /// <summary>
        /// Static, so a scan's result outlives the controller instance that made it; it stays null
        /// until the first scan finishes.
        /// </summary>
        private static List<ScannedBeepDevice> _lastBeepScan;

        private static BeepService _beepService;

        [HttpPost]
        [Route("api/beep/ScanRefresh")]
        public async Task<List<ScannedBeepDevice>> ScanRefresh([FromBody] SessionIdAdditionalIpsJson json)
        {
            CheckAccess(json);
            return await DoInActionAsync(async () =>
            {
                // Each progress report overwrites the shared progress, so AsyncScanProgress can
                // also follow a refresh scan.
                IProgress<ScanProgress> prgHandler = new Progress<ScanProgress>(prg => _lastScanProgress = prg);

                _lastBeepScan = await GetService<BeepService>(CurrentLanguage).DoBeepScan(prgHandler, null, true, json.AdditionalIps);

                return _lastBeepScan;
            });
        }

        [HttpPost]
        [Route("api/beep/Scan")]
        public async Task<List<ScannedBeepDevice>> BeepScan([FromBody] SessionIdAdditionalIpsJson json)
        {
            return await Task.Factory.StartNew(() =>
            {
                CheckAccess(json);
                // Before any scan has finished, callers get an empty list instead of null.
                return _lastBeepScan ?? new List<ScannedBeepDevice>();
            });
        }

        [HttpPost]
        [Route("api/beep/AsyncScanStart")]
        public string AsyncScanStart([FromBody] SessionIdAdditionalIpsJson json)
        {
            CheckAccess(json);
            // The new scan's progress starts unfinished, so the last scan's end does not read as its own.
            _lastScanProgress = new ScanProgress { Completed = false, Progress = 0, Info = "" };
            // The scan task is not awaited, so the endpoint returns "running" at once while the
            // scan goes on.
            Task.Factory.StartNew(async () =>
            {
                IProgress<ScanProgress> prgHandler = new Progress<ScanProgress>(prg => _lastScanProgress = prg);

                // The stored list is replaced only when the scan completes, so until then readers
                // still see the previous result.
                _lastBeepScan = await GetService<BeepService>(CurrentLanguage).ScanBeep(prgHandler, null, json.AdditionalIps);

            });
            return "running";
        }

        [HttpPost]
        [Route("api/beep/AsyncScanProgress")]
        public ScanProgress AsyncScanProgress([FromBody] SessionIdJson json)
        {
            CheckAccess(json);
            return _lastScanProgress;
        }

        [HttpPost]
        [Route("api/beep/AsyncScanResult")]
        public List<ScannedBeepDevice> AsyncScanResult([FromBody] SessionIdJson json)
        {
            CheckAccess(json);
            return DoInAction(() =>
            {
                // Reading the result during a running scan raises the localized
                // "msgBeepScanNotCompleted" error.
                if (!_lastScanProgress.Completed)
                {
                    throw new MultilanguageException(CurrentLanguage, "msgBeepScanNotCompleted");
                }
                return _lastBeepScan;
            });
        }

        [HttpPost]
        [Route("api/beep/NetworkWink")]
        public async Task<bool> NetworkWink([FromBody] SessionIdMacJson json)
        {
            CheckAccess(json);
            return await DoInActionAsync(async () =>
            {
                var beepDev = GetService<BeepService>(CurrentLanguage);
                // A malformed MAC string makes PhysicalAddress.Parse throw a FormatException.
                await beepDev.NetworkWink(PhysicalAddress.Parse(json.Mac));
                return true;
            });
        }
    }
}
