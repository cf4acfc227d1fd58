/*
 * Wraps one networked device for the firmware download window. It reads the gateway's identity and
 * version, checks the web login, validates a chosen firmware file and runs the download,
 * publishing each result as bindable status properties. All device I/O goes through one
 * DatDownloadService created in the constructor. ReadDeviceInfo sets that service's bootloader
 * switch, offset and reboot flag from the matching gateway description, so a download uses those
 * settings only if ReadDeviceInfo ran first. Service result codes become UI text through
 * GetLocalizedText. After a successful download the info is read again so the shown version
 * reflects the new firmware.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.Common.FirmwareDownload.Services;
using Brarivik.FirmwareDownload.Localization;
using Brarivik.FirmwareDownload.Model;

namespace Brarivik.FirmwareDownload.ViewModel
{
    public class DeviceViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Used by CheckDevice when no password argument is given and the password box has not been
        /// edited.
        /// </summary>
        private string _password = "password";
        private bool _isPasswordCorrect;
        private string _fullVersion;
        private string _statusProgress;
        private string _statusMessage;
        private ValidationStatus _fileValidationStatus;
        private UpdateStatus _updateStatus;
        private DownloadService _downloadService;

        public uint GatewayId { get; set; }
        public uint ModuleId1 { get; set; }
        public uint ModuleId2 { get; set; }

        public string Password
        {
            get { return _password; }
            set { Set(() => Password, ref _password, value); }
        }

        public bool IsPasswordCorrect
        {
            get { return _isPasswordCorrect; }
            set { Set(() => IsPasswordCorrect, ref _isPasswordCorrect, value); }
        }

        public IPAddress IpAddress { get; set; }
        public string ModuleType { get; set; }
        public string FileExtension { get; set; }
        public string Version { get; set; }
        public string FwBuild { get; set; }

        public string FullVersion
        {
            get { return _fullVersion; }
            set { Set(() => FullVersion, ref _fullVersion, value); }
        }

        public string StatusMessage
        {
            get { return _statusMessage; }
            set { Set(() => StatusMessage, ref _statusMessage, value); }
        }

        public string StatusProgress
        {
            get { return _statusProgress; }
            set { Set(() => StatusProgress, ref _statusProgress, value); }
        }

        public UpdateStatus UpdateStatus
        {
            get { return _updateStatus; }
            set { Set(() => UpdateStatus, ref _updateStatus, value);}
        }

        public ValidationStatus FileValidationStatus
        {
            get { return _fileValidationStatus; }
            set { Set(() => FileValidationStatus, ref _fileValidationStatus, value); }
        }

        /// <summary>
        /// Uppercase hex without prefix or padding, e.g. 255 gives "FF" and 4096 gives "1000".
        /// </summary>
        public string GatewayIdString => GatewayId.ToString("X");
        public string ModuleId1String => ModuleId1.ToString("X");
        public string ModuleId2String => ModuleId2.ToString("X");

        public RelayCommand<RoutedEventArgs> PasswordChangedCommand => new RelayCommand<RoutedEventArgs>(PasswordChanged);

        /// <summary>
        /// Expects the event's Source to be a PasswordBox, because the cast is direct. Its text is
        /// copied into Password for the next login attempt.
        /// </summary>
        private void PasswordChanged(RoutedEventArgs obj)
        {
            var sender = (PasswordBox) obj.Source;
            Password = sender.Password;
        }

        public DeviceViewModel(Device device) : this(device.IpAddress, device.ModuleType) {
        }

        /// <summary>
        /// The service captures the calling thread's current culture at construction, so later
        /// culture changes on this view model do not reach it.
        /// </summary>
        public DeviceViewModel(IPAddress address, string moduleType) {
            IpAddress = address;
            ModuleType = moduleType;
            _downloadService = new DatDownloadService(address, moduleType, Thread.CurrentThread.CurrentCulture);
        }


        /// <summary>
        /// On a failed gateway query only StatusMessage changes, and the ids, version and file
        /// extension keep their earlier values.
        /// </summary>
        public async Task ReadDeviceInfo() {
            var result = await _downloadService.GetOnlineGatewayInfoAsync();
            if (result.Status != Status.Success) {
                StatusMessage = GetLocalizedText(result.Message);
                return;
            }
            GatewayId = result.GatewayInfo.GatewayId;
            Version = result.GatewayInfo.Version;
            FwBuild = result.GatewayInfo.FirmwareBuildNumber;
            ModuleId1 = result.GatewayInfo.ModuleId1;
            ModuleId2 = result.GatewayInfo.ModuleId2;
            // Joins version and build with a dash, e.g. Version "2.1" and FwBuild "345" give
            // "2.1-345"; an empty or null build gives just "2.1".
            FullVersion =
                string.IsNullOrEmpty(FwBuild)
                    ? Version
                    : Version + "-" + FwBuild;
            // Looked up in the shared DownloadService.GatewayDescriptions list, which
            // FirmwareDownloadViewModel.InitDevices extends first. With no match the service keeps
            // its current settings and FileExtension stays unset, which affects the file filter
            // chosen by the window.
            var gatewayDescription = DownloadService.GetGatewayDescription(result.GatewayInfo);
            if (gatewayDescription == null) {
                return;
            }
            _downloadService.SwitchToBootloader = gatewayDescription.EnableBootloader;
            _downloadService.Offset = gatewayDescription.Address;
            _downloadService.SkipReboot = false;
            FileExtension = gatewayDescription.FileExtension;
        }

        /// <summary>
        /// StatusMessage is set before FileValidationStatus, so a binding reacting to the status
        /// already sees the matching text.
        /// </summary>
        public void ValidateFile(string filePath) {
            var result = _downloadService.ValidateFirmwareFile(filePath);
            StatusMessage = result.Status == ValidationStatus.Valid ? Strings.FormwareDownloadAllowed : GetLocalizedText(result.Messages);
            FileValidationStatus = result.Status;
        }

        /// <summary>
        /// Password falls back from the argument, to the bound Password, to an empty string. A true
        /// result only means the login worked; file validity is reported separately through
        /// FileValidationStatus, and a failed login skips validation entirely.
        /// </summary>
        public async Task<bool> CheckDevice(string filePath, string password = null) {
            password = password ?? Password ?? string.Empty;
            var success = await _downloadService.TryWebServerLogin(password);
            IsPasswordCorrect = success;
            if (!IsPasswordCorrect) {
                StatusMessage = Strings.UnableToLoginStatusMessage;
                return false;
            }
            ValidateFile(filePath);
            return true;
        }

        /// <summary>
        /// Status callbacks carry resource keys that are looked up directly in Strings, which
        /// yields null for an unknown key. A progress value of 0 clears the text and any other
        /// value is shown as a percentage, e.g. 42 gives "42%".
        /// </summary>
        public async Task<bool> StartDownloadAsync(string filePath) {
            UpdateStatus = UpdateStatus.InProgress;
            var result = await _downloadService.DownloadAsync(filePath, status =>
            {
                StatusMessage = Strings.ResourceManager.GetString(status);
            }, progress =>
            {
                StatusProgress = progress == 0 ? string.Empty : $"{progress}%";
            }, true);
            StatusMessage = GetLocalizedText(result.Message);
            // Each known status sets both UpdateStatus and its fixed message. A status outside
            // these three throws, so a new Status value needs a case here.
            switch (result.Status) {
                case Status.Success:
                    UpdateStatus = UpdateStatus.Success;
                    StatusMessage = Strings.SuccessExecutionStatusMessage;
                    break;
                case Status.Failure:
                    UpdateStatus = UpdateStatus.Failure;
                    StatusMessage = Strings.FailureExecutionStatusMessage;
                    break;
                case Status.Unknown:
                    UpdateStatus = UpdateStatus.Unknown;
                    StatusMessage = Strings.UnknownExecutionStatusMessage;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Re-reading refreshes FullVersion and the service settings for the newly installed
            // firmware.
            if (result.Status == Status.Success) {
                await ReadDeviceInfo();
            }
            return result.Status == Status.Success;
        }

        /// <summary>
        /// Maps service message codes to localized strings. Any code without a case falls back to
        /// its enum name, so the user sees the raw identifier.
        /// </summary>
        private string GetLocalizedText(Messages message) {
            switch (message) {
                case Messages.ExceptionOccurred:
                    return Strings.ExceptionOccurred;
                case Messages.NoPrivilegedModeMessage:
                    return Strings.NoPrivelegedModeMessage;
                case Messages.UnsupportedFileMessage:
                    return Strings.UnsupportedFileMessage;
                case Messages.UnsupportedDeviceMessage:
                    return Strings.UnsupportedDeviceMessage;
                case Messages.UnsupportedExtensionMessage:
                    return Strings.UnsupportedExtensionMessage;
                case Messages.UnsupportedFilenameMessage:
                    return Strings.UnsupportedFilenameMessage;
                case Messages.UnsupportedVersionMessage:
                    return Strings.UnsupportedVersionMessage;
                case Messages.UnableToConvertExcomFirmwarePart:
                    return Strings.CancelButtonCaption;
                case Messages.CrcMismatch:
                    return Strings.CancelButtonCaption;
                case Messages.NoGatewayInfoMessage:
                    return Strings.NoGatewayInfoMessage;
                case Messages.NoDeviceInfoMessage:
                    return Strings.NoDeviceInfoMessage;
                case Messages.MissingDatFirmwarePart:
                    return Strings.MissingDatFirmwarePart;
                case Messages.MissingExcomFirmwarePart:
                    return Strings.MissingExcomFirmwarePart;
                case Messages.DownloadSuccessful:
                    return Strings.SuccessMessage;
                case Messages.UnableToExtractDat2Archive:
                    return Strings.UnableToExtractDat2Archive;
            }
            return message.ToString();
        }

        /// <summary>
        /// Releases the download service. FirmwareDownloadViewModel.BeforeClosing calls this for
        /// every device once no download is running.
        /// </summary>
        public void Dispose() {
            _downloadService?.Dispose();
        }
    }
}
