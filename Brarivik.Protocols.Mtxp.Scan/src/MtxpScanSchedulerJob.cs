#region using

using System.Net;
using System.Net.NetworkInformation;

#endregion

namespace Brarivik.Protocols.Mtxp.Scan
{
    /// <summary>
    ///     This class is used to pass a Job instance including a MtxpScan instance to a list via interface
    /// </summary>
    public class MtxpScanSchedulerJob //Is partly derived and therefore public
    {
        /// <summary>
        ///     MAC address of device
        /// </summary>
        public PhysicalAddress MacAddress { get; set; }

        /// <summary>
        ///     IP address of device
        /// </summary>
        public IPAddress IpAddress { get; set; }

        /// <summary>
        ///     This is the MtxpScan instance on which a requestMtxpDeviceInformation should be executed
        /// </summary>
        public MtxpScan MtxpScan { get; set; }

        /// <summary>
        ///     Constructor to pass a job
        /// </summary>
        /// <param name="ipAddress">IP address of device</param>
        /// <param name="macAddress">MAC address of device</param>
        /// <param name="mtxpScan">This is the MtxpScan instance on which a requestMtxpDeviceInformation should be executed</param>
        public MtxpScanSchedulerJob(IPAddress ipAddress, PhysicalAddress macAddress, MtxpScan mtxpScan)
        {
            // Parameter order is IP then MAC, the reverse of MtxpScanScheduler.AddJob. The
            // scheduler passes these two values to RequestMtxpDeviceInformation on MtxpScan, and
            // subscribes to its event only for that call.
            MacAddress = macAddress;
            IpAddress = ipAddress;
            MtxpScan = mtxpScan;
        }
    }
}
