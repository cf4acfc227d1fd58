using System.Text;
using System.Threading.Tasks;
using IOLinkMasterService.Model;

namespace IOLinkMasterService
{
    /// <summary>
    /// Simulated USB master with one IO-Link device of the configured vendor id, device id and
    /// IO-Link version (set from --sim-vendor, --sim-devid, --sim-iolink-version).
    /// </summary>
    public class IoLinkMockService : BaseIoLinkService
    {
        public static ushort ConfiguredVendorId { get; set; } = 317;
        public static uint ConfiguredDeviceId { get; set; } = 65550;
        public static byte ConfiguredIoLinkVersion { get; set; } = 17;

        public const string SimulatedMasterVersion = "Simulation";

        public ushort VendorId { get; private set; }
        public uint DeviceId { get; private set; }
        public byte IoLinkVersion { get; private set; }
        public TDeviceIdentification DeviceIdentification { get; private set; }

        public override Task<bool> Connect()
        {
            VendorId = ConfiguredVendorId;
            DeviceId = ConfiguredDeviceId;
            IoLinkVersion = ConfiguredIoLinkVersion;
            DeviceIdentification = new TDeviceIdentification
            {
                Name = Fixed("SIM", 8),
                ProductCode = Fixed(string.Format("{0}-{1}", VendorId, DeviceId), 16),
                // The version byte holds major and minor in its two nibbles: 17 = 0x11 is 1.1.
                ViewName = Fixed(string.Format("Simulated IO-Link {0}.{1} device", IoLinkVersion >> 4, IoLinkVersion & 0x0F), 100)
            };
            SetState(ConnectionState.Connected, SimulatedMasterVersion);
            return Task.FromResult(true);
        }

        private static byte[] Fixed(string text, int length)
        {
            var bytes = new byte[length];
            var source = Encoding.ASCII.GetBytes(text);
            System.Array.Copy(source, bytes, System.Math.Min(source.Length, length));
            return bytes;
        }
    }
}
