using System.Net;
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Dcp.Entities
{
    /// <summary>
    /// Defaults are all-zero addresses and empty strings, so no property starts out null.
    /// </summary>
    public class DcpDevice
    {
        public string Type { get; set; } = "";

        public string Name { get; set; } = "";

        /// <summary>
        /// Six zero bytes give an empty MAC until a real address is set.
        /// </summary>
        public PhysicalAddress MacAddress { get; set; } = new PhysicalAddress(new byte[6]);

        public IPAddress NetworkCardIp { get; set; } = new IPAddress(new byte[4]);

        public IPAddress IpAddress { get; set; } = new IPAddress(new byte[4]);

        public IPAddress SubNetMask { get; set; } = new IPAddress(new byte[4]);

        public IPAddress Gateway { get; set; } = new IPAddress(new byte[4]);

        public ushort VendorId { get; set; }

        public ushort DeviceId { get; set; }
    }
}
