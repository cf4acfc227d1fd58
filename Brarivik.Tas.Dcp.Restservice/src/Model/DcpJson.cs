namespace Brarivik.DeviceService.Base.Model
{
    /// <summary>
    /// Request body of the DCP device calls: the adapter the device answered on and its MAC address.
    /// </summary>
    public class SessionIdAdapterMacJson : SessionIdJson
    {
        public string AdapterIp { get; set; }
        public string Mac { get; set; }
    }

    public class SessionSetIpconfigurationJson : SessionIdAdapterMacJson
    {
        public string IpAddress { get; set; }
        public string SubNetMask { get; set; }
        public string Gateway { get; set; }
        public bool SetPermanent { get; set; }
    }

    public class SessionSetProfinetNameJson : SessionIdAdapterMacJson
    {
        public string Name { get; set; }
        public bool SetPermanent { get; set; }
    }
}
