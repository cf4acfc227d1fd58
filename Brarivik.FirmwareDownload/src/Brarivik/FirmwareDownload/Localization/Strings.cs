using System.Resources;

namespace Brarivik.FirmwareDownload.Localization
{
    /// <summary>
    /// Texts of the firmware download app (Strings.resx). The status keys the download services
    /// report (SwitchingToBootloader, DownloadingFirmware, RebootingDevice, PowerReset) are read
    /// through ResourceManager.
    /// </summary>
    public static class Strings
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("Brarivik.FirmwareDownload.Localization.Strings", typeof(Strings).Assembly));

        public static string FormwareDownloadAllowed => ResourceManager.GetString("FormwareDownloadAllowed");

        public static string UnableToLoginStatusMessage => ResourceManager.GetString("UnableToLoginStatusMessage");

        public static string SuccessExecutionStatusMessage => ResourceManager.GetString("SuccessExecutionStatusMessage");

        public static string FailureExecutionStatusMessage => ResourceManager.GetString("FailureExecutionStatusMessage");

        public static string UnknownExecutionStatusMessage => ResourceManager.GetString("UnknownExecutionStatusMessage");

        public static string SuccessMessage => ResourceManager.GetString("SuccessMessage");

        public static string ExceptionOccurred => ResourceManager.GetString("ExceptionOccurred");

        public static string NoPrivelegedModeMessage => ResourceManager.GetString("NoPrivelegedModeMessage");

        public static string NoGatewayInfoMessage => ResourceManager.GetString("NoGatewayInfoMessage");

        public static string NoDeviceInfoMessage => ResourceManager.GetString("NoDeviceInfoMessage");

        public static string UnsupportedFileMessage => ResourceManager.GetString("UnsupportedFileMessage");

        public static string UnsupportedDeviceMessage => ResourceManager.GetString("UnsupportedDeviceMessage");

        public static string UnsupportedExtensionMessage => ResourceManager.GetString("UnsupportedExtensionMessage");

        public static string UnsupportedFilenameMessage => ResourceManager.GetString("UnsupportedFilenameMessage");

        public static string UnsupportedVersionMessage => ResourceManager.GetString("UnsupportedVersionMessage");

        public static string CancelButtonCaption => ResourceManager.GetString("CancelButtonCaption");

        public static string MissingDatFirmwarePart => ResourceManager.GetString("MissingDatFirmwarePart");

        public static string MissingExcomFirmwarePart => ResourceManager.GetString("MissingExcomFirmwarePart");

        public static string UnableToExtractDat2Archive => ResourceManager.GetString("UnableToExtractDat2Archive");
    }
}
