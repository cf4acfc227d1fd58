namespace Brarivik.DeviceService.Base.Model
{
    /// <summary>
    /// State of a running scan as the scan services report it.
    /// </summary>
    public class ScanProgress
    {
        public bool Completed { get; set; }
        public int Progress { get; set; }
        public string Info { get; set; }
    }
}
