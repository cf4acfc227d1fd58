namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// Outcome of a download or gateway query. OK and ERROR are the names other callers use for
    /// Success and Failure.
    /// </summary>
    public enum Status
    {
        Success,
        Failure,
        Unknown,
        OK = Success,
        ERROR = Failure
    }
}
