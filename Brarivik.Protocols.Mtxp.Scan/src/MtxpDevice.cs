/*
 * Plain data holder for one device found by an MTXP scan; Version stores a dotted four-part
 * version parsed into an IPAddress.
 */
#region

using System.Net;
using System.Net.NetworkInformation;

#endregion

namespace Brarivik.Protocols.Mtxp.Scan
{
    public class MtxpDevice //Is fully defined and therefore public
    {
        public PhysicalAddress MacAddress { get; set; }
        public IPAddress IpAddress { get; set; }
        public string OnlineIdString { get; set; }
        public byte Device { get; set; }
        public IPAddress Version { get; set; }
    }
}
