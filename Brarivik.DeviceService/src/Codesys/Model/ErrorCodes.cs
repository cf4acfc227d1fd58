namespace Brarivik.DeviceService.Codesys.Model
{
    /// <summary>
    /// Error codes in PlcServiceCli answers; other codes show as their number.
    /// </summary>
    public enum ErrorCodes
    {
        NoError = 0
    }
}
