namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// State of the update of one device, as shown to the user.
    /// </summary>
    public enum UpdateStatus
    {
        Unknown,
        InProgress,
        Success,
        Failure
    }
}
