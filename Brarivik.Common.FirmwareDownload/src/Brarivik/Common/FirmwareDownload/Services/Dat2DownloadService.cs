/*
 * Installs firmware from a dat2 zip archive that holds a .hex part and a .dat part. The archive is
 * extracted into a folder of this instance, and the extracted files are kept in fields that
 * validation and download share. The hex part is then sent through an IntelHexDownloadService and
 * the dat part through a DatDownloadService, which receives this instance's reboot and bootloader
 * settings. Validation checks the hex part with the hex service and the archive's own name with
 * CheckFilename. Dispose disposes both inner services and deletes the extraction folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Common.FirmwareDownload.Services
{
    public class Dat2DownloadService : DownloadService
    {
        /// <summary>
        /// Set by ExtractFirmwareFromDat2Zip; ValidateFirmwareFileAsync extracts only when one of
        /// them is null and otherwise uses the files already found.
        /// </summary>
        private FileInfo _datFile;
        private FileInfo _excomHexFile;
        /// <summary>
        /// A new GUID per instance, formatted as 32 hex digits without hyphens, keeps instances
        /// from sharing a folder.
        /// </summary>
        private readonly string _extractionFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dat2DownloadService", Guid.NewGuid().ToString("N"));
        private IntelHexDownloadService _hexService;

        private DatDownloadService _datService;

        /// <summary>
        /// Each constructor builds both inner services on the same connection arguments it gives
        /// the base.
        /// </summary>
        public Dat2DownloadService(IMtxpConnector connector, string moduleType = null) : base(connector, moduleType)
        {
            _hexService = new IntelHexDownloadService(connector, moduleType);
            _datService = new DatDownloadService(connector, moduleType);
        }

        public Dat2DownloadService(string connectionString, string moduleType = null) : base(connectionString,
            moduleType)
        {
            _hexService = new IntelHexDownloadService(connectionString, moduleType);
            _datService = new DatDownloadService(connectionString, moduleType);
        }

        public Dat2DownloadService(string comPort, int baudRate, string moduleType = null) : base(comPort, baudRate,
            moduleType)
        {
            _hexService = new IntelHexDownloadService(comPort, baudRate, moduleType);
            _datService = new DatDownloadService(comPort, baudRate, moduleType);
        }

        public Dat2DownloadService(IPAddress ip, string moduleType, System.Globalization.CultureInfo culture = null) : base(ip, moduleType, culture)
        {
            _hexService = new IntelHexDownloadService(ip, moduleType);
            _datService = new DatDownloadService(ip, moduleType);
        }

        public override async Task<ExecutionResponse> DownloadAsync(string filePath, Action<string> reportStatus,
            Action<int> reportProgress, bool validateFile = true, bool useHttp = false)
        {
            try
            {
                // Extraction runs even when validateFile is false, since both downloads need the
                // extracted files; it also sets the fields, so validation below does not extract
                // again.
                ExecutionResponse ex = ExtractFirmwareFromDat2Zip(filePath);
                if (ex.Status != Status.Success) return ex;

                if (validateFile)
                {
                    FirmwareValidationResult result = await ValidateFirmwareFileAsync(filePath);
                    if (result.Status != ValidationStatus.Valid)
                    {
                        return new ExecutionResponse(Status.Failure, result.Messages);
                    }
                }

                // The hex part goes first; its failure returns before the dat part is touched.
                ExecutionResponse er = await _hexService.DownloadAsync(_excomHexFile.FullName, reportStatus, reportProgress, validateFile);
                if (er.Status != Status.Success) return er;


                // The dat service is a separate instance, so the offset, reboot and bootloader
                // settings are copied to it right before its download; the hex service gets none
                // of them.
                _datService.Offset = Offset;
                _datService.SkipReboot = SkipReboot;
                _datService.RebootWaitingTime = RebootWaitingTime;
                _datService.BootloaderWaitingTime = BootloaderWaitingTime;
                _datService.SwitchToBootloader = SwitchToBootloader;

                var execution = await _datService.DownloadAsync(_datFile.FullName, reportStatus, reportProgress, validateFile);

                // The dat part adds its message; a failed dat part fails the whole download.
                er.AddMessage(execution.Message);

                // On success the hex response, now carrying the dat message, is returned.
                return execution.Status == Status.Success ? er : execution;
            }
            catch (ArgumentException Ex)
            {
                return new ExecutionResponse(Status.Failure, Ex);
            }
            catch (Exception Ex)
            {
                return new ExecutionResponse(Status.Failure, Ex);
            }
        }

        public override ExecutionResponse Download(string filePath, Action<string> reportStatus,
            Action<int> reportProgress, bool validateFile = true, bool useHttp = false)
        {
            return RunSync(() => DownloadAsync(filePath, reportStatus, reportProgress, validateFile));
        }

        /// <summary>
        /// Expects lower-cased names of the form excom_module_hexid_vversion with an optional
        /// _bnumber, the module type having dashes, spaces and slashes turned into underscores; the
        /// id check uses the FFF0F0FF mask. Example: module "AB-1" with gwId 0x12345678 accepts
        /// "excom_ab_1_12305078_v2.0.1.zip", where the version segment "v2.0.1.zip" loses its v and
        /// extension and parses as 2.0.1.
        /// </summary>
        public override FirmwareValidationResult CheckFilename(string filePath, string moduleType, uint gwId)
        {
            FileInfo fi = new FileInfo(filePath);
            string fileName = fi.Name.ToLower();

            moduleType = "excom_" + moduleType;
            moduleType = moduleType.Replace("-", "_").Replace(" ", "_").Replace("/", "_").ToLower();

            if (!(fileName.StartsWith(moduleType)))
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedFilenameMessage);
            }

            int mask = Convert.ToInt32("FFF0F0FF", 16); 
            // Replace removes every occurrence of the module text, not only the leading one.
            fileName = fileName.Replace(moduleType, string.Empty).Trim('_');
            int gatewayIdHex = Convert.ToInt32(gwId.ToString("X8"), 16) & mask;
            string networkNumberHex = fileName.Split('_')[0];
            // A segment that is not hex, or longer than eight digits, makes Convert.ToInt32 throw
            // here.
            int networkNumber = Convert.ToInt32(networkNumberHex, 16) & mask;
            if (gatewayIdHex != networkNumber)
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedFilenameMessage);
            }

            fileName = fileName.Replace(networkNumberHex, string.Empty).Trim('_');
            string version = fileName.Split('_')[0];
          
            System.Version outVer;
            // The name was lowered above, so the version prefix is matched as a lower-case v.
            if (!(version.StartsWith("v") &&
                  System.Version.TryParse(version.TrimStart('v').Replace(fi.Extension, string.Empty), out outVer)))
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedVersionMessage);
            }
            fileName = fileName.Replace(version, string.Empty).Replace(fi.Extension, string.Empty).Trim('_');

            int outBidx;
            // && binds tighter than ||, so an empty remainder passes; otherwise the remainder must
            // be b followed by an integer.
            if (!(String.IsNullOrEmpty(fileName) || fileName.StartsWith("b") &&
                                                   int.TryParse(fileName.TrimStart('b'), out outBidx)))
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedVersionMessage);
            }

            return new ValidFirmwareValidationResult();
        }

        public override async Task<FirmwareValidationResult> ValidateFirmwareFileAsync(string filePath)
        {
            if (_excomHexFile == null || _datFile == null)
            {
                ExecutionResponse ex = ExtractFirmwareFromDat2Zip(filePath);
                if (ex.Status != Status.Success)
                {
                    return new InvalidFirmwareValidationResult(Messages.UnsupportedFileMessage);
                }
            }

            // The hex part is checked by the hex service's own rules before the gateway is
            // queried.
            FirmwareValidationResult res = await _hexService.ValidateFirmwareFileAsync(_excomHexFile.FullName);
            if (res.Status != ValidationStatus.Valid)
                return res;

            if (GatewayInfo == null)
            {
                if ((await GetOnlineGatewayInfoAsync()).Status == Status.Failure)
                    return new InvalidFirmwareValidationResult(Messages.UnsupportedDeviceMessage);
            }

            // The archive's path is passed, so the name checked is the zip's, not the extracted
            // parts'.
            return CheckFilename(filePath, GatewayInfo.ModuleType, GatewayInfo.GatewayId);
        }

        public override FirmwareValidationResult ValidateFirmwareFile(string filePath)
        {
            return RunSync(() => ValidateFirmwareFileAsync(filePath));
        }

        /// <summary>
        /// Reports a missing archive, extraction errors and missing parts as failure responses
        /// rather than throwing.
        /// </summary>
        private ExecutionResponse ExtractFirmwareFromDat2Zip(string filePath)
        {
            if (!new FileInfo(filePath).Exists)
            {
                return new ExecutionResponse(Status.Failure, "dat2-firmware file does not exists!");
            }

            DirectoryInfo dir = new DirectoryInfo(_extractionFolder);
            // Every instance has its own folder. It is deleted first because
            // ExtractToDirectory throws when a target file already exists.
            if (dir.Exists) dir.Delete(true);
            try
            {
                ZipFile.ExtractToDirectory(filePath, dir.FullName);
            }
            catch (Exception ex)
            {
               return new ExecutionResponse(Status.Failure, Messages.UnableToExtractDat2Archive, ex.Message);
            }

            // GetFiles searches only the folder's top level, so parts inside subfolders of the
            // archive are not found; when several files match, the first is taken.
            _datFile = dir.GetFiles("*.dat").FirstOrDefault(x => x.Exists);
            if (_datFile == null)
            {
                return new ExecutionResponse(Status.Failure, Messages.MissingDatFirmwarePart, "");
            }

            _excomHexFile = dir.GetFiles("*.hex").FirstOrDefault(x => x.Exists);
            if (_excomHexFile == null)
            {
                return new ExecutionResponse(Status.Failure, Messages.MissingExcomFirmwarePart, "");
            }

            return new ExecutionResponse(Status.Success);
        }

        /// <summary>
        /// Disposes the base first, then the inner services; folder deletion errors, such as a
        /// folder that was never created, are swallowed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _hexService?.Dispose();
            _datService?.Dispose();
            try { Directory.Delete(_extractionFolder, true); } catch (Exception) { }
        }
    }
}
