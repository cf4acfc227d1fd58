/*
 * Holds the network address and module type that a DeviceViewModel is built from.
 */
using System.Net;

namespace Brarivik.FirmwareDownload.Model
{
    public class Device
    {
        public IPAddress IpAddress { get; set; }
        public string ModuleType { get; set; }
    }
}
