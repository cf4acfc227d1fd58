namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// How firmware goes to one kind of gateway: whether it is switched to its bootloader first,
    /// the flash address of the image and the firmware file extension. GatewayId is compared with
    /// the same mask as the gateway id in firmware file names (0xFFF0F0FF).
    /// </summary>
    public class GatewayDescription
    {
        public uint GatewayId { get; set; }
        public bool EnableBootloader { get; set; }
        public int Address { get; set; }
        public string FileExtension { get; set; }
    }
}
