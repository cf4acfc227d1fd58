/*
 * Downloads a binary firmware file to a gateway, either as an HTTP multipart post framed by MTXP
 * start and end commands or through the base class's binary download over MTXP. DownloadAsync
 * first enters privileged mode when EnterPrivilegedMode is set, then can check the file name
 * against the online gateway's module type and id, and then picks the path by useHttp. The sync
 * methods block on the async ones through RunSync. On the HTTP path the _downloading flag is
 * shared with a status loop that is started without being awaited and runs until the flag is
 * cleared. After the post the device's status object is polled until it reports 100, and the
 * device is rebooted unless SkipReboot is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Common.FirmwareDownload.Services
{
    public class BinDownloadService : DownloadService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BinDownloadService));

        /// <summary>
        /// Shared with UpdateHttpDownloadProgress, whose loop runs only while this is true; the
        /// finally block in HttpDownload clears it, so the loop also stops on failure.
        /// </summary>
        private bool _downloading;
        public DownloadMode DownloadMode { get; set; } = DownloadMode.Http;
        /// <summary>
        /// Object ids passed to SetObjAsync and GetObjAsync to start the HTTP upgrade, end it and
        /// read its status.
        /// </summary>
        private const uint SAPI_UPG_DOWNLOAD_START = 2031617;
        private const uint SAPI_UPG_DOWNLOAD_END = 2031619;
        private const uint SAPI_UPG_DOWNLOAD_STATUS = 2031620;

        public BinDownloadService(IMtxpConnector connector, string moduleType = null) : base(connector, moduleType)
        {
        }

        public BinDownloadService(string connectionString, string moduleType = null) : base(connectionString, moduleType)
        {
        }

        public BinDownloadService(IPAddress ip, string moduleType, System.Globalization.CultureInfo culture = null) : base(ip, moduleType, culture)
        {
        }

        public override ExecutionResponse Download(string filePath,
            Action<string> reportStatus,
            Action<int> reportProgress,
            bool validateFile = true,
            bool useHttp = false)
        {
            return RunSync(() => DownloadAsync(filePath, reportStatus, reportProgress, validateFile, useHttp));
        }

        public override async Task<ExecutionResponse> DownloadAsync(string filePath, Action<string> reportStatus,
            Action<int> reportProgress, bool validateFile = true, bool useHttp = false)
        {
            // Validate if we are in Privileged mode
            if (EnterPrivilegedMode)
            {
                // Returns the no-privileged-mode failure before the file is read or validated.
                if (!await TryEnterPrivilegedMode())
                {
                    return new ExecutionResponse(Status.Failure, Messages.NoPrivilegedModeMessage);
                }
            }

            try
            {
                if (validateFile)
                {
                    FirmwareValidationResult result = await ValidateFirmwareFileAsync(filePath);
                    if (result.Status != ValidationStatus.Valid)
                    {
                        return new ExecutionResponse(Status.Failure, result.Messages) { Status = Status.Failure };
                    }
                }

                // Validation failures return their messages, and any exception from validation or
                // from either path becomes a failure response carrying the exception, so callers
                // get a response rather than a throw.
                return (useHttp ? await HttpDownload(filePath, reportStatus, reportProgress) : await MtxpDownload(filePath, reportStatus, reportProgress));
            }
            catch(ArgumentException Ex)
            {
                return new ExecutionResponse(Status.Failure, Ex);
            }
            catch (Exception Ex)
            {
                return new ExecutionResponse(Status.Failure, Ex);
            }
        }

        private async Task<ExecutionResponse> HttpDownload(string fileName, Action<string> status,
            Action<int> progress)
        {
            FileInfo fi = new FileInfo(fileName);
            var result = new ExecutionResponse(Status.Failure);
            try
            {
                // The connection opened here is closed in the finally block on every outcome.
                Mtxp.Connect();
                Mtxp.ChangeTimings(MtxpTimings.Download, 200, 200, 200);

                // The whole file is held in memory and the same buffer is used for the post.
                byte[] frmw = File.ReadAllBytes(fi.FullName);
                // The start payload is the file length followed by a buffer size of 262144, each
                // as four bytes in machine byte order; on a little-endian machine a 1000-byte file
                // gives E8 03 00 00 00 00 04 00.
                byte[] fileSize = BitConverter.GetBytes(frmw.Length);
                byte[] bufferSize = BitConverter.GetBytes(262144);
                byte[] mtxpFirmwareCmd = fileSize.Concat(bufferSize).ToArray();

                // Set before the status loop below starts, or that loop would exit at once.
                _downloading = true;

                // Start SAPI Upgrade
                await Mtxp.SetObjAsync(SAPI_UPG_DOWNLOAD_START, 0, mtxpFirmwareCmd);

                // Not awaited: it reports "DownloadingFirmware" with progress 0 every 500 ms
                // alongside the post, until _downloading turns false.
                UpdateHttpDownloadProgress(status, progress).ConfigureAwait(false);

                using (var httpClient = new HttpClient())
                {
                    using (var multipartContent = new MultipartFormDataContent())
                    {
                        using (var byteArrayContent = new ByteArrayContent(frmw, 0, frmw.Length))
                        {
                            multipartContent.Add(byteArrayContent,"file");
                            // The whole file goes as one form part named "file" to the device
                            // address under "/AJ"; the HttpClient is created per download and
                            // disposed by the using.
                            var response = await httpClient.PostAsync($"{"http://"}{Address}{"/AJ"}", multipartContent);
                            // The HTTP status code decides the result unless a later step throws.
                            // The end command and the completion wait run whatever the outcome.
                            result = response.StatusCode == HttpStatusCode.OK ? new ExecutionResponse(Status.Success) : new ExecutionResponse(Status.Failure);

                            // End SAPI Upgrade
                            await Mtxp.SetObjAsync(SAPI_UPG_DOWNLOAD_END, 0, new byte[] {});

                            // Returns both on completion and after its retries run out, so a
                            // timeout still leads on to the reboot.
                            await WaitUntilDownloadDone();
                        }
                    }
                }

                // Reached after the wait whether or not the device reported 100.
                status("DownloadingFirmware");
                progress(100);
                _downloading = false;

                // The reboot leaves result unchanged unless it throws, in which case the catch
                // turns the download into a failure.
                if (!SkipReboot) await RebootDevice(status, progress);

            }
            catch (Exception e)
            {
                // An exception from any step, also after a successful post, fails the download
                // and travels with the response.
                return new ExecutionResponse(Status.Failure, e);
            }
            finally
            {
                _downloading = false;
                // Also closes the connection that RebootDevice reopened while polling.
                Mtxp.Disconnect();
            }

            return result;
        }

        /// <summary>
        /// Progress is always 0 here; the only higher value comes from HttpDownload's report of 100
        /// after the wait.
        /// </summary>
        private async Task UpdateHttpDownloadProgress(Action<string> reportStatus, Action<int> reportProgress)
        {
            while (_downloading)
            {
                reportStatus("DownloadingFirmware");
                reportProgress(0);
                await Task.Delay(500);
            }
        }

        /// <summary>
        /// Makes up to 160 reads, waiting 1 s after each reply that is not yet 100, so a device
        /// that keeps answering gets about 160 s. A read that throws skips the delay, so repeated
        /// errors end the loop sooner. It never throws and gives no sign of a timeout.
        /// </summary>
        private async Task WaitUntilDownloadDone()
        {
            int retries = 160;
            for (int i = 0; i < retries; i++)
            {
                try
                {
                    var progress = await Mtxp.GetObjAsync(SAPI_UPG_DOWNLOAD_STATUS, 0, 1);
                    // A reply shorter than two bytes counts as not done.
                    if (progress.Length >= 2 && progress[1] == 100) break;

                    await Task.Delay(1000);
                }
                catch (Exception)
                {
                    //ignore it and retry
                }
            }

        }

        /// <summary>
        /// After the reboot service it either waits a fixed RebootWaitingTime in milliseconds or,
        /// when that is 0, polls the gateway until it answers.
        /// </summary>
        private async Task RebootDevice(Action<string> reportStatus, Action<int> reportProgress)
        {
            reportStatus("RebootingDevice");
            reportProgress(0);

            await Task.Delay(1000);
            await Mtxp.DoServiceAsync(MtxpServiceId.Reboot, new byte[] { });

            if (RebootWaitingTime != 0)
                await Task.Delay(RebootWaitingTime);
            else
            {
                // Up to 20 tries, each followed by 1 s. A successful Connect and GetGatewayId sets
                // tryCount to -1, the loop's decrement makes it -2, and the loop ends after that
                // one delay.
                for (int tryCount = 20; tryCount > 0; tryCount--)
                {
                    try
                    {
                        Mtxp.Connect();
                        Mtxp.GetGatewayId();
                        tryCount = -1;
                    }
                    catch
                    {
                        // Drops the failed connection so the next try connects fresh.
                        Mtxp.Disconnect();
                    }

                    await Task.Delay(1000);
                }
            }

            // Also reported when all 20 tries failed.
            reportProgress(100);
        }

        private async Task<ExecutionResponse> MtxpDownload(string filePath, Action<string> reportStatus,
            Action<int> reportProgress)
        {
            // Gateway info is fetched only when none is cached.
            if (GatewayInfo == null) await GetOnlineGatewayInfoAsync();

            GatewayDescription description = GetGatewayDescription(GatewayInfo);
            // Both values come from the gateway's description and are set before
            // DownloadBinaryFile runs.
            SwitchToBootloader = description.EnableBootloader;
            Offset = description.Address;

            return await DownloadBinaryFile(filePath, reportStatus, reportProgress);
        }

        public override FirmwareValidationResult ValidateFirmwareFile(string filePath)
        {
            return RunSync(() => ValidateFirmwareFileAsync(filePath));
        }

        /// <summary>
        /// Fetches gateway info only when none is cached. A failed fetch gives the
        /// unsupported-device result; otherwise the file's name is checked against the gateway's
        /// module type and id.
        /// </summary>
        public override async Task<FirmwareValidationResult> ValidateFirmwareFileAsync(string filePath)
        {
            FileInfo fi = new FileInfo(filePath);
            if (GatewayInfo == null)
            {
                if ((await GetOnlineGatewayInfoAsync()).Status == Status.Failure)
                    return new InvalidFirmwareValidationResult(Messages.UnsupportedDeviceMessage);
            }

            return CheckFilename(fi.Name, GatewayInfo.ModuleType, GatewayInfo.GatewayId);
        }

        /// <summary>
        /// fileName holds only the first moduleType.Length characters, so the plain branch is a
        /// case-insensitive equality check. A name starting with TBEN_LX becomes a regex in which X
        /// matches any one digit after TBEN_L (module types are compared with underscores).
        /// </summary>
        private bool CheckModuleType(string moduleType, string fileName)
        {
            bool found;
            if (fileName.ToUpper().StartsWith("TBEN_LX", StringComparison.InvariantCultureIgnoreCase))
            {
                // The pattern has no anchors, so Regex.IsMatch succeeds wherever it occurs in
                // moduleType.
                string pattern = fileName.ToUpper().Replace("TBEN_LX", "TBEN_L\\d");
                found = Regex.IsMatch(moduleType.ToUpper(), pattern);
            }
            else
                found = fileName.StartsWith(moduleType, StringComparison.InvariantCultureIgnoreCase);

            return found;
        }

        /// <summary>
        /// Expects names of the form module_hexid_Vversion, with an optional _bnumber before the
        /// extension. Example: module type "TBEN-L5-8IOL" becomes "TBEN_L5_8IOL", and for gwId
        /// 0x12345678 the file "TBEN_L5_8IOL_123A5B78_V3.1.2_b14.bin" passes: the id matches after
        /// masking, "V3.1.2" parses as a version and "b14" as a build number.
        /// </summary>
        public override FirmwareValidationResult CheckFilename(string filePath, string moduleType, uint gwId)
        {
            FileInfo fi = new FileInfo(filePath);
            string fileName = fi.Name;

            // Dashes, spaces and slashes become underscores and letters become upper case, so
            // device and file spellings compare alike.
            moduleType = moduleType.Replace("-", "_").Replace(" ", "_").Replace("/", "_").ToUpper();

            // Only the first moduleType.Length characters of the name are compared; a shorter name
            // gives a shorter prefix, which fails the plain check.
            if (!(CheckModuleType(moduleType, new string(fileName.Take(moduleType.Length).ToArray()))))
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedFilenameMessage);
            }

            // The mask clears the fourth and sixth hex digits, so ids that differ only there
            // match: 0x12345678 and 0x123A5B78 both become 0x12305078. Convert.ToInt32 with base
            // 16 accepts eight digits with the top bit set and gives a negative int with the same
            // bits.
            int mask = Convert.ToInt32("FFF0F0FF", 16);
            int gatewayIdHex = Convert.ToInt32(gwId.ToString("X8"), 16) & mask;

            fileName = fileName.Remove(0, moduleType.Length).TrimStart('_');
            string networkNumberHex = fileName.Split('_')[0];
            // A segment that is not hex, or longer than eight digits, makes Convert.ToInt32 throw;
            // called from DownloadAsync, that becomes a failure response.
            int networkNumber = Convert.ToInt32(networkNumberHex, 16) & mask;
            if (gatewayIdHex != networkNumber)
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedFilenameMessage);
            }

            // Replace removes every occurrence of the id text, and then the underscores around it
            // are trimmed.
            fileName = fileName.Replace(networkNumberHex, string.Empty).Trim('_');
            // With no build suffix the segment still holds the extension, e.g. "V3.1.2.bin", which
            // the next check strips before parsing.
            string version = fileName.Split('_')[0];  

            System.Version outVer;
            // The leading V must be upper case, and System.Version needs two to four numeric
            // parts, so "V3" alone fails.
            if (!(version.StartsWith("V") &&
                  System.Version.TryParse(version.TrimStart('V').Replace(fi.Extension, string.Empty), out outVer)))
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedVersionMessage);
            }
            fileName = fileName.Replace(version, string.Empty).Replace(fi.Extension, string.Empty).Trim('_');

            // An empty remainder means there is no build suffix, which is accepted.
            if (!string.IsNullOrEmpty(fileName))
            {
                int outBidx;
                if (!(fileName.StartsWith("b") && int.TryParse(fileName.TrimStart('b'), out outBidx)))
                {
                    return new InvalidFirmwareValidationResult(Messages.UnsupportedVersionMessage);
                }
            }

            return new ValidFirmwareValidationResult();
        }
    }
}
