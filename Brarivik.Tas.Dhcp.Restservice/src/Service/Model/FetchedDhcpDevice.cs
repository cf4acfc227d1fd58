using System;

namespace Brarivik.Tas.Dhcp.Service.Model
{
    /// <summary>
    /// A device that holds a lease of the DHCP server.
    /// </summary>
    public class FetchedDhcpDevice
    {
        /// <summary>
        /// Upper-case hex, hyphen-separated, as AssignIp takes it back.
        /// </summary>
        public string MacAddress { get; set; }
        public string Ip { get; set; }
        public string SubnetMask { get; set; }
        public string Gateway { get; set; }
        public string HostName { get; set; }
        public DateTime LeaseExpires { get; set; }

        /// <summary>
        /// True when the address was assigned to this MAC address (AssignIp), not taken from the pool.
        /// </summary>
        public bool IsAssigned { get; set; }
    }
}
