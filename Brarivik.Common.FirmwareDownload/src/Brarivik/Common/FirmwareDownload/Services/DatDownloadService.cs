using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using Brarivik.Protocols.Mtxp.Download;

namespace Brarivik.Common.FirmwareDownload.Services
{
    /// <summary>
    /// Downloads a single .dat binary firmware after checking that its file name matches the
    /// connected gateway.
    /// </summary>
    public class DatDownloadService : DownloadService
    {
        #region Variables
        private static readonly ILog Log = LogManager.GetLogger(typeof(DatDownloadService));
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the download service.
        /// </summary>
        /// <param name="connector">
        /// The connector to use for establishing the connection.
        /// </param>
        /// <param name="moduleType">
        /// The gateway model-name for which the firmware shall be downloaded to (eg 'TBEN-L-4RFID-8DXP' for binary firmwares).
        /// </param>
        public DatDownloadService(IMtxpConnector connector, string moduleType = null) : base(connector, moduleType) { }

        /// <summary>
        /// Initializes the download service.
        /// </summary>
        /// <param name="connectionString">
        /// The connectionstring contains hints how to establish a connection (eg IP or COM Port and also
        /// available configuration parameters)
        /// </param>
        /// <param name="moduleType">
        /// The gateway model-name for which the firmware shall be downloaded to (eg 'TBEN-L-4RFID-8DXP' for binary firmwares).
        /// </param>
        public DatDownloadService(string connectionString, string moduleType = null) : base(connectionString, moduleType) { }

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
        /// The gateway model-name for which the firmware shall be downloaded to (eg 'TBEN-L-4RFID-8DXP' for binary firmwares).
        /// </param>
        public DatDownloadService(string comPort, int baudRate, string moduleType = null) : base(comPort, baudRate, moduleType) { }

        /// <summary>        
        /// Initializes the download service.
        /// </summary>
        /// <param name="ip">
        /// The IP-address of the gateway (eg: 192.168.0.1). If the default port of 4001 shall be used,
        /// there is also the overloaded constructor that only accepts the IP-address.
        /// </param>
        /// <param name="moduleType">
        /// The gateway model-name for which the firmware shall be downloaded to (eg 'TBEN-L-4RFID-8DXP' for binary firmwares).
        /// </param>
        /// <param name="culture">
        /// Needed when error messages hast to be displayed in a language other than the systems primary language.
        /// </param>
        public DatDownloadService(IPAddress ip, string moduleType, System.Globalization.CultureInfo culture = null) : base(ip, moduleType, culture) { }

        #endregion

        #region Methods

