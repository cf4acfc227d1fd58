namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// Message codes of download and validation results; the user interface maps them to texts.
    /// </summary>
    public enum Messages
    {
        None,
        DownloadSuccessful,
        ExceptionOccurred,
        NoPrivilegedModeMessage,
        NoGatewayInfoMessage,
        NoDeviceInfoMessage,
        UnsupportedFileMessage,
        UnsupportedDeviceMessage,
        UnsupportedExtensionMessage,
        UnsupportedFilenameMessage,
        UnsupportedVersionMessage,
        CrcMismatch,
        UnableToConvertExcomFirmwarePart,
        UnableToExtractDat2Archive,
        UnableToExtractDat3Archive,
        MissingDatFirmwarePart,
        MissingExcomFirmwarePart,
        MissingBinFirmwarePart,
        MissingBlFirmwarePart
    }
}
