using System.Net;
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Mtxp.Scan
{
    /// <summary>
    /// Stores the information of which MTXP is currently discovered.
    /// </summary>
    public class MtxpDevice
    {
        /// <summary>
        /// Gets MAC address of wanted device.
        /// </summary>
        /// <value>
        /// The MAC address.
        /// </value>
        public PhysicalAddress MacAddress { get; set; }
        /// <summary>
        /// Gets IP address of wanted device.
        /// </summary>
        /// <value>
        /// The IP address.
        /// </value>
        public IPAddress IpAddress { get; set; }
        /// <summary>
        /// Gets the online identifier of wanted device as string.
        /// </summary>
        /// <value>
        /// The online identifier string.
        /// </value>
        public string OnlineIdString { get; set; }
        /// <summary>
        /// Gets the device byte of wanted device.
        /// </summary>
        /// <value>
        /// The device.
        /// </value>
        public byte Device { get; set; }
        /// <summary>
        /// Gets the current firmware/software version as IP address valuetype of wanted device.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public IPAddress Version { get; set; }
    }
}
