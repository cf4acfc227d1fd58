using System.Net;
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Mtxp.Scan
{
    /// <summary>
    /// Used from <see cref="IMtxpScanScheduler"/> for normalized implementation. Stores the needed data to read MTXP device information of a wanted device.
    /// </summary>
    public class MtxpScanSchedulerJob
    {
        /// <summary>
        /// Gets or sets to the MAC address of wanted device.
        /// </summary>
        /// <value>
        /// The MAC address.
        /// </value>
        public PhysicalAddress MacAddress { get; set; }
        /// <summary>
        /// Gets or sets to the IP address of wanted device.
        /// </summary>
        /// <value>
        /// The IP address.
        /// </value>
        public IPAddress IpAddress { get; set; }
        /// <summary>
        /// Gets or sets to the device action which is used for the discovery process.
        /// </summary>
        /// <value>
        /// The MTXP scan.
        /// </value>
        public MtxpScan MtxpScan { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MtxpScanSchedulerJob"/> class.
        /// </summary>
        /// <param name="ipAddress">The IP address.</param>
        /// <param name="macAddress">The MAC address.</param>
        /// <param name="mtxpScan">The MTXP scan.</param>
        public MtxpScanSchedulerJob(IPAddress ipAddress, PhysicalAddress macAddress, MtxpScan mtxpScan)
        {
            // The constructor only stores the three values, so null arguments are kept as given
            // and will fail only when the scheduler runs the job.
            MacAddress = macAddress;
            IpAddress = ipAddress;
            MtxpScan = mtxpScan;
        }
    }
}
