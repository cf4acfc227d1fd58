namespace Brarivik.DeviceService.Base.Model
{
    /// <summary>
    /// Request body of the DHCP calls that name an adapter by its IPv4 address.
    /// </summary>
    public class SessionIdIpJson : SessionIdJson
    {
        public string Ip { get; set; }
    }

    public class SessionIdIpLeaseJson : SessionIdIpJson
    {
        /// <summary>
        /// Seconds.
        /// </summary>
        public int LeaseTime { get; set; }
    }

    public class SessionAssignAddressJson : SessionIdIpJson
    {
        public string MacAddress { get; set; }
        public string SubnetMask { get; set; }
        public string Gateway { get; set; }
    }
}
