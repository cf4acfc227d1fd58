/*
 * Finds devices running a Codesys runtime, keeps the latest result in _lastCodesysDevicesScan, and
 * forwards queries and application commands to single devices. ScanCodesys wraps
 * DoCodesysDevicesScan with start and end progress reports; that method first runs the base-class
 * scan, then reads runtime details for each supported device and for each manually added IP in
 * parallel. ReadDeviceDetails only works after a scan has filled the cache, and ReadSingleDevice
 * merges one device into the cache by MAC. Info getters open a short-lived
 * CodesysDeviceInfoService per call, while application commands build command lines for
 * PlcHandlerService, which runs an external CLI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Base.Model;
using Brarivik.DeviceService.Codesys.Model;
using Multilanguage;
using Brarivik.Common.Logging;
using Brarivik.DeviceService.Codesys.Extensions;
using Newtonsoft.Json;

namespace Brarivik.DeviceService.Codesys
{
    public class CodesysService : BaseIbtpService
    {
        /// <summary>
        /// Cache of the latest scan; null until ScanCodesys succeeds or ReadSingleDevice finds a
        /// device, replaced wholesale by each successful scan.
        /// </summary>
        private List<CodesysDevice> _lastCodesysDevicesScan;

        /// <summary>
        /// On any exception the error is logged, a failure message is reported at 100 percent, and
        /// the previous cached list is returned, which is null if no scan has ever succeeded.
        /// </summary>
        public async Task<List<CodesysDevice>> ScanCodesys(
        IProgress<ScanProgress> progress,
        CancellationToken? ct,
        List<string> additionalIps)
        {
            try
            {
                SetScanProgress(progress, false, 0, LocalizeMessage("msgCodesysScanStarted"));
                // Whether a cached scan already exists is passed as the refresh argument, and the
                // field is only replaced if the scan completes.
                this._lastCodesysDevicesScan = 
                    await DoCodesysDevicesScan(progress, ct, this._lastCodesysDevicesScan != null, additionalIps);

                SetScanProgress(progress, true, 100, LocalizeMessage("msgCodesysScanSuccessful",this._lastCodesysDevicesScan.Count));
            }
            catch (Exception ex)
            {
                this.LogException(ex);
                SetScanProgress(progress, true, 100, LocalizeMessage("msgCodesysScanFailed"));
            }
            return this._lastCodesysDevicesScan;
        }

        /// <summary>
        /// progress must not be null. Detail reads run concurrently and add to a ConcurrentBag, so
        /// the order of the returned list is not defined; the list itself is never null.
        /// </summary>
        public async Task<List<CodesysDevice>> DoCodesysDevicesScan(
            IProgress<ScanProgress> progress,
            CancellationToken? ct,
            bool refresh, List<string> manualAddedIps)
        {

            if (progress == null)
                throw new ArgumentNullException("progress");


            List<ScannedDevice> scanResults = await GetIbtpScan(progress, ct, refresh);
            var result = new System.Collections.Concurrent.ConcurrentBag<CodesysDevice>();

            // Held as a float so 30 * deviceIndex / count is a float division; for example count
            // 10 and deviceIndex 4 gives 70 + 12 = 82 percent. With count 0 neither loop runs, so
            // no division by zero occurs.
            float deviceIndex = 0f;
            int count = scanResults.Count;
            if(manualAddedIps != null)
            {
                count += manualAddedIps.Count;
            }                

            // Only devices flagged CodesysSupported are visited, yet count also includes the
            // others, so progress may stay below 100 until ScanCodesys reports completion.
            await ParallelForEachAsync(scanResults.Where(x => x.CodesysSupported), async sd =>
            {
                 SetScanProgress(progress, false, (int)(70 + 30 * deviceIndex / count), LocalizeMessage("msgCodesysScanRetrievingInfo"));
                deviceIndex++;

                // Devices that did not answer ping are skipped without being read.
                if (sd.TasteRespondsToPing)
                {
                    CodesysDevice device = await ReadCodesysDeviceInfo(sd);
                    if (device != null)
                    {
                        result.Add(device);
                    }
                }
            });
            

            if(manualAddedIps != null)
            {
                // A manual IP that is already present among the results is skipped, and any error
                // for one IP, such as text IPAddress.Parse rejects, is logged without stopping the
                // other IPs.
                await ParallelForEachAsync(manualAddedIps, async ip =>
                {
                    SetScanProgress(progress, false, (int)(70 + 30 * deviceIndex / count), LocalizeMessage("msgCodesysScanRetrievingInfo"));
                    deviceIndex++;
                    try
                    {
                        if (result.All(rs => rs.ScannedDevice?.Ip != ip))
                        {
                            CodesysDevice device = await ReadSingleDeviceInfo(IPAddress.Parse(ip));
                            if (device != null)
                            {
                                result.Add(device);
                            }
                        }    
                    }
                    catch(Exception x)
                    {
                        this.LogString("Error while reading manual added device", LogLevel.Info);
                        this.LogException(x);
                    }

                });
            }
            

            return result.ToList();
        }

        /// <summary>
        /// Returns the cached list itself, which may be null before any scan.
        /// </summary>
        public List<CodesysDevice> GetCodesysDeviceList()
        {
            return this._lastCodesysDevicesScan;
        }

        /// <summary>
        /// The MAC is only used to check that the device appeared in the cache; the details are
        /// then read fresh by IP and are not stored back. mac.ToString() must equal the stored Mac
        /// string exactly for the device to be found.
        /// </summary>
        public async Task<CodesysDevice> ReadDeviceDetails(PhysicalAddress mac, IPAddress ip)
        {
            CodesysDevice device;
            if (this._lastCodesysDevicesScan != null)
            {
                device = this._lastCodesysDevicesScan.FirstOrDefault(sd => sd.ScannedDevice?.Mac == mac.ToString());
            }
            else
            {
                throw new MultilanguageException(CurrentLanguage, "msgCodesysScanScanCodesysFirst");
            }

            if (device == null)
            {
                throw new MultilanguageException(CurrentLanguage, "msgCodesysScanScanCodesysFirst");
            }

            return await ReadSingleDeviceInfo(ip);
        }

        /// <summary>
        /// Returns null, leaving the cache untouched, when the device is unreachable or not
        /// Codesys-capable; otherwise the cache is created if needed and the new entry replaces any
        /// entry with the same MAC.
        /// </summary>
        public async Task<CodesysDevice> ReadSingleDevice(IPAddress ip)
        {
            var cdi = await ReadSingleDeviceInfo(ip);
            if (cdi == null) return null;

            // adding device information to LastCodesysScan information
            if (this._lastCodesysDevicesScan == null)
            {
                this._lastCodesysDevicesScan = new List<CodesysDevice>();
            }
            // Filtering into a new list leaves a list previously returned by GetCodesysDeviceList
            // unchanged when the new entry is added.
            this._lastCodesysDevicesScan = this._lastCodesysDevicesScan.Where(md => md.ScannedDevice?.Mac != cdi.ScannedDevice?.Mac).ToList();
            this._lastCodesysDevicesScan.Add(cdi);

            return cdi;
        }

        /// <summary>
        /// Each of these getters opens its own CodesysDeviceInfoService for the IP and disposes it
        /// after the single call.
        /// </summary>
        public async Task<String> GetApplicationName(IPAddress ip)
        {
            using (var service = new CodesysDeviceInfoService(ip.ToString()))
            {
                return await service.GetApplicationName();
            }
        }

        public async Task<String> GetHostName(IPAddress ip)
        {
            using (var service = new CodesysDeviceInfoService(ip.ToString()))
            {
                return await service.GetHostName();
            }
        }

        public async Task<String> GetRuntimeVersion(IPAddress ip)
        {
            using (var service = new CodesysDeviceInfoService(ip.ToString()))
            {
                return await service.GetRuntimeVersion();
            }
        }

        public async Task<int> GetRunStopStatus(IPAddress ip)
        {
            using (var service = new CodesysDeviceInfoService(ip.ToString()))
            {
                return await service.GetRunStopStatus();
            }
        }

        public async Task<int> GetRtc(IPAddress ip)
        {
            using (var service = new CodesysDeviceInfoService(ip.ToString()))
            {
                return await service.GetRtc();
            }
        }

        public async Task<int> GetSystemTime(IPAddress ip)
        {
            using (var service = new CodesysDeviceInfoService(ip.ToString()))
            {
                return await service.GetSystemTime();
            }
        }

        /// <summary>
        /// The application name is quoted by QuoteArgument, so an app named App gives stop -n
        /// "App"; the returned value is the CLI exit status.
        /// </summary>
        public async Task<int> StopApplication(String user, String password, IPAddress ip, String appName)
        {
            PlcHandlerService pry = new PlcHandlerService
            {
                Verbose = true
            };
            var json = await pry.CallPclHandler(user, password, ip.ToString(), "stop -n " + PlcHandlerService.QuoteArgument(appName));
            return json.Status;
        }

        /// <summary>
        /// Same as WarmStartApplication except that it passes -m 1 instead of -m 0.
        /// </summary>
        public async Task<int> ColdStartApplication(String user, String password, IPAddress ip, String appName)
        {
            PlcHandlerService pry = new PlcHandlerService
            {
                Verbose = true
            };
            var json = await pry.CallPclHandler(user, password, ip.ToString(), "start -n " + PlcHandlerService.QuoteArgument(appName) + " -m 1");
            return json.Status;
        }

        public async Task<int> WarmStartApplication(String user, String password, IPAddress ip, String appName)
        {
            PlcHandlerService pry = new PlcHandlerService
            {
                Verbose = true
            };
            var json = await pry.CallPclHandler(user, password, ip.ToString(), "start -n " + PlcHandlerService.QuoteArgument(appName) + " -m 0");
            return json.Status;

        }

        /// <summary>
        /// UploadData and DownloadData differ only in the CLI verb; from goes after -l and to after
        /// -t.
        /// </summary>
        public async Task<int> UploadData(String user, String password, IPAddress ip, String from, String to)
        {
            PlcHandlerService pry = new PlcHandlerService
            {
                Verbose = true
            };

            var json = await pry.CallPclHandler(user, password, ip.ToString(), "upload -l " + PlcHandlerService.QuoteArgument(from) + " -t " + PlcHandlerService.QuoteArgument(to));
            return json.Status;
        }

        public async Task<int> DownloadData(String user, String password, IPAddress ip, String from, String to)
        {
            PlcHandlerService pry = new PlcHandlerService
            {
                Verbose = true
            };
            var json = await pry.CallPclHandler(user, password, ip.ToString(), "download -l " + PlcHandlerService.QuoteArgument(from) + " -t " + PlcHandlerService.QuoteArgument(to));
            return json.Status;
        }
        
        /// <summary>
        /// BackupIec and RestoreIec pass the path after -l to the backup1 and restore1 verbs.
        /// </summary>
        public async Task<int> BackupIec(String user, String password, IPAddress ip, String path)
        {
            PlcHandlerService pry = new PlcHandlerService
            {
                Verbose = true
            };
            var json = await pry.CallPclHandler(user, password, ip.ToString(), "backup1 -l " + PlcHandlerService.QuoteArgument(path));
            return json.Status;
        }
        public async Task<int> RestoreIec(String user, String password, IPAddress ip, String path)
        {
            PlcHandlerService pry = new PlcHandlerService
            {
                Verbose = true
            };
            var json = await pry.CallPclHandler(user, password, ip.ToString(), "restore1 -l " + PlcHandlerService.QuoteArgument(path));
            return json.Status;
        }

        /// <summary>
        /// Returns the whole response, so the caller gets the CLI output text in Json as well as
        /// the exit status.
        /// </summary>
        public async Task<PlcServiceResponse> GetApplicationInfo(String user, String password, IPAddress ip, String appName)
        {
            PlcHandlerService pry = new PlcHandlerService
            {
                Verbose = true
            };
            return await pry.CallPclHandler(user, password, ip.ToString(), "app-info -n " + PlcHandlerService.QuoteArgument(appName));
        }

        public async Task<PlcServiceResponse> GetApplicationInfos(String user, String password, IPAddress ip)
        {
            PlcHandlerService pry = new PlcHandlerService
            {
                Verbose = true
            };
            return await pry.CallPclHandler(user, password, ip.ToString(), "app-infos");
        }

        /// <summary>
        /// Calls the overload without credentials or address, so the CLI receives empty -u, -p and
        /// -a values.
        /// </summary>
        public async Task<PlcServiceResponse> Scan()
        {
            PlcHandlerService pry = new PlcHandlerService
            {
                Verbose = true
            };
            return await pry.CallPclHandler("scan");
        }

        /// <summary>
        /// No ping here, because the scan loop only calls this for devices that already answered
        /// ping.
        /// </summary>
        private async Task<CodesysDevice> ReadCodesysDeviceInfo(ScannedDevice device)
        {
            using (CodesysDeviceInfoService service = new CodesysDeviceInfoService(device.Ip))
            {
                return await service.ReadDeviceInfo(device);
            }
        }

        /// <summary>
        /// Checks in order: a ping result of long.MaxValue is treated as unreachable, then the
        /// base-class scan of the single IP must report CodesysSupported; either failure returns
        /// null, and the service is disposed on every path.
        /// </summary>
        private async Task<CodesysDevice> ReadSingleDeviceInfo(IPAddress ip)
        {
            using (CodesysDeviceInfoService service = new CodesysDeviceInfoService(ip.ToString()))
            {
                if (await PingDevice(ip.ToString()) == long.MaxValue)
                {
                    return null;
                }

                var sr = await ReadScannedDeviceInfo(ip);
                if (sr == null || false == sr.CodesysSupported)
                {
                    return null;
                }

                return await service.ReadDeviceInfo(sr);
            }
        }
    }
}
