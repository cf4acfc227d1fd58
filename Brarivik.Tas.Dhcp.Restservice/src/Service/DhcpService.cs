using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Brarivik.DeviceService.Base;
using Brarivik.Tas.Dhcp.Resource;
using Brarivik.Tas.Dhcp.Service.Model;
using Multilanguage;

namespace Brarivik.Tas.Dhcp.Service
{
    /// <summary>
    /// The tray server's DHCP server on one adapter, the addresses assigned to MAC addresses, and the
    /// check for another DHCP server on an adapter.
    /// </summary>
    public class DhcpService : BaseService
    {
        /// <summary>
        /// Milliseconds to wait for offers of other DHCP servers.
        /// </summary>
        public static int DiscoverTimeout { get; set; } = 3000;

        private readonly Dictionary<string, DhcpLease> _assigned = new Dictionary<string, DhcpLease>();
        private readonly object _serverLock = new object();
        private DhcpServer _server;

        /// <summary>
        /// Starts the server on the adapter with this address; a server already running is stopped first.
        /// </summary>
        public Task StartServer(LanguageType language, IPAddress adapterIp, int leaseTime)
        {
            if (DhcpServer.FindAdapter(adapterIp) == null)
                throw new ArgumentException(LanguageSupport.Message(language, "msgDhcpAdapterNotFound", adapterIp));

            lock (_serverLock)
            {
                _server?.Dispose();
                _server = new DhcpServer(adapterIp, leaseTime, _assigned);
                try
                {
                    _server.Start();
                }
                catch (Exception e)
                {
                    _server = null;
                    LogException(e);
                    throw new InvalidOperationException(LanguageSupport.Message(language, "msgDhcpStartFailed", adapterIp, e.Message), e);
                }
            }
            LogString($"DHCP server started on {adapterIp}, lease time {leaseTime} s");
            return Task.CompletedTask;
        }

        /// <summary>
        /// False when no server was running.
        /// </summary>
        public bool StopServer(LanguageType language)
        {
            lock (_serverLock)
            {
                if (_server == null)
                    return false;
                _server.Dispose();
                _server = null;
            }
            LogString("DHCP server stopped");
            return true;
        }

        /// <summary>
        /// Sends a DHCP discover on the adapter and tells whether a server other than this one offers an address.
        /// </summary>
        public bool IsAnotherDhcpServerPresent(IPAddress adapterIp)
        {
            NetworkInterface nic = DhcpServer.FindAdapter(adapterIp)
                                   ?? throw new ArgumentException(LanguageSupport.Message(CurrentLanguage, "msgDhcpAdapterNotFound", adapterIp));
            byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
            var xid = new byte[4];
            new Random().NextBytes(xid);

            var discover = new byte[240];
            discover[0] = 1;
            discover[1] = 1;
            discover[2] = 6;
            Array.Copy(xid, 0, discover, 4, 4);
            discover[10] = 0x80;
            Array.Copy(mac, 0, discover, 28, Math.Min(6, mac.Length));
            discover[236] = 99; discover[237] = 130; discover[238] = 83; discover[239] = 99;
            discover = discover.Concat(new byte[] { 53, 1, 1, 255 }).ToArray();

            using (UdpClient udp = DhcpServer.OpenUdp(adapterIp, nic.Name, DhcpServer.ClientPort))
            {
                udp.Send(discover, discover.Length, new IPEndPoint(IPAddress.Broadcast, DhcpServer.ServerPort));
                DateTime end = DateTime.Now.AddMilliseconds(DiscoverTimeout);
                while (DateTime.Now < end)
                {
                    Task<UdpReceiveResult> receive = udp.ReceiveAsync();
                    if (!receive.Wait((int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds)))
                        return false;
                    byte[] offer = receive.Result.Buffer;
                    if (offer.Length >= 240 && offer[0] == 2 && offer.Skip(4).Take(4).SequenceEqual(xid) && !receive.Result.RemoteEndPoint.Address.Equals(adapterIp))
                    {
                        LogString($"Another DHCP server on {adapterIp}: {receive.Result.RemoteEndPoint.Address}");
                        return true;
                    }
                }
            }
            return false;
        }

        public IEnumerable<FetchedDhcpDevice> FetchDeviceList(LanguageType language)
        {
            DhcpServer server = _server;
            if (server == null)
                return new List<FetchedDhcpDevice>();
            return server.Leases.Select(lease => new FetchedDhcpDevice
            {
                MacAddress = lease.Mac,
                Ip = lease.Ip.ToString(),
                SubnetMask = lease.SubnetMask?.ToString(),
                Gateway = lease.Gateway?.ToString(),
                HostName = lease.HostName,
                LeaseExpires = lease.Expires,
                IsAssigned = lease.Assigned
            }).ToList();
        }

        /// <summary>
        /// The device with this MAC address gets this address from its next request on.
        /// </summary>
        public void AssignIp(LanguageType language, PhysicalAddress macAddress, IPAddress ipAddress, IPAddress subnetMask, IPAddress gateway)
        {
            string mac = string.Join("-", macAddress.GetAddressBytes().Select(b => b.ToString("X2")));
            lock (_assigned)
            {
                if (_assigned.Values.Any(a => a.Ip.Equals(ipAddress) && a.Mac != mac))
                    throw new ArgumentException(LanguageSupport.Message(language, "msgDhcpIpAlreadyAssigned", ipAddress));
                _assigned[mac] = new DhcpLease { Mac = mac, Ip = ipAddress, SubnetMask = subnetMask, Gateway = gateway, Assigned = true };
            }
            LogString($"DHCP address {ipAddress} assigned to {mac}");
        }

        public List<NetworkInterfaceDescription> GetNetworkInterfaceDescriptions(LanguageType language)
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(nic => nic.GetIPProperties().UnicastAddresses
                    .Where(address => address.Address.AddressFamily == AddressFamily.InterNetwork)
                    .Select(address => new NetworkInterfaceDescription
                    {
                        Name = nic.Name,
                        Description = nic.Description,
                        Ip = address.Address.ToString(),
                        SubnetMask = address.IPv4Mask?.ToString(),
                        MacAddress = string.Join("-", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")))
                    }))
                .ToList();
        }
    }
}
