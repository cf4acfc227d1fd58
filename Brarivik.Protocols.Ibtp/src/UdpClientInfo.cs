/*
 * Pairs a UdpClient with the local IPv4 address it was bound to, as returned by
 * UdpClientManager.CreateUdp.
 */
using System.Net;
using System.Net.Sockets;

namespace Brarivik.Protocols.Ibtp
{
    public class UdpClientInfo
    {
        public UdpClient Udp { get; set; }

        public IPAddress AdapterIp { get; set; }
    }
}
