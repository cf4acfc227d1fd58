namespace Brarivik.Tas.Dcp.Service
{
    /// <summary>
    /// A PROFINET device that answered a DCP scan, and the adapter it answered on.
    /// </summary>
    public class ScannedDcpDevice
    {
        public string Mac { get; set; }
        public string AdapterIp { get; set; }
        public string Ip { get; set; }
        public string SubnetMask { get; set; }
        public string Gateway { get; set; }
        public string Name { get; set; }
        public string DeviceType { get; set; }
        public ushort VendorId { get; set; }
        public ushort DeviceId { get; set; }
    }
}
