using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Brarivik.Common.FirmwareDownload.Services;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using Brarivik.Protocols.Mtxp.Download;
using Newtonsoft.Json;

namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// Base of the firmware download services: holds the MTXP connection to one gateway, the
    /// download settings and the steps the services share (gateway info, privileged mode, web
    /// login, binary image download). GetService picks the service for a firmware file.
    /// </summary>
    public abstract class DownloadService : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(DownloadService));

        /// <summary>
        /// Gateway ids are compared without their fourth and sixth hex digit, as in file names.
        /// </summary>
        private const uint GatewayIdMask = 0xFFF0F0FF;

        private const string PrivilegedClientDescription = "FirmwareDownload";

        /// <summary>
        /// Known gateways and how firmware goes to them, read from the gateway data shipped in this
        /// assembly (GatewayDescriptions.json; its names and order numbers also fill the tray server's
        /// gw_db.json); GetGatewayDescription looks them up here.
        /// </summary>
        public static List<GatewayDescription> GatewayDescriptions { get; } = JsonConvert.DeserializeObject<List<GatewayDescription>>(
            new StreamReader(typeof(DownloadService).Assembly.GetManifestResourceStream("GatewayDescriptions.json")).ReadToEnd());

        protected DownloadService(IMtxpConnector connector, string moduleType)
        {
            Mtxp = connector;
            ModuleType = moduleType;
        }

        protected DownloadService(string connectionString, string moduleType)
            : this(MtxpConnector.OpenConnector(connectionString), moduleType)
        {
            Address = connectionString.Split(';').Select(x => x.Split(new[] { ':' }, 2))
                .Where(x => x.Length == 2 && x[0] == "address").Select(x => x[1]).FirstOrDefault();
        }

        protected DownloadService(string comPort, int baudRate, string moduleType)
            : this(MtxpConnector.OpenConnector($"type:COM;comport:{comPort};baudRate:{baudRate}"), moduleType)
        {
        }

        protected DownloadService(IPAddress ip, string moduleType, CultureInfo culture = null)
            : this(MtxpConnector.OpenConnector($"type:ETHERNET;address:{ip};port:58554"), moduleType)
        {
            Address = ip.ToString();
        }

        public IMtxpConnector Mtxp { get; }

        /// <summary>
        /// IP address of the gateway; null when the service was given a connector or a COM port.
        /// </summary>
        public string Address { get; }

        public string ModuleType { get; }

        public GatewayInfo GatewayInfo { get; protected set; }

        public bool EnterPrivilegedMode { get; set; }
        public bool SkipReboot { get; set; }
        public bool SwitchToBootloader { get; set; } = true;
        public int Offset { get; set; } = 0x10000;
        public int RebootWaitingTime { get; set; }
        public int BootloaderWaitingTime { get; set; } = 10000;

        /// <summary>
        /// The service for a firmware file by its extension (with or without the dot).
        /// </summary>
        public static DownloadService GetService(string fileExtension, IPAddress ip, string moduleType)
        {
            switch (fileExtension?.TrimStart('.').ToLowerInvariant())
            {
                case "dat":
                    return new DatDownloadService(ip, moduleType);
                case "dat2":
                case "zip":
                    return new Dat2DownloadService(ip, moduleType);
                case "dat3":
                    return new Dat3DownloadService(ip, moduleType);
                case "bin":
                    return new BinDownloadService(ip, moduleType);
                case "bl":
                    return new BlDownloadService(ip, 0, moduleType);
                default:
                    throw new NotSupportedException($"Firmware files of type '{fileExtension}' are not supported");
            }
        }

        /// <summary>
        /// The description of the given gateway, or null when it is not known.
        /// </summary>
        public static GatewayDescription GetGatewayDescription(GatewayInfo info)
        {
            if (info == null)
            {
                return null;
            }

            return GatewayDescriptions.FirstOrDefault(x => (x.GatewayId & GatewayIdMask) == (info.GatewayId & GatewayIdMask));
        }

        /// <summary>
        /// Each service overrides one of the two DownloadAsync forms; the other leads to it.
        /// </summary>
        public virtual Task<ExecutionResponse> DownloadAsync(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile = true)
        {
            return DownloadAsync(filePath, reportStatus, reportProgress, validateFile, false);
        }

        public virtual Task<ExecutionResponse> DownloadAsync(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile, bool useHttp)
        {
            return DownloadAsync(filePath, reportStatus, reportProgress, validateFile);
        }

        public virtual ExecutionResponse Download(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile = true)
        {
            return Download(filePath, reportStatus, reportProgress, validateFile, false);
        }

        public virtual ExecutionResponse Download(string filePath, Action<string> reportStatus, Action<int> reportProgress, bool validateFile, bool useHttp)
        {
            return RunSync(() => DownloadAsync(filePath, reportStatus, reportProgress, validateFile, useHttp));
        }

        public abstract FirmwareValidationResult ValidateFirmwareFile(string filePath);

        public abstract Task<FirmwareValidationResult> ValidateFirmwareFileAsync(string filePath);

        public abstract FirmwareValidationResult CheckFilename(string filePath, string moduleType, uint gwId);

        /// <summary>
        /// Reads id, type, version and module ids of the gateway and keeps them in GatewayInfo. The
        /// module type given to the service wins over the type the gateway reports.
        /// </summary>
        public async Task<ExecutionResponse> GetOnlineGatewayInfoAsync()
        {
            try
            {
                Mtxp.Connect();
                var info = new GatewayInfo
                {
                    GatewayId = await Mtxp.GetGatewayIdAsync(),
                    ModuleType = string.IsNullOrEmpty(ModuleType) ? await Mtxp.GetGatewayIdStringAsync() : ModuleType,
                    Version = await Mtxp.GetGatewayVersionStringAsync()
                };
                var modules = await Mtxp.GetModuleListAsync();
                info.ModuleId1 = modules.FirstOrDefault();
                info.ModuleId2 = modules.Skip(1).FirstOrDefault();
                GatewayInfo = info;
                return new ExecutionResponse(Status.Success) { GatewayInfo = info };
            }
            catch (Exception e)
            {
                Log.Warn("Reading the gateway info failed", e);
                return new ExecutionResponse(Status.Failure, Messages.NoGatewayInfoMessage, e.Message);
            }
            finally
            {
                Mtxp.Disconnect();
            }
        }

        /// <summary>
        /// Asks the gateway for privileged mode; false when it refuses or cannot be reached.
        /// </summary>
        protected async Task<bool> TryEnterPrivilegedMode()
        {
            try
            {
                Mtxp.Connect();
                await Mtxp.EnterPrivilegedModeAsync(PrivilegedClientDescription);
                return true;
            }
            catch (Exception e)
            {
                Log.Warn("Entering privileged mode failed", e);
                return false;
            }
        }

        /// <summary>
        /// True when the web server password unlocks the gateway or the gateway is not locked.
        /// </summary>
        public async Task<bool> TryWebServerLogin(string password)
        {
            try
            {
                var result = await Mtxp.CheckLoginAsync(password);
                return result == 1 || result == 2;
            }
            catch (Exception e)
            {
                Log.Warn("Web server login failed", e);
                return false;
            }
        }

        /// <summary>
        /// Sends a binary image over MTXP with the Offset, bootloader and reboot settings of this
        /// service; the status texts are resource keys.
        /// </summary>
        protected async Task<ExecutionResponse> DownloadBinaryFile(string filePath, Action<string> reportStatus, Action<int> reportProgress)
        {
            try
            {
                var bytes = File.ReadAllBytes(filePath);
                Mtxp.Connect();
                Mtxp.ChangeTimings(MtxpTimings.FirmwareDownload);
                await new MtxpBinaryFirmwareDownload(Mtxp).DownloadFirmwareAsync(bytes, Offset,
                    new Progress<string>(x => reportStatus?.Invoke(x)), new Progress<int>(x => reportProgress?.Invoke(x)), null,
                    SwitchToBootloader, SkipReboot, BootloaderWaitingTime, RebootWaitingTime);
                return new ExecutionResponse(Status.Success, Messages.DownloadSuccessful);
            }
            catch (Exception e)
            {
                Log.Error("Firmware download failed", e);
                return new ExecutionResponse(Status.Failure, e);
            }
            finally
            {
                Mtxp.ChangeTimings(MtxpTimings.Default);
                Mtxp.Disconnect();
            }
        }

        /// <summary>
        /// Waits on a pool thread and rethrows the inner exception instead of the AggregateException.
        /// </summary>
        protected static T RunSync<T>(Func<Task<T>> action)
        {
            try
            {
                return Task.Run(action).Result;
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }

        public virtual void Dispose()
        {
            Mtxp?.Dispose();
        }
    }
}
