/*
 * Finds devices that run the ARGEE runtime, reads their runtime and project state, changes their
 * lock flag, and downloads or erases ARGEE programs. A device is reached one of two ways: over
 * IBTP through a local adapter, using its MAC and IP, or over MTXP by opening an Ethernet
 * connector to its IP on port 58554. Most read and write helpers therefore come in matching pairs,
 * one per path. A scan stores its result in _lastArgeeScan; GetDeviceInfo requires that cache when
 * an adapter is given and updates it in place, and GetScannedDeviceList returns it. Downloads
 * validate the program image and check each device's order number and kernel version before
 * writing, while deleting writes a blank program and then resets the device.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Multilanguage;
using Brarivik.Argee.Parser;
using Brarivik.DeviceService.Argee.Model;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Base.Model;
using Brarivik.Protocols.Ibtp.Scan;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using Brarivik.Protocols.Mtxp.Download;

namespace Brarivik.DeviceService.Argee
{
    /// <summary>
    ///     Service witch contain methods for process Argee actions
    /// </summary>
    public class ArgeeService : BaseIbtpService
    {
        // after scan list Argee devices
        // save list devices into this list to use ArgeeInfo with correct adapter
        private List<ScannedArgeeDevice> _lastArgeeScan;

        /// <summary>
        /// Runs a full scan, caches it in _lastArgeeScan and reports progress at 1% and 100%.
        /// Exceptions are logged and reported as a failed scan instead of being rethrown. In that
        /// case the field keeps its earlier value, so the caller gets the previous scan's list, or
        /// null if no scan has succeeded yet.
        /// </summary>
        public async Task<List<ScannedArgeeDevice>> ScanArgee(IProgress<ScanProgress> progress,
            CancellationToken? ct, List<string> additionalIps)
        {
            try
            {
                SetScanProgress(
                    progress,
                    boosting: false,
                    procent: 1,
                    message: LocalizeMessage(nameof(Messages.msgArgeeScanStarted)));
                _lastArgeeScan = await DoArgeeScan(progress, ct, true, additionalIps);
                SetScanProgress(
                    progress,
                    boosting: true,
                    procent: 100,
                    message: LocalizeMessage(nameof(Messages.msgArgeeScanSuccessful)));
            }
            catch (Exception exception)
            {
                LogException(exception);
                SetScanProgress(
                    progress,
                    boosting: true,
                    procent: 100,
                    message: LocalizeMessage(nameof(Messages.msgArgeeScanFailed)));
            }

            return _lastArgeeScan;
        }

        /// <summary>
        /// Starts from the IBTP scan, keeps the entries whose ArgeeVersion is set and appends
        /// entries for extra IPs. It then reads ARGEE details for each candidate through
        /// ParallelForEachAsync, and devices whose details can't be read are left out of the
        /// returned list.
        /// </summary>
        public async Task<List<ScannedArgeeDevice>> DoArgeeScan(IProgress<ScanProgress> progress, CancellationToken? ct,
            bool refresh, List<string> additionalIps)
        {
            var ibtpScan = await GetIbtpScan(progress, ct, refresh);

            // The bag lets several callbacks add results at once; its order need not match the
            // scan order.
            var result = new ConcurrentBag<ScannedArgeeDevice>();
            // Only scan entries that reported an ARGEE version become candidates; entries added
            // from additionalIps below are not filtered this way.
            var filtered = ibtpScan.Where(x => x.ArgeeVersion != null).ToList();

            var deviceIndex = 0f;

            // An extra IP is probed only when the IBTP scan has no entry with that exact IP
            // string, and it is added only if its info could be read and it answered a ping.
            // IPAddress.Parse throws on a malformed string, which aborts the scan and, via
            // ScanArgee, is logged as a failed scan.
            if (additionalIps != null)
                foreach (var ip in additionalIps)
                    if (!ibtpScan.Any(sd => sd.Ip == ip))
                    {
                        var scannedDevice = await ReadScannedDeviceInfo(IPAddress.Parse(ip));
                        if (scannedDevice != null && scannedDevice.TasteRespondsToPing)
                            filtered.Add(scannedDevice);
                    }

            await ParallelForEachAsync(filtered, async sd =>
            {
                // Per-device progress is mapped onto 70–100%. With 4 candidates, the third device
                // computes 70 + 30 * 2 / 4 = 85.
                var procent = (int)(70f + ((30f * deviceIndex) / filtered.Count));
                SetScanProgress(
                    progress: progress,
                    boosting: false,
                    procent: procent,
                    message: Messages.msgArgeeScanRetrievingInfo);
                deviceIndex++;
                ScannedArgeeDevice device = await ReadScannedArgeeDeviceInfo(sd);
                if (device != null) result.Add(device);
            });

            return result.ToList();
        }

        /// <summary>
        /// Wraps one scanned device together with its ARGEE details, or returns null when the
        /// details can't be read.
        /// </summary>
        private async Task<ScannedArgeeDevice> ReadScannedArgeeDeviceInfo(ScannedDevice sd)
        {
            ArgeeDeviceInfo argeeDeviceInfo = null;

            // ArgeeVersion determented only by MTXP.
            // So we can read from device via MTXP without specify MAC and adapter.
            if (string.IsNullOrEmpty(sd.AdapterIp))
                argeeDeviceInfo = await ReadArgeeInfoMtxp(sd.Ip);
            else
            {
                // With an adapter IP the device is read over IBTP through that adapter, which also
                // needs the device MAC; the Parse calls throw on malformed strings.
                var connection = new IbtpConnection(IPAddress.Parse(sd.AdapterIp));
                argeeDeviceInfo = await ReadArgeeInfo(PhysicalAddress.Parse(sd.Mac), IPAddress.Parse(sd.Ip), connection);
            }

            if (argeeDeviceInfo != null)
                return new ScannedArgeeDevice
                {
                    ScannedDevice = sd,
                    DeviceInfo = argeeDeviceInfo
                };

            return null;
        }

        /// <summary>
        /// Returns the runtime version as text, or an empty string when the device reports 0.0.0.0.
        /// A null version gives null, because the comparison is true and the ?. operator yields
        /// null.
        /// </summary>
        public async Task<string> RuntimeVersion(PhysicalAddress mac, IPAddress ip, IPAddress adapter)
        {
            var connection = GetConnection(adapter);
            var version = await GetArgeeRuntimeVersion(mac, ip, connection);
            return version != Version.Parse("0.0.0.0") ? version?.ToString() : string.Empty;
        }

        /// <summary>
        /// Support is decided only by the version not being equal to 0.0.0.0.
        /// </summary>
        public async Task<bool> IsArgeeSupported(PhysicalAddress mac, IPAddress ip, IPAddress adapter)
        {
            var connection = GetConnection(adapter);
            var version = await GetArgeeRuntimeVersion(mac, ip, connection);
            return version != Version.Parse("0.0.0.0");
        }

        /// <summary>
        /// Without an adapter the lock bit is set over MTXP by IP alone; with one, it is set over
        /// IBTP using the MAC.
        /// </summary>
        public async Task<bool> SetLockState(PhysicalAddress mac, IPAddress ip, IPAddress adapter, bool isLocked)
        {
            if (adapter != null)
            {
                var connection = GetConnection(adapter);
                return await TrySetLockState(mac, ip, connection, isLocked);
            }

            return await TrySetLockState(ip, isLocked);
        }

        /// <summary>
        /// Without an adapter, reads over MTXP and leaves the cached scan untouched. With an
        /// adapter, a scan must have run first, otherwise this throws. The fresh info then replaces
        /// DeviceInfo on the cached entry whose Mac string equals mac.ToString(), and it does so
        /// with null too when the read failed.
        /// </summary>
        public async Task<ArgeeDeviceInfo> GetDeviceInfo(PhysicalAddress mac, IPAddress ip, IPAddress adapter)
        {
            if (adapter == null)
                return await ReadArgeeInfoMtxp(ip.ToString());

            if (_lastArgeeScan == null)
                throw new Exception("Internal - Empty ARGEE Scan list. Scan before get device");

            var connection = GetConnection(adapter);
            var result = await ReadArgeeInfo(mac, ip, connection);

            // The match compares strings, so it finds the entry only when the scan stored the MAC
            // in the same text form that PhysicalAddress.ToString produces.
            var reScan = _lastArgeeScan?.FirstOrDefault(ld => ld.ScannedDevice?.Mac == mac.ToString());
            if (reScan != null)
                reScan.DeviceInfo = result;

            LogString($"Argee Info: {result}", LogLevel.Info);

            return result;
        }

        /// <summary>
        /// Reads the title over IBTP through the adapter; a failed read gives an empty string.
        /// </summary>
        public async Task<string> GetProjectTitle(PhysicalAddress mac, IPAddress ip, IPAddress adapter)
        {
            var connection = GetConnection(adapter);
            return await GetProjectTitle(mac, ip, connection);
        }

        /// <summary>
        /// True only when the device reports the running flag as 1.
        /// </summary>
        public async Task<bool> IsProjectRunning(PhysicalAddress mac, IPAddress ip, IPAddress adapter)
        {
            var connection = GetConnection(adapter);

            return await GetIsProgramRunning(mac, ip, connection);
        }

        /// <summary>
        ///     Read ARGEE information
        /// </summary>
        private async Task<ArgeeDeviceInfo> ReadArgeeInfo(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection)
        {
            // Any exception from the reads becomes a null result without logging, and callers
            // treat null as "no ARGEE info".
            try
            {
                var isProgramRunning = await GetIsProgramRunning(mac, ip, ibtpConnection);

                var projectVersion = 0;
                string projectTitle = null;
                // Title and mode are read only while a program runs; otherwise ProjectTitle stays
                // null and ProjectVersion stays 0.
                if (isProgramRunning == true)
                {
                    projectTitle = await GetProjectTitle(mac, ip, ibtpConnection);
                    projectVersion = await GetMode(mac, ip, ibtpConnection);
                }

                var isLocked = await GetIsLocked(mac, ip, ibtpConnection);
                var version = await GetArgeeRuntimeVersion(mac, ip, ibtpConnection);

                return new ArgeeDeviceInfo
                {
                    RuntimeVersion = version?.ToString() ?? new Version(0, 0, 0, 0).ToString(),
                    ProjectTitle = projectTitle,
                    IsLocked = isLocked,
                    ProjectVersion = projectVersion,
                    IsProgramRunning = isProgramRunning
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        ///     Read ARGEE information
        /// </summary>
        private async Task<ArgeeDeviceInfo> ReadArgeeInfoMtxp(string ip)
        {
            // Opens a fresh connector per call and disposes it on exit. Failures from opening it
            // happen outside the try and reach the caller, while failures in the reads are logged
            // and give null.
            using (IMtxpConnector mtxp = MtxpConnector.OpenConnector($"type:ETHERNET;address:{ip};port:58554"))
            {
                try
                {
                    var isProgramRunning = await GetIsProgramRunning(mtxp);

                    var projectVersion = 0;
                    string projectTitle = null;
                    if (isProgramRunning == true)
                    {
                        projectTitle = await GetProjectTitle(mtxp);
                        projectVersion = await GetMode(mtxp);
                    }

                    var isLocked = await GetIsLocked(mtxp);
                    var version = await GetArgeeRuntimeVersion(mtxp);

                    return new ArgeeDeviceInfo
                    {
                        RuntimeVersion = version?.ToString() ?? new Version(0, 0, 0, 0).ToString(),
                        ProjectTitle = projectTitle,
                        IsLocked = isLocked,
                        ProjectVersion = projectVersion,
                        IsProgramRunning = isProgramRunning
                    };
                }
                catch (Exception exception)
                {
                    LogException(exception);
                    return null;
                }
            }
        }

        private async Task<int> GetMode(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection)
        {
            // -1 marks a failed read; a successful read with no data gives 0, because of
            // FirstOrDefault.
            var result = await ibtpConnection.TryReadGom(mac, ip, 0x49009D, 0, null);
            if (result.Result != Result.NoError)
                return -1;
            return result.IbtpFrame.GomData.FirstOrDefault();
        }

        private async Task<int> GetMode(IMtxpConnector mtxp)
        {
            // Here a null or empty reply gives -1, and any other reply gives its first byte.
            var result = await mtxp.GetObjAsync(0x49009D, 0, 1);
            if (result == null || result.Length == 0)
                return -1;
            return result.FirstOrDefault();
        }

        /// <summary>
        /// A failed read counts as not running. Only a first data byte of 1 means running, so 0, 2
        /// or empty data all give false.
        /// </summary>
        private async Task<bool> GetIsProgramRunning(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection)
        {
            var result = await ibtpConnection.TryReadGom(mac, ip, 0x490002, 0, null);
            if (result.Result != Result.NoError)
                return false;
            return result.IbtpFrame.GomData.Any() && result.IbtpFrame.GomData.FirstOrDefault() == 1;
        }

        private async Task<bool> GetIsProgramRunning(IMtxpConnector mtxp)
        {
            // Same rule as the IBTP overload, with null or empty replies counting as not running.
            var result = await mtxp.GetObjAsync(0x490002, 0, 1);
            if (result == null || result.Length == 0)
                return false;
            return result.Any() && result.FirstOrDefault() == 1;
        }

        /// <summary>
        /// Reads the lock flag with the same rule: true only when the first byte is 1, and false on
        /// a failed read.
        /// </summary>
        private async Task<bool> GetIsLocked(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection)
        {
            var result = await ibtpConnection.TryReadGom(mac, ip, 0x490012, 0, null);
            if (result.Result != Result.NoError)
                return false;
            return result.IbtpFrame.GomData.Any() && result.IbtpFrame.GomData.FirstOrDefault() == 1;
        }

        private async Task<bool> GetIsLocked(IMtxpConnector mtxp)
        {
            var result = await mtxp.GetObjAsync(0x490012, 0, 1);
            if (result == null || result.Length == 0)
                return false;
            return result.Any() && result.FirstOrDefault() == 1;
        }

        /// <summary>
        /// Read-modify-write of object 0x1C0010: reads it into a 32-byte buffer, changes bit 0 of
        /// byte 15 and writes the whole object back, so every other bit is kept. Example: when
        /// locking, byte 15 = 0x06 becomes 0x07; when unlocking, 0x07 becomes 0x06 and 0x06 stays
        /// 0x06.
        /// </summary>
        private async Task<bool> TrySetLockState(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection,
            bool isLocked)
        {
            var data = await ibtpConnection.TryReadGom(mac: mac,
                ipAddress: ip, address: 0x1C0010u, forceRead: 0, data: new byte[32]);

            if (data == null || data.Result != Result.NoError)
                return false;

            // Indexing byte 15 requires the returned data to hold at least 16 bytes.
            var objectData = data.IbtpFrame.GomData;

            if (isLocked)
                objectData[15] = Convert.ToByte(objectData[15] | 0b00000001); //1
            else
                objectData[15] = Convert.ToByte(objectData[15] & 0b11111110); //0

            var isSet = await ibtpConnection.WriteGom(mac, ip, 0x1C0010, 0, objectData);
            if (!isSet)
                return false;

            // Success is reported when this follow-up read completes with NoError; the value read
            // back is not compared with isLocked.
            var checkit = await ibtpConnection.TryReadGom(mac, ip, 0x490012u, 0, null);

            return checkit != null && checkit.Result == Result.NoError;
        }


        /// <summary>
        /// MTXP counterpart: opens a connector to the IP, changes bit 0 of byte 15 of the same
        /// object and writes it back. Nothing here catches exceptions, so a failed connection or a
        /// reply shorter than 16 bytes reaches the caller.
        /// </summary>
        private async Task<bool> TrySetLockState(IPAddress ip, bool isLocked)
        {
            using (var mtxp = MtxpConnector.OpenConnector($"type:ETHERNET;address:{ip};port:58554"))
            {
                var objectData = await mtxp.GetObjAsync(0x1C0010u, 0, 1);

                if (isLocked)
                    objectData[15] = Convert.ToByte(objectData[15] | 0b00000001); //1
                else
                    objectData[15] = Convert.ToByte(objectData[15] & 0b11111110); //0

                await mtxp.SetObjAsync(0x1C0010u, 0, objectData);

                // The result is true whenever the follow-up read returns any data.
                var checkit = await mtxp.GetObjAsync(0x490012u, 0, 1);

                return checkit.Any();
            }
        }

        /// <summary>
        /// Decodes the title as ASCII up to the first zero byte, so bytes 'A', 'B', 0, 'C' give
        /// "AB". A failed read gives an empty string, while a readable but empty title gives the
        /// localized no-name text.
        /// </summary>
        private async Task<string> GetProjectTitle(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection)
        {
            var result = await ibtpConnection.TryReadGom(mac: mac,
                ipAddress: ip, address: (uint)MtxpGomId.argeeProjectTitle, forceRead: 0, data: new byte[64]);

            if (result == null || result.Result != Result.NoError)
                return string.Empty;

            var dataArray = result.IbtpFrame.GomData.TakeWhile(x => x > 0).ToArray();

            var title = Encoding.ASCII.GetString(dataArray);

            return string.IsNullOrEmpty(title)
                ? Messages.msgArgeeNoName
                : title;
        }

        private async Task<string> GetProjectTitle(IMtxpConnector mtxp)
        {
            // Same decoding over MTXP; a null or empty reply gives an empty string.
            var result = await mtxp.GetObjAsync((uint)MtxpGomId.argeeProjectTitle, 0, 1);

            if (result == null || result.Length == 0)
                return string.Empty;

            var dataArray = result.TakeWhile(x => x > 0).ToArray();

            var title = Encoding.ASCII.GetString(dataArray);

            return string.IsNullOrEmpty(title)
                ? Messages.msgArgeeNoName
                : title;
        }

        /// <summary>
        /// Returns the cached list reference itself, so callers also see later updates made by
        /// GetDeviceInfo; it is null before any scan succeeds.
        /// </summary>
        public List<ScannedArgeeDevice> GetScannedDeviceList()
        {
            return _lastArgeeScan;
        }

        /// <summary>
        ///     Download ARGEE program to IPs
        /// </summary>
        public async Task<List<ArgeeDownloadResult>> Download(List<string> ipStrings, byte[] bytes)
        {
            var results = new List<ArgeeDownloadResult>();

            // A single malformed IP rejects the whole request with an empty list, before any
            // device is touched.
            var allValidIp = ipStrings.Select(x => IPAddress.TryParse(x, out _)).ToList().All(x => x);

            if (!allValidIp)
                return results;

            //Check ARGEE program
            var argeeProgram = ValidateArgeeProgram(bytes);
            // If neither parser accepts the image, every IP gets UnsupportedWrongArgeeFormat and
            // nothing is downloaded.
            if (argeeProgram == null)
                return ipStrings.Select(x => new ArgeeDownloadResult
                {
                    Ip = x,
                    Error = ArgeeDownloadError.UnsupportedWrongArgeeFormat
                }).ToList();

            // The pattern check runs once per request. The device checks below then reject each
            // device with ArgeeProgramWithKnownBugs, but only after its order number has passed.
            var programWithKnownBugs = CheckProgramForKnownBugs(bytes);
            if (programWithKnownBugs)
                LogString("ARGEE program contains known bugs.", LogLevel.Error);

            // Devices are processed one after another. The check methods add their own failure
            // entry and return its code, so an entry is added here only after a check returns
            // NoError and the download has been tried.
            foreach (var ip in ipStrings)
            {
                // When the cache has no device for this IP, the checks read the order number and
                // kernel version live over MTXP; otherwise they use the values stored by the scan.
                var device = GetScannedDeviceNoException(IPAddress.Parse(ip));
                if (device == null)
                {
                    var dr = await CheckDeviceMtxp(ip, results, argeeProgram, programWithKnownBugs);
                    if (dr != ArgeeDownloadError.NoError) continue;
                }
                else
                {
                    var dr = CheckDevice(ip, device, results, argeeProgram, programWithKnownBugs);
                    if (dr != ArgeeDownloadError.NoError) continue;
                }

                var success = await Download(ip, bytes);
                results.Add(new ArgeeDownloadResult
                {
                    Ip = ip,
                    Error = success ? ArgeeDownloadError.NoError : ArgeeDownloadError.Other
                });
            }

            return results;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: an order number of zero, an
        /// order number different from the program's, the known-bug flag, then kernel compatibility
        /// against the ARGEE component version read from the device. Any exception inside the try
        /// is logged and recorded as DeviceNotFound.
        /// </summary>
        private async Task<ArgeeDownloadError> CheckDeviceMtxp(string ip, List<ArgeeDownloadResult> results,
            ArgeeProgram argeeProgram, bool programWithKnownBugs)
        {
            var dr = new ArgeeDownloadResult
            {
                Ip = ip
            };
            using (var mtxp = MtxpConnector.OpenConnector($"type:ETHERNET;address:{ip};port:58554"))
            {
                try
                {
                    var deviceOrderNumber = await mtxp.GetOrderNumberAsync();

                    if (deviceOrderNumber == 0)
                    {
                        LogString(ip + ": Incorrect OrderNumber read from device " + ip +
                                  ", try read device information using MTXP again", LogLevel.Error);

                        dr.Error = ArgeeDownloadError.IncorrectOrderNumber;
                        results.Add(dr);
                        return dr.Error;
                    }

                    if (argeeProgram.OrderNumber != deviceOrderNumber)
                    {
                        LogString($"{ip}: OrderNumber mismatch from device {deviceOrderNumber} from program {argeeProgram.OrderNumber}",
                            LogLevel.Error);
                        dr.Error = ArgeeDownloadError.OrderNumberMismatch;
                        results.Add(dr);
                        return dr.Error;
                    }

                    if (programWithKnownBugs)
                    {
                        dr.Error = ArgeeDownloadError.ArgeeProgramWithKnownBugs;
                        results.Add(dr);
                        return dr.Error;
                    }

                    var deviceVersion = await ReadComponentVersionViaMtxp(ComponentClassId.argee, mtxp);

                    // new Version(string) throws on a malformed version string, and the catch
                    // below turns that into DeviceNotFound.
                    var kernelAreCompatible =
                        CheckArgeeKernelVersionCompatibility(argeeProgram.KernelVersion,
                            new Version(deviceVersion));

                    if (kernelAreCompatible != ArgeeDownloadError.NoError)
                    {
                        dr.Error = kernelAreCompatible;
                        results.Add(dr);
                        return dr.Error;
                    }

                    return ArgeeDownloadError.NoError;
                }
                catch (Exception exception)
                {
                    LogException(exception);
                    dr.Error = ArgeeDownloadError.DeviceNotFound;
                    results.Add(dr);
                    return dr.Error;
                }
            }
        }

        /// <summary>
        /// Runs the same checks as CheckDeviceMtxp, but uses the order number and component
        /// versions saved by the scan; a null OrderNumber plays the role of the zero order number.
        /// </summary>
        private ArgeeDownloadError CheckDevice(string ip, ScannedDevice device, List<ArgeeDownloadResult> results,
            ArgeeProgram argeeProgram, bool programWithKnownBugs)
        {
            var dr = new ArgeeDownloadResult
            {
                Ip = ip
            };
            if (device == null)
            {
                dr.Error = ArgeeDownloadError.DeviceNotFound;
                results.Add(dr);
                return dr.Error;
            }

            if (device.OrderNumber == null)
            {
                LogString(device.Ip + ": Incorrect OrderNumber read from device " + device.Ip +
                          ", try read device information using MTXP again", LogLevel.Error);
                dr.Error = ArgeeDownloadError.IncorrectOrderNumber;
                results.Add(dr);
                return dr.Error;
            }

            // The program's numeric order number is compared as text with the scanned string, so
            // the two must match character for character.
            if (argeeProgram.OrderNumber.ToString() != device.OrderNumber)
            {
                LogString(
                    $"{device.Ip}: OrderNumber mismatch from device {device.OrderNumber} from program {argeeProgram.OrderNumber}",
                    LogLevel.Error);
                dr.Error = ArgeeDownloadError.OrderNumberMismatch;
                results.Add(dr);
                return dr.Error;
            }

            if (programWithKnownBugs)
            {
                dr.Error = ArgeeDownloadError.ArgeeProgramWithKnownBugs;
                results.Add(dr);
                return dr.Error;
            }

            var kernelAreCompatible =
                CheckArgeeKernelVersionCompatibility(argeeProgram.KernelVersion,
                    device.ComponentVersions[ComponentClassId.argee]);

            if (kernelAreCompatible != ArgeeDownloadError.NoError)
            {
                dr.Error = kernelAreCompatible;
                results.Add(dr);
                return dr.Error;
            }

            return ArgeeDownloadError.NoError;
        }

        /// <summary>
        /// Searches the image for a fixed 14-byte sequence; any match found by PatternAt marks the
        /// program as having known bugs.
        /// </summary>
        private bool CheckProgramForKnownBugs(byte[] bytes)
        {
            var bugSigInputLines = new byte[]
            {
                0x02, 0x00, 0x49, 0x00, //PID 
                0x00, 0x00, 0x00, 0x00, //SID
                0x04, 0x00, 0x00, 0x00, //Index
                0x00, 0x00 //Len
            };
            return bytes.PatternAt(bugSigInputLines).Any();
        }

        /// <summary>
        /// With the same major version, the program may not need a newer minor than the device has:
        /// program 2.3 on device 2.1 gives UnsupportedDeprecatedEnvironment, while 2.1 on 2.5 gives
        /// NoError. A higher program major is also a deprecated environment (3.0 on 2.9), and a
        /// lower one (1.4 on 2.0) is a version mismatch. Build and revision are ignored.
        /// </summary>
        private ArgeeDownloadError CheckArgeeKernelVersionCompatibility(Version programVersion, Version deviceVersion)
        {
            if (programVersion.Major == deviceVersion.Major)
            {
                if (programVersion.Minor > deviceVersion.Minor)
                    return ArgeeDownloadError.UnsupportedDeprecatedEnvironment;
                return ArgeeDownloadError.NoError;
            }

            if (programVersion.Major > deviceVersion.Major)
                return ArgeeDownloadError.UnsupportedDeprecatedEnvironment;

            if (programVersion.Major < deviceVersion.Major)
                return ArgeeDownloadError.UnsupportedVersionMismatch;

            return ArgeeDownloadError.NoError;
        }

        private ArgeeProgram ValidateArgeeProgram(byte[] bytes)
        {
            // Tries the V3 format first and falls back to V2; null means neither parser accepted
            // the bytes. Each attempt parses its own list copy of the input.
            if (ArgeeV3Parser.TryParse(bytes.ToList(), out var outArgeeProgram)) return outArgeeProgram;
            return ArgeeV2Parser.TryParse(bytes.ToList(), out outArgeeProgram) ? outArgeeProgram : null;
        }

        /// <summary>
        ///     Delete all programs
        /// </summary>
        public async Task<List<ArgeeDownloadResult>> DeleteProgram(string[] ips)
        {
            // The blank 64 KiB program is built once and sent to every IP through the private
            // Download, so the validation and order-number checks of the public Download don't
            // apply.
            var argeeProgram = CreateDummyArgeeV3Program(64).ToArray();

            var ipStrings = ips.Select(x => x.Trim()).ToList();

            var results = new List<ArgeeDownloadResult>();
            foreach (var ip in ipStrings)
            {
                var success = await Download(ip, argeeProgram);
                results.Add(new ArgeeDownloadResult
                {
                    Ip = ip,
                    Error = success ? ArgeeDownloadError.NoError : ArgeeDownloadError.Other
                });

                // The reset is attempted whether or not the download succeeded; its failures are
                // only logged and don't change the recorded result.
                var sd = GetScannedDeviceNoException(IPAddress.Parse(ip));

                try
                {
                    // Without a cached device or MAC, the device is reset over MTXP; otherwise a
                    // power reset is sent over IBTP through the adapter stored by the scan.
                    if (sd == null || sd?.Mac == null)
                        using (var mtxp = MtxpConnector.OpenConnector($"type:ETHERNET;address:{ip};port:58554"))
                        {
                            await mtxp.ExecHardwareResetAsync();
                        }
                    else
                        GetConnection(IPAddress.Parse(sd.AdapterIp))
                            .PowerReset(PhysicalAddress.Parse(sd.Mac), IPAddress.Parse(ip));
                }
                catch (Exception exception)
                {
                    LogString($"Error while resetting device on ip {ip}", LogLevel.Info);
                    LogException(exception);
                }
            }

            return results;
        }

        /// <summary>
        /// Opens a new MTXP connector per device and returns true once DownloadArgeeAsync completes
        /// without throwing. Any exception, including one from opening the connector, is logged and
        /// gives false.
        /// </summary>
        private async Task<bool> Download(string ip, byte[] programData)
        {
            try
            {
                using (IMtxpConnector mtxp = MtxpConnector.OpenConnector($"type:ETHERNET;address:{ip};port:58554"))
                {
                    var argeeDownload = new MtxpArgeeDownload(mtxp);
                    await argeeDownload.DownloadArgeeAsync(programData);
                    return true;
                }
            }
            catch (Exception exception)
            {
                LogString($"Error while downloading argee program on ip {ip}", LogLevel.Info);
                LogException(exception);
            }

            return false;
        }

        /// <summary>
        /// Builds a blank program image: a 12-byte header, one 16-byte input line, then kBytes KiB
        /// of 0xFF. For kBytes = 64 the body is 65536 bytes and the length field holds 65536 + 28 =
        /// 65564. The list also ends up exactly 65564 bytes long, so the length covers the header
        /// and the input line as well.
        /// </summary>
        private List<byte> CreateDummyArgeeV3Program(int kBytes)
        {
            var programSize = kBytes * 1024;

            var bytes = new List<byte>();

            // Header
            bytes.AddRange(new byte[] {0xFF, 0xFF, 0xFF, 0x30});

            //Length
            var length = BitConverter.GetBytes(programSize + 28);
            // BitConverter writes the length in the machine's byte order, as given by
            // BitConverter.IsLittleEndian.
            bytes.AddRange(length);

            //Version
            bytes.AddRange(new byte[] {1, 0});

            //Reserved
            bytes.AddRange(new byte[] {0, 0});

            // Reversing gives the bytes 0x02, 0x00, 0x49, 0x00 in that order, and the three 4-byte
            // groups that follow complete the 16-byte line. The line's first 14 bytes are the same
            // sequence that CheckProgramForKnownBugs looks for.
            var inputLine = new List<byte>(new byte[] {0x00, 0x49, 0x00, 0x02}.Reverse());
            inputLine.AddRange(new byte[] {0, 0, 0, 0});
            inputLine.AddRange(new byte[] {0x04, 0x00, 0x00, 0x00});
            inputLine.AddRange(new byte[] {0, 0, 0, 0});

            bytes.AddRange(inputLine);

            for (var i = 0; i < programSize; i++)
                bytes.Add(0xFF);

            return bytes;
        }
    }
}
