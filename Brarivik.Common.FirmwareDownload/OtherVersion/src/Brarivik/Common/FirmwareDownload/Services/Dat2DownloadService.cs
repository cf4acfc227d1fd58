using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Common.FirmwareDownload.Services
{
    /// <summary>
    /// Installs a Dat2 archive, a zip holding one .hex part and one .dat part, by running the
    /// Intel-hex service first and then the dat service.
    /// </summary>
    public class Dat2DownloadService : DownloadService
    {
        #region Variables

        private FileInfo _datFile;
        private FileInfo _excomHexFile;
        private readonly string _extractionFolderName = Guid.NewGuid().ToString("N");

        private readonly IntelHexDownloadService _hexService;
        private readonly DatDownloadService _datService;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the download service.
        /// </summary>
        /// <param name="connector">The connector to use for establishing the connection.
        /// </param>
        /// <param name="moduleType">
        /// The gateway model from a Dat2 zip-package. Refer to the readme file of a Dat2 zip archive that contains
        /// further information which gateway belongs to which Dat2 partitioning. This information also can be
        /// gathered with the helper method "GetGatewayModuleType".
        /// </param>
        public Dat2DownloadService(IMtxpConnector connector, string moduleType = null) : base(connector, moduleType)
        {
            // Both inner services get the same connection arguments, so the two parts go to the
            // same gateway.
            _hexService = new IntelHexDownloadService(connector, moduleType);
            _datService = new DatDownloadService(connector, moduleType);
        }

        /// <summary>
        /// Initializes the download service.
        /// </summary>
        /// <param name="connectionString">
        /// The connectionstring contains hints how to establish a connection (eg IP or COM Port and also
        /// available configuration parameters)
        /// </param>
        /// <param name="moduleType">
        /// The gateway model from a Dat2 zip-package. Refer to the readme file of a Dat2 zip archive that contains
        /// further information which gateway belongs to which Dat2 partitioning. This information also can be
        /// gathered with the helper method "GetGatewayModuleType".
        /// </param>
        public Dat2DownloadService(string connectionString, string moduleType = null) : base(connectionString, moduleType)
        {
            _hexService = new IntelHexDownloadService(connectionString, moduleType);
            _datService = new DatDownloadService(connectionString, moduleType);
        }

        /// <summary>
        /// Initializes the download service.
        /// </summary>
        /// <param name="comPort">
        /// The serial port that the PC shall use (eg COM7). Please use SerialPort.GetPortNames() to get a
        /// list of available serial ports.
        /// </param>
        /// <param name="baudRate">
        /// The baudrate corresponds to the expected transmission speed on the serial connection.
        /// Use MtxpSerialConnector.ApplicableBaudRates to get a list of supported options.
        /// Per default, MTU gateways remember a configured transmission speed in its configuration
        /// setting. To apply changed baudrates, please reconfigure the MTU connection
        /// afterwards (offline or via MulticonfigIO).
        /// </param>
        /// <param name="moduleType">
        /// The gateway model from a Dat2 zip-package. Refer to the readme file of a Dat2 zip archive that contains
        /// further information which gateway belongs to which Dat2 partitioning. This information also can be
        /// gathered with the helper method "GetGatewayModuleType".
        /// </param>
        public Dat2DownloadService(string comPort, int baudRate, string moduleType = null) : base(comPort, baudRate, moduleType)
        {
            _hexService = new IntelHexDownloadService(comPort, baudRate, moduleType);
            _datService = new DatDownloadService(comPort, baudRate, moduleType);
        }

        /// <summary>
        /// Initializes the download service.
        /// </summary>
        /// <param name="ip">
        /// The IP-address of the gateway (eg: 192.168.0.1). If the default port of 4001 shall be used,
        /// there is also the overloaded constructor that only accepts the IP-address.
        /// </param>
        /// <param name="moduleType">
        /// The gateway model from a Dat2 zip-package. Refer to the readme file of a Dat2 zip archive that contains
        /// further information which gateway belongs to which Dat2 partitioning. This information also can be
        /// gathered with the helper method "GetGatewayModuleType".
        /// </param>
        /// <param name="culture">
        /// Needed when error messages hast to be displayed in a language other than the systems primary language.
        /// </param>
        public Dat2DownloadService(IPAddress ip, string moduleType, System.Globalization.CultureInfo culture = null) : base(ip, moduleType, culture)
        {
            _hexService = new IntelHexDownloadService(ip, moduleType);
            _datService = new DatDownloadService(ip, moduleType);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Performs the firmware-download to the gateway.
        /// </summary>
        /// <param name="filePath">
        /// The (complete) file path to the gateway firmware Dat2 archive (eg C:\test\Firmware.zip)
        /// </param>
        /// <param name="reportStatus">Callback method to report progress to.</param>
        /// <param name="reportProgress">Callback method to report progress to.</param>
        /// <param name="validateFile">Set to false to skip validation of the provided input file. Note that in that case the method will not check whether the provided file is valid or not.</param>
        /// <returns>Returns an ExecutionStatus value that contains information if the firmware download was performed successfully or (if not) why it failed.</returns>
        public async override Task<ExecutionResponse> DownloadAsync(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile = true)
        {
            try
            {
                // Extraction must come first because it sets _datFile and _excomHexFile, which
                // validation and both downloads read.
                var unzipResult = ExtractFirmwareFromDat2Zip(filePath);

                if (unzipResult.Status != Status.Success)
                {
                    return unzipResult;
                }

                if (validateFile)
                {
                    // Validation checks the extracted parts, not the zip at filePath.
                    var validationResult = await ValidateFirmwareFileAsync(filePath);

                    if (validationResult.Status != ValidationStatus.Valid)
                    {
                        return new ExecutionResponse(Status.Failure, validationResult.Messages, "");
                    }
                }

                // The hex part must succeed before the dat part is sent; on failure the dat part
                // is never transferred.
                var hexResponse = await _hexService.DownloadAsync(_excomHexFile.FullName, reportStatus, reportProgress, validateFile: validateFile);

                if (hexResponse.Status != Status.Success)
                {
                    return hexResponse;
                }

                // These settings are passed to the dat service only, so they affect only the
                // second transfer.
                _datService.Offset = Offset;
                _datService.SkipReboot = SkipReboot;
                _datService.SwitchToBootloader = SwitchToBootloader;
                var datResponse = await _datService.DownloadAsync(_datFile.FullName, reportStatus, reportProgress, validateFile: validateFile);

                // The dat outcome is added as a message; a failed dat part is returned as the
                // response.
                hexResponse.AddMessage(datResponse.Message);

                return datResponse.Status != Status.Success ? datResponse : hexResponse;
            }
            catch (ArgumentException e)
            {
                return new ExecutionResponse(Status.Failure, e, "");
            }
            catch (Exception e)
            {
                return new ExecutionResponse(Status.Failure, e, "");
            }
        }

        /// <summary>
        /// Performs the firmware-download to the gateway.
        /// </summary>
        /// <param name="filePath">
        /// The (complete) file path to the gateway firmware binary (eg C:\test\Firmware.zip)
        /// </param>
        /// <param name="reportStatus">Callback method to report progress to.</param>
        /// <param name="reportProgress">Callback method to report progress to.</param>
        /// <param name="validateFile">Set to false to skip validation of the provided input file. Note that in that case the method will not check whether the provided file is valid or not.</param>
        /// <returns>Returns an ExecutionStatus value that contains information if the firmware download was performed successfully or (if not) why it failed.</returns>
        public override ExecutionResponse Download(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile = true)
        {
            try
            {
                // Runs the async path on the thread pool so that a blocking wait on Result does
                // not wait on the caller's synchronization context.
                return Task.Run(async () => await DownloadAsync(filePath, reportStatus, reportProgress, validateFile)).Result;
            }
            catch (AggregateException e) //this exception is attributed to the Taks.Run above
            {
                // Dispatch inner exception instead
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Validates the firmware file that is about to be deployed to a gateway.
        /// </summary>
        /// <param name="filePath">The path to the firmware-file that shall be validated.</param>
        /// <returns>Returns a task that evaluates to a firmware-validation result.</returns>
        public async override Task<FirmwareValidationResult> ValidateFirmwareFileAsync(string filePath)
        {
            // Both fields are null until ExtractFirmwareFromDat2Zip has succeeded, so calling this
            // before a download reports missing parts.
            if (_excomHexFile == null)
            {
                return new InvalidFirmwareValidationResult(Messages.MissingExcomFirmwarePart);
            }

            if (_datFile == null)
            {
                return new InvalidFirmwareValidationResult(Messages.MissingDatFirmwarePart);
            }

            // The hex part is checked first; the dat part is checked only if the hex part is
            // valid.
            var hexValidation = await _hexService.ValidateFirmwareFileAsync(_excomHexFile.FullName);

            if (hexValidation.Status != ValidationStatus.Valid)
            {
                return hexValidation;
            }

            var datValidation = await _datService.ValidateFirmwareFileAsync(_datFile.FullName);

            if (datValidation.Status != ValidationStatus.Valid)
            {
                return datValidation;
            }

            return new ValidFirmwareValidationResult();
        }

        /// <summary>
        /// Validates the firmware file that is about to be deployed to a gateway.
        /// </summary>
        /// <param name="filePath">The path to the firmware-file that shall be validated.</param>
        /// <returns>Returns a value that indicates whether the firmware-file is valid.</returns>
        public override FirmwareValidationResult ValidateFirmwareFile(string filePath)
        {
            try
            {
                return Task.Run(async () => await ValidateFirmwareFileAsync(filePath)).Result;
            }
            catch (AggregateException e) //this exception is attributed to the Taks.Run above
            {
                // Dispatch inner exception instead
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Unpacks the archive into a fixed folder under LocalApplicationData and records the first
        /// .dat and first .hex file found at its top level.
        /// </summary>
        private ExecutionResponse ExtractFirmwareFromDat2Zip(string filePath)
        {
            var fileInfo = new FileInfo(filePath);

            if (!fileInfo.Exists)
            {
                return new ExecutionResponse(Status.Failure, "dat2-firmware file does not exists!");
            }

            var targetDirectory = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), nameof(Dat2DownloadService), _extractionFolderName));

            // The folder is wiped on every call so that parts from an earlier archive cannot be
            // picked up; every instance has its own folder.
            if (targetDirectory.Exists)
            {
                targetDirectory.Delete(true);
            }

            try
            {
                ZipFile.ExtractToDirectory(filePath, targetDirectory.FullName);
            }
            catch (Exception e)
            {
                return new ExecutionResponse(Status.Failure, Messages.UnableToExtractDat2Archive, e.Message);
            }

            // GetFiles searches only the top directory, so parts inside subfolders of the zip are
            // not found.
            _datFile = targetDirectory.GetFiles("*.dat").FirstOrDefault(x => x.Exists);

            if (_datFile == null)
            {
                return new ExecutionResponse(Status.Failure, Messages.MissingDatFirmwarePart, "");
            }

            _excomHexFile = targetDirectory.GetFiles("*.hex").FirstOrDefault(x => x.Exists);

            if (_excomHexFile == null)
            {
                return new ExecutionResponse(Status.Failure, Messages.MissingExcomFirmwarePart, "");
            }

            return new ExecutionResponse(Status.Success);
        }

        /// <summary>
        /// The inner services hold their own connections and are disposed along with this one.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _hexService?.Dispose();
            _datService?.Dispose();
            try { Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), nameof(Dat2DownloadService), _extractionFolderName), true); } catch (Exception) { }
        }

        #endregion
    }
}
