using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using Brarivik.Protocols.Mtxp.Download;

namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// Sends an Intel-hex firmware part line by line through the gateway's hex loader. A file is
    /// valid when every record is hex text whose checksum adds up.
    /// </summary>
    public class IntelHexDownloadService : DownloadService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(IntelHexDownloadService));

        public IntelHexDownloadService(IMtxpConnector connector, string moduleType = null) : base(connector, moduleType)
        {
        }

        public IntelHexDownloadService(string connectionString, string moduleType = null) : base(connectionString, moduleType)
        {
        }

        public IntelHexDownloadService(string comPort, int baudRate, string moduleType = null) : base(comPort, baudRate, moduleType)
        {
        }

        public IntelHexDownloadService(IPAddress ip, string moduleType, CultureInfo culture = null) : base(ip, moduleType, culture)
        {
        }

        public override async Task<ExecutionResponse> DownloadAsync(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile, bool useHttp)
        {
            if (validateFile)
            {
                var validation = await ValidateFirmwareFileAsync(filePath);
                if (validation.Status != ValidationStatus.Valid)
                {
                    return new ExecutionResponse(Status.Failure, validation.Messages);
                }
            }

            try
            {
                reportStatus?.Invoke("DownloadingFirmware");
                Mtxp.Connect();
                // The name of an archive part does not carry the device id, so the loader's own
                // name check is left out.
                await new MtxpHexFirmwareDownload(Mtxp).DownloadFirmwareAsync(filePath, new Progress<int>(x => reportProgress?.Invoke(x)), null, false);
                reportProgress?.Invoke(100);
                return new ExecutionResponse(Status.Success, Messages.DownloadSuccessful);
            }
            catch (Exception e)
            {
                Log.Error("Hex firmware download failed", e);
                return new ExecutionResponse(Status.Failure, e);
            }
            finally
            {
                Mtxp.Disconnect();
            }
        }

        public override FirmwareValidationResult ValidateFirmwareFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return new InvalidFirmwareValidationResult(Messages.UnsupportedFileMessage);
            }

            foreach (var line in File.ReadAllLines(filePath).Select(x => x.Trim()).Where(x => x.Length > 0))
            {
                byte[] record;
                try
                {
                    var hex = line.Substring(1);
                    record = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
                    if (line[0] != ':' || hex.Length % 2 != 0 || record.Length < 5 || record.Length != record[0] + 5)
                    {
                        return new InvalidFirmwareValidationResult(Messages.UnableToConvertExcomFirmwarePart);
                    }
                }
                catch (FormatException)
                {
                    return new InvalidFirmwareValidationResult(Messages.UnableToConvertExcomFirmwarePart);
                }

                // The checksum byte makes the sum of all bytes of a record zero.
                if (record.Sum(x => x) % 256 != 0)
                {
                    return new InvalidFirmwareValidationResult(Messages.CrcMismatch);
                }
            }

            return new ValidFirmwareValidationResult();
        }

        public override Task<FirmwareValidationResult> ValidateFirmwareFileAsync(string filePath)
        {
            return Task.FromResult(ValidateFirmwareFile(filePath));
        }

        public override FirmwareValidationResult CheckFilename(string filePath, string moduleType, uint gwId)
        {
            return string.Equals(Path.GetExtension(filePath), ".hex", StringComparison.OrdinalIgnoreCase)
                ? (FirmwareValidationResult)new ValidFirmwareValidationResult()
                : new InvalidFirmwareValidationResult(Messages.UnsupportedExtensionMessage);
        }
    }
}
