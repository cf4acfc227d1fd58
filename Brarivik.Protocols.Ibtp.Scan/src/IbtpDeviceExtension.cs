using System.Linq;
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Ibtp.Scan
{
    public static class IbtpDeviceExtension
    {
        /// <summary>
        /// Checks if the device's IP address is reachable via TCP from the current NetworkAdapterIP
        /// </summary>
        public static bool GetIsTcpReachable(this IbtpDevice device)
        {
            // Compares the device's network with the adapter's network using the device's own
            // subnet mask.
            return device.IpAddress.IsInSameSubnet(device.NetworkAdapterIp, device.SubNetMask);
        }
    }
}
