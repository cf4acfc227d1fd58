/*
 * Installs a firmware package that arrives as a zip archive holding a bootloader part (.bl) and a
 * main image part (.bin). The archive is unpacked into a folder owned by this instance. It is then
 * optionally validated against gateway details, which are fetched online when not yet known. Next
 * the .bl part goes to the device through BlDownloadService and the .bin part through
 * BinDownloadService, in that order. The extracted file fields are shared between extraction,
 * validation and download, and Dispose deletes the extraction folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Model;

namespace Brarivik.Common.FirmwareDownload.Services
{
    public class Dat3DownloadService : DownloadService
    {
        /// <summary>
        /// Both part services are built for the same address and module type as this service, and
        /// Dispose releases them.
        /// </summary>
        public Dat3DownloadService(IPAddress ip, string moduleType, CultureInfo culture = null) : base(ip, moduleType, culture)
        {
            _blService = new BlDownloadService(ip, 0, moduleType);
            _binService = new BinDownloadService(ip, moduleType);
        }

		public override async Task<ExecutionResponse> DownloadAsync(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile = true, bool useHttp = false)
        {
            try
            {
                // Extraction runs on every download, so the validation below finds both part
                // fields set and does not unpack again.
                var extractDat3Response = ExtractFirmwareFromDat3Zip(filePath);
                if (extractDat3Response.Status != Status.Success)
                {
                    return extractDat3Response;
                }

                if (validateFile)
                {
                    var validationResult = await ValidateFirmwareFileAsync(filePath);
                    if (validationResult.Status != ValidationStatus.Valid)
                    {
                        return new ExecutionResponse(Status.Failure, validationResult.Messages, "");
                    }
                }

                // The bootloader part is always sent without HTTP, whatever useHttp says. If it
                // fails, the main image is never sent.
                var response = await _blService.DownloadAsync(_blFile.FullName, reportStatus, reportProgress, validateFile, false);
                if (response.Status != Status.Success)
                {
                    return response;
                }

                var binResponse = await _binService.DownloadAsync(_binFile.FullName, reportStatus, reportProgress, validateFile, useHttp);
                response.AddMessage(binResponse.Message);
                // A failed main image fails the whole download.
                return binResponse.Status == Status.Success ? response : binResponse;
            }
            catch (ArgumentException ex)
            {
                return new ExecutionResponse(Status.Failure, ex, "");
            }
            catch (Exception ex)
            {
                return new ExecutionResponse(Status.Failure, ex, "");
            }
        }

        public override ExecutionResponse Download(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile = true, bool useHttp = false)
        {
            // Blocks on the async version through the base class's RunSync.
            return RunSync(() => DownloadAsync(filePath, reportStatus, reportProgress, validateFile, useHttp));
        }

        public override FirmwareValidationResult CheckFilename(string filePath, string moduleType, uint gwId)
        {
            // The check is delegated to the main-image service's rules.
            return _binService.CheckFilename(filePath, moduleType, gwId);
        }

        public override async Task<FirmwareValidationResult> ValidateFirmwareFileAsync(string filePath)
        {
            // Unpacks only when no parts are known yet, so validation also works when called on
            // its own before a download.
            if (_blFile == null || _binFile == null)
            {
                var extractDat3Response = ExtractFirmwareFromDat3Zip(filePath);
                if (extractDat3Response.Status != Status.Success)
                {
                    return new InvalidFirmwareValidationResult(Messages.UnsupportedFileMessage);
                }
            }

            // Gateway details are looked up once. A failed lookup reports the device as
            // unsupported rather than throwing.
            if (GatewayInfo == null)
            {
                var gatewayInfoResult = await GetOnlineGatewayInfoAsync();
                if (gatewayInfoResult.Status == Status.Failure)
                {
                    return new InvalidFirmwareValidationResult(Messages.UnsupportedDeviceMessage);
                }
            }

            // The path checked is the archive path passed in, not the name of the extracted .bin
            // part.
            return CheckFilename(filePath, GatewayInfo.ModuleType, GatewayInfo.GatewayId);
        }

        public override FirmwareValidationResult ValidateFirmwareFile(string filePath)
        {
            return RunSync(() => ValidateFirmwareFileAsync(filePath));
        }
        
        private ExecutionResponse ExtractFirmwareFromDat3Zip(string filePath)
        {
            FileInfo file = new FileInfo(filePath);
            if (!file.Exists)
            {
                // Returned before any folder is touched, so parts from an earlier archive stay in
                // place.
                return new ExecutionResponse(Status.Failure, "dat3-firmware file does not exists!");
            }

            var extractPath = _extractionFolder;
            var directory = new DirectoryInfo(extractPath);
            if (directory.Exists)
            {
                // Clears parts left from an earlier archive, so the searches below see only this
                // archive's files and extraction does not run into existing names. Every instance
                // has its own folder.
                directory.Delete(true);
            }

            try
            {
                // ExtractToDirectory creates the folder when it does not exist. A corrupt or
                // non-zip file lands in the catch and becomes a failure response carrying the
                // exception text.
                ZipFile.ExtractToDirectory(filePath, directory.FullName);
            }
            catch(Exception ex)
            {
                return new ExecutionResponse(Status.Failure, Messages.UnableToExtractDat3Archive, ex.Message);
            }

            // GetFiles searches only the top level of the folder, so parts inside subfolders of
            // the archive are not found. When several files match, the first one enumerated is
            // used.
            _binFile = directory.GetFiles("*.bin").FirstOrDefault(x => x.Exists);
            if (_binFile == null)
            {
                return new ExecutionResponse(Status.Failure, Messages.MissingBinFirmwarePart, "");
            }

            // The .bin part is looked for first, so an archive missing both parts reports only the
            // missing .bin.
            _blFile = directory.GetFiles("*.bl").FirstOrDefault(x => x.Exists);
            if (_blFile == null)
            {
                return new ExecutionResponse(Status.Failure, Messages.MissingBlFirmwarePart, "");
            }

            return new ExecutionResponse(Status.Success);
        }

        public override void Dispose()
        {
            base.Dispose();
            _blService?.Dispose();
            _binService?.Dispose();
            // Errors are swallowed, for example when the folder was never created because no
            // archive was extracted.
            try { Directory.Delete(_extractionFolder, true); } catch (Exception) { }
        }

        private FileInfo _binFile;
        private FileInfo _blFile;
        /// <summary>
        /// The path is a per-instance folder under local application data, named with a 32-digit
        /// GUID without hyphens. This keeps parallel instances from deleting each other's files.
        /// </summary>
        private readonly string _extractionFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), nameof(Dat3DownloadService), Guid.NewGuid().ToString("N"));

        private BlDownloadService _blService;
        private BinDownloadService _binService;
    }
}
