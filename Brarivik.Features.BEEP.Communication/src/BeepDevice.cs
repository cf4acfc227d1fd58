using System.Net;
using System.Net.NetworkInformation;

namespace Brarivik.Features.BEEP.Communication
{
    /// <summary>
    /// A Beep Device in netwotk.
    /// </summary>
    public class BeepDevice
    {
        /// <summary>
        /// Physical address (MAC address) of a BEEP device.
        /// </summary>
        public PhysicalAddress MacAddress { get; set; }

        /// <summary>
        /// IP address of a BEEP device.
        /// </summary>
        public IPAddress IpAddress { get; set; }

        /// <summary>
        /// True, whether the BEEP device is master in a lobe.
        /// </summary>
        public bool? IsMaster { get; set; }

        /// <summary>
        /// True, whether the BEEP device is slave in a lobe.
        /// </summary>
        public bool? IsSlave { get; set; }

        /// <summary>
        /// Order id (from 2 to inf) of lobe in a branch.
        /// </summary>
        public int? SlaveOrderId { get; set; }

        /// <summary>
        /// If BEEP device is slave it`s a Master BEEP device MAC address, otherwise it`s 0.
        /// </summary>
        public PhysicalAddress MasterMacAddress { get; set; }
    }
}
