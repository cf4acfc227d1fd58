/*
 * Downloads a file to a device over a DebusService channel opened on the device address, without
 * checks of its own: every validation method reports the file as valid. DownloadAsync ignores
 * validateFile and useHttp, and the sync Download blocks on it through RunSync.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Mtxp.Debus;
using Brarivik.Protocols.Mtxp.Debus.Model;
using Status = Brarivik.Common.FirmwareDownload.Model.Status;

namespace Brarivik.Common.FirmwareDownload.Services
{
    public class BlDownloadService : DownloadService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BlDownloadService));

        /// <summary>
        /// Passed to DebusService.Open before each download.
        /// </summary>
        public int Channel { get; }
        public BlDownloadService(IPAddress ip, int channelId, string moduleType = null, System.Globalization.CultureInfo culture = null) : base(ip, moduleType, culture)
        {
            Channel = channelId;
        }

        public override async Task<ExecutionResponse> DownloadAsync(string filePath,
            Action<string> reportStatus,
            Action<int> reportProgress,
            bool validateFile = true,
            bool useHttp = false)
        {
            // A new DebusService is made per call and disposed by the using, also on the early
            // failure return.
            using (DebusService dbs = new DebusService(Address))
            {
                await dbs.Open(Channel);
                DownloadStatus result = await dbs.DownloadFile(filePath, reportStatus, reportProgress);
                if (result != DownloadStatus.Success)
                {
                    // Any status but Success becomes a failure whose message is the enum member's
                    // name.
                    return new ExecutionResponse(Status.Failure, result.ToString());
                }
            }

            return new ExecutionResponse(Status.Success);
        }

        public override ExecutionResponse Download(string filePath,
            Action<string> reportStatus,
            Action<int> reportProgress,
            bool validateFile = true,
            bool useHttp = false)
        {
            return RunSync(() => DownloadAsync(filePath, reportStatus, reportProgress, validateFile));
        }

        public override FirmwareValidationResult CheckFilename(string filePath, string moduleType, uint gwId)
        {
            return new ValidFirmwareValidationResult();
        }

        public override FirmwareValidationResult ValidateFirmwareFile(string filePath)
        {
            return new ValidFirmwareValidationResult();
        }

        public override async Task<FirmwareValidationResult> ValidateFirmwareFileAsync(string filePath)
        {
            // Runs the trivial check on the thread pool and returns its valid result.
            return await Task.Run(() => ValidateFirmwareFile(filePath));
        }
    }
}
