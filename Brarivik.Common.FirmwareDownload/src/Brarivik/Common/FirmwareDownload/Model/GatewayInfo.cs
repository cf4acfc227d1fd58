namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// Identity of a connected gateway as read over MTXP.
    /// </summary>
    public class GatewayInfo
    {
        public uint GatewayId { get; set; }
        public string ModuleType { get; set; }
        public string Version { get; set; }
        public string FirmwareBuildNumber { get; set; }
        public uint ModuleId1 { get; set; }
        public uint ModuleId2 { get; set; }
    }
}
