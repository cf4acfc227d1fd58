namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// Result of a firmware file check; OK is the name other callers use for Valid.
    /// </summary>
    public enum ValidationStatus
    {
        Valid,
        Invalid,
        OK = Valid
    }
}