        /// <summary>
        /// Performs the firmware-download to the gateway.
        /// </summary>
        /// <param name="filePath">
        /// The (complete) file path to the gateway firmware binary (eg C:\test\Firmware.dat)
        /// </param>
        /// <param name="reportStatus">Callback method to report progress to.</param>
        /// <param name="reportProgress">Callback method to report progress to.</param>
        /// <param name="validateFile">Set to false to skip validation of the provided input file. Note that in that case the method will not check whether the provided file is valid or not.</param>
        /// <returns>Returns an ExecutionStatus value that contains information if the firmware download was performed successfully or (if not) why it failed.</returns>
        public override ExecutionResponse Download(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile = true)
        {
            try
            {
                // Blocks on the async path via the thread pool and rethrows the inner exception so
                // that callers see its original type, not AggregateException.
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

        public async override Task<ExecutionResponse> DownloadAsync(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile = true)
        {
            // When privileged mode is requested and cannot be entered, nothing is validated or
            // sent.
            if (EnterPrivilegedMode && !await TryEnterPrivilegedMode())
            {
                return new ExecutionResponse(Status.Failure, Messages.NoPrivilegedModeMessage, "");
            }

            try
            {
                if (validateFile)
                {
                    // Uses the blocking validator, which runs the async validator on another
                    // thread.
                    var validationResult = ValidateFirmwareFile(filePath);

                    if (validationResult.Status != ValidationStatus.Valid)
                    {
                        return new ExecutionResponse(Status.Failure, validationResult.Messages, "") { Status = Status.Failure };
                    }
                }

                return await DownloadBinaryFile(filePath, reportStatus, reportProgress);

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
        /// Expects names of the form MODULE_SERIAL_Vversion[_bbuild].ext, and takes each part off
        /// the front in turn.
        /// </summary>
        public async override Task<FirmwareValidationResult> ValidateFirmwareFileAsync(string filePath)
        {
            Log.Error(System.Threading.Thread.CurrentThread.CurrentCulture.DisplayName);
            //filePath: XMI_38952701_V1211_b31.dat
            var fi = new FileInfo(filePath);
            // Reads gateway information from the device only once; later calls reuse the cached
            // GatewayInfo.
            if (GatewayInfo == null)
            {
                var gwInfo = await GetOnlineGatewayInfoAsync();

                if (gwInfo.Status == Status.Failure)
                {
                    return new InvalidFirmwareValidationResult(Messages.UnsupportedDeviceMessage);
                }
            }

            var desc = GetGatewayDescription(GatewayInfo);

            if (desc == null)
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedDeviceMessage);
            }

            // The extension is compared without its dot and case-sensitively against the one the
            // gateway description expects.
            if (fi.Extension.TrimStart('.') != desc.FileExtension)
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedExtensionMessage);
            }

            var nameResult = CheckFilename(filePath, GatewayInfo.ModuleType, GatewayInfo.GatewayId);
            if (nameResult.Status != ValidationStatus.Valid)
            {
                return nameResult;
            }
            // The downloader's own filename check is applied last, after the gateway-specific
            // checks have passed.
            if (!MtxpBinaryFirmwareDownload.FilenameIsSupported(filePath))
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedFileMessage);
            }
            return new ValidFirmwareValidationResult();
        }

        /// <summary>
        /// Expects names of the form MODULE_SERIAL_Vversion[_bbuild].ext, and takes each part off
        /// the front in turn.
        /// </summary>
        public override FirmwareValidationResult CheckFilename(string filePath, string moduleType, uint gwId)
        {
            var fi = new FileInfo(filePath);
            var fileName = fi.Name; //XMI_38952701_V1211_b31.dat
            // The module type is normalized as it appears in file names: '-', ' ' and '/' become
            // '_', upper case.
            var gatewayNameInFilename = moduleType.Replace("-", "_").Replace(" ", "_").Replace("/", "_").ToUpper();
            if (!fi.Name.StartsWith(gatewayNameInFilename))  //XMI
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedFilenameMessage);
            }
            // Clears the 4th and 6th hex digits of the serial, so those digits may differ.
            // Example: 0x38952701 & mask = 0x38902001, and so does 0x389F2A01.
            const int serialMask = unchecked((int)0xFFF0F0FF);
            fileName = fileName.Replace(gatewayNameInFilename, string.Empty).Trim(new char[] { '_' });
            // Formatting as eight hex digits and parsing back gives the same 32-bit pattern as an
            // int, which the mask is then applied to.
            int gatewayId = Convert.ToInt32(gwId.ToString("X8"), 16) & serialMask;

            string gatewayIdInFilename = fileName.Split('_')[0];
            // A serial part that is not hexadecimal throws FormatException here instead of
            // returning an invalid result.
            int snr = Convert.ToInt32(gatewayIdInFilename, 16) & serialMask;

            if (gatewayId != snr)
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedFilenameMessage);
            }
            // Replace removes every occurrence of the serial text, not only the leading one.
            fileName = fileName.Replace(gatewayIdInFilename, string.Empty).Trim(new char[] { '_' });
            var versionPart = fileName.Split('_')[0];
            // The version part must start with 'V' and the remainder must parse as a
            // System.Version or as a plain number.
            var versionText = versionPart.TrimStart(new char[] { 'V' }).Replace(fi.Extension, string.Empty);
            if (!versionPart.StartsWith("V") ||
                !(Version.TryParse(versionText, out _) || int.TryParse(versionText, out _)))
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedVersionMessage);
            }
            fileName = fileName.Replace(versionPart, string.Empty).Replace(fi.Extension, string.Empty).Trim(new char[] { '_' });
            // The build suffix is optional; when present it must be 'b' followed by an integer,
            // e.g. b31.
            if (!string.IsNullOrEmpty(fileName))
            {
                if (!fileName.StartsWith("b") ||
                    !int.TryParse(fileName.TrimStart(new char[] { 'b' }), out _))
                {
                    return new InvalidFirmwareValidationResult(Messages.UnsupportedVersionMessage);
                }
            }
            return new ValidFirmwareValidationResult();
        }
        #endregion
    }
}
