using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Base.Model;
using Brarivik.DeviceService.Diagnose.Model;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.DeviceService.Diagnose
{
    /// <summary>
    /// Scans the network and reads the diagnostics (diagnostic list and error log) of each device
    /// over MTXP; keeps the result and the time of the last scan.
    /// </summary>
    public class DiagnoseService : BaseIbtpService
    {
        private List<ScannedDiagnosticDevice> _lastDiagnoseScan;

        private DateTime? _lastScanTime;

        public async Task<List<ScannedDiagnosticDevice>> ScanDiagnose(IProgress<ScanProgress> progress, CancellationToken? ct, List<string> additionalIps)
        {
            try
            {
                SetScanProgress(progress, false, 1, LocalizeMessage("msgDiagnoseScanStarted"));
                await DoDiagnoseScan(progress, ct, true, additionalIps);
                SetScanProgress(progress, true, 100, LocalizeMessage("msgDiagnoseScanSuccessful"));
            }
            catch (Exception exception)
            {
                LogException(exception);
                SetScanProgress(progress, true, 100, LocalizeMessage("msgDiagnoseScanFailed"));
            }
            return _lastDiagnoseScan;
        }

        /// <summary>
        /// Scans (or takes the last scan unless refresh), adds the extra addresses that answer ping
        /// and reads each device's diagnostics (progress 70 to 100).
        /// </summary>
        public async Task<List<ScannedDiagnosticDevice>> DoDiagnoseScan(IProgress<ScanProgress> progress, CancellationToken? ct, bool refresh, List<string> additionalIps)
        {
            var devices = new List<ScannedDevice>(await GetIbtpScan(progress, ct, refresh));
            await AddDevices(devices, additionalIps);

            _lastDiagnoseScan = await ReadDiagnostics(progress, devices);
            _lastScanTime = DateTime.Now;
            return _lastDiagnoseScan;
        }

        /// <summary>
        /// Reads the diagnostics of the devices of the last diagnose scan again, and of the extra
        /// addresses; no network scan.
        /// </summary>
        public async Task<List<ScannedDiagnosticDevice>> RefreshDiagnoseScan(IProgress<ScanProgress> progress, CancellationToken? ct, List<string> additionalIps)
        {
            try
            {
                if (_lastDiagnoseScan == null)
                    return await ScanDiagnose(progress, ct, additionalIps);
                SetScanProgress(progress, false, 1, LocalizeMessage("msgDiagnoseScanStarted"));
                var devices = _lastDiagnoseScan.Select(d => d.ScannedDevice).ToList();
                await AddDevices(devices, additionalIps);
                _lastDiagnoseScan = await ReadDiagnostics(progress, devices);
                _lastScanTime = DateTime.Now;
                SetScanProgress(progress, true, 100, LocalizeMessage("msgDiagnoseScanSuccessful"));
            }
            catch (Exception exception)
            {
                LogException(exception);
                SetScanProgress(progress, true, 100, LocalizeMessage("msgDiagnoseScanFailed"));
            }
            return _lastDiagnoseScan;
        }

        /// <summary>
        /// Adds the extra addresses that are not in the list and answer ping.
        /// </summary>
        private async Task AddDevices(List<ScannedDevice> devices, List<string> additionalIps)
        {
            if (additionalIps == null)
                return;
            foreach (var ip in additionalIps.Where(ip => devices.All(d => d.Ip != ip)))
            {
                var device = await ReadScannedDeviceInfo(IPAddress.Parse(ip));
                if (device != null && device.TasteRespondsToPing)
                    devices.Add(device);
            }
        }

        private async Task<List<ScannedDiagnosticDevice>> ReadDiagnostics(IProgress<ScanProgress> progress, List<ScannedDevice> devices)
        {
            var result = new ConcurrentBag<ScannedDiagnosticDevice>();
            var done = 0;
            await ParallelForEachAsync(devices, async sd =>
            {
                result.Add(await ReadDiagnostic(sd));
                SetScanProgress(progress, false, 70 + 30 * Interlocked.Increment(ref done) / devices.Count, LocalizeMessage("msgDiagnoseScanRetrievingInfo"));
            });
            return devices.Select(d => result.First(r => r.ScannedDevice == d)).ToList();
        }

        private async Task<ScannedDiagnosticDevice> ReadDiagnostic(ScannedDevice device)
        {
            var result = new ScannedDiagnosticDevice { ScannedDevice = device, ReadTime = DateTime.Now };
            try
            {
                using (IMtxpConnector mtxp = MtxpConnector.OpenConnector("type:ETHERNET;address:" + device.Ip + ";port:58554"))
                {
                    try
                    {
                        result.DiagnosticData = await mtxp.GetDiagDataAsync() ?? new byte[0];
                        result.Errors = (await mtxp.GetGatewayErrorListAsync())
                            .Select(e => new GatewayError { Uptime = e.Uptime, Code = e.Code.ToString() }).ToList();
                        result.DiagnosticsRead = true;
                        result.HasDiagnostics = result.DiagnosticData.Any(b => b != 0) || result.Errors.Any();
                    }
                    finally
                    {
                        mtxp.Disconnect();
                    }
                }
            }
            catch (Exception exception)
            {
                LogString($"Diagnostics of {device.Ip} not read: {exception.Message}", LogLevel.Info);
            }
            return result;
        }

        public List<ScannedDiagnosticDevice> GetScannedDeviceList()
        {
            return _lastDiagnoseScan ?? new List<ScannedDiagnosticDevice>();
        }

        public DateTime? GetLastScanTime()
        {
            return _lastScanTime;
        }
    }
}
