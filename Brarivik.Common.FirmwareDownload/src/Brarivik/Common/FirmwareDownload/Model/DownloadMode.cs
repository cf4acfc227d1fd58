namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// How a firmware file is sent: Http posts a .bin image to the device's web server. AUTO lets
    /// the service choose; FORCE_UPDATE asks for the HTTP path of .bin and .dat3 files.
    /// </summary>
    public enum DownloadMode
    {
        AUTO,
        Http,
        FORCE_UPDATE
    }
}
