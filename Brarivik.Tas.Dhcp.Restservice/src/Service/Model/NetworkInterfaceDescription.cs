namespace Brarivik.Tas.Dhcp.Service.Model
{
    /// <summary>
    /// An adapter with an IPv4 address on which the DHCP server can run.
    /// </summary>
    public class NetworkInterfaceDescription
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Ip { get; set; }
        public string SubnetMask { get; set; }
        public string MacAddress { get; set; }
    }
}
