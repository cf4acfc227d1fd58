using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace Brarivik.Tas.Dhcp.Service
{
    /// <summary>
    /// A lease of the DHCP server, or an address assigned to a MAC address.
    /// </summary>
    public class DhcpLease
    {
        public string Mac { get; set; }
        public IPAddress Ip { get; set; }
        public IPAddress SubnetMask { get; set; }
        public IPAddress Gateway { get; set; }
        public string HostName { get; set; }
        public DateTime Expires { get; set; }
        public bool Bound { get; set; }
        public bool Assigned { get; set; }
    }

    /// <summary>
    /// DHCP server (RFC 2131) on one adapter: offers the assigned address of a MAC address, else a free
    /// address of the adapter's subnet; answers requests with ACK or NAK, and takes releases and declines.
    /// </summary>
    public class DhcpServer : IDisposable
    {
        public const int ServerPort = 67;
        public const int ClientPort = 68;
        private const int OfferHoldSeconds = 60;
        private static readonly byte[] MagicCookie = { 99, 130, 83, 99 };

        private readonly Dictionary<string, DhcpLease> _assigned;
        private readonly Dictionary<string, DhcpLease> _leases = new Dictionary<string, DhcpLease>();
        private readonly HashSet<string> _declined = new HashSet<string>();
        private UdpClient _udp;

        public IPAddress AdapterIp { get; }
        public IPAddress SubnetMask { get; }
        public string AdapterName { get; }
        public int LeaseTime { get; }

        /// <param name="assigned">Addresses assigned by MAC address; the caller may change them while the server runs (under a lock on the dictionary).</param>
        public DhcpServer(IPAddress adapterIp, int leaseTime, Dictionary<string, DhcpLease> assigned)
        {
            var nic = FindAdapter(adapterIp) ?? throw new ArgumentException(adapterIp.ToString());
            AdapterIp = adapterIp;
            AdapterName = nic.Name;
            SubnetMask = nic.GetIPProperties().UnicastAddresses.First(u => u.Address.Equals(adapterIp)).IPv4Mask;
            LeaseTime = leaseTime;
            _assigned = assigned;
        }

        public IList<DhcpLease> Leases
        {
            get
            {
                lock (_leases)
                    return _leases.Values.Where(l => l.Bound && l.Expires > DateTime.Now).ToList();
            }
        }

        public void Start()
        {
            _udp = OpenUdp(AdapterIp, AdapterName, ServerPort);
            Task.Run(ReceiveLoop);
        }

        public void Dispose()
        {
            _udp?.Close();
            _udp = null;
        }

        private async Task ReceiveLoop()
        {
            var udp = _udp;
            while (udp == _udp)
            {
                UdpReceiveResult received;
                try
                {
                    received = await udp.ReceiveAsync();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] reply = Answer(received.Buffer, out bool broadcast);
                if (reply == null)
                    continue;
                var ciaddr = new IPAddress(received.Buffer.Skip(12).Take(4).ToArray());
                var destination = broadcast || ciaddr.Equals(IPAddress.Any) ? IPAddress.Broadcast : ciaddr;
                await udp.SendAsync(reply, reply.Length, new IPEndPoint(destination, ClientPort));
            }
        }

        /// <summary>
        /// The reply to one client message, or null when none is due.
        /// </summary>
        public byte[] Answer(byte[] request, out bool broadcast)
        {
            broadcast = true;
            if (request.Length < 240 || request[0] != 1 || !request.Skip(236).Take(4).SequenceEqual(MagicCookie))
                return null;
            var options = ReadOptions(request);
            if (!options.TryGetValue(53, out byte[] type))
                return null;
            string mac = string.Join("-", request.Skip(28).Take(request[2] == 6 ? 6 : 0).Select(b => b.ToString("X2")));
            IPAddress requested = options.TryGetValue(50, out byte[] r) ? new IPAddress(r) : new IPAddress(request.Skip(12).Take(4).ToArray());
            string hostName = options.TryGetValue(12, out byte[] h) ? Encoding.ASCII.GetString(h) : null;

            lock (_leases)
            {
                switch (type[0])
                {
                    case 1: // DISCOVER
                        DhcpLease offer = Offer(mac, requested);
                        if (offer == null)
                            return null;
                        offer.HostName = hostName ?? offer.HostName;
                        return Reply(request, 2, offer);
                    case 3: // REQUEST
                        if (options.TryGetValue(54, out byte[] serverId) && !new IPAddress(serverId).Equals(AdapterIp))
                        {
                            if (_leases.TryGetValue(mac, out DhcpLease other) && !other.Bound)
                                _leases.Remove(mac);
                            return null;
                        }
                        DhcpLease lease = Offer(mac, requested);
                        if (lease == null || !lease.Ip.Equals(requested))
                        {
                            _leases.Remove(mac);
                            return Reply(request, 6, null);
                        }
                        lease.Bound = true;
                        lease.HostName = hostName ?? lease.HostName;
                        lease.Expires = DateTime.Now.AddSeconds(LeaseTime);
                        broadcast = false;
                        return Reply(request, 5, lease);
                    case 4: // DECLINE
                        if (_leases.TryGetValue(mac, out DhcpLease declined))
                        {
                            _declined.Add(declined.Ip.ToString());
                            _leases.Remove(mac);
                        }
                        return null;
                    case 7: // RELEASE
                        _leases.Remove(mac);
                        return null;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The lease this MAC address is to get: its assigned address, else the address it holds or
        /// asks for when free, else the first free address of the subnet.
        /// </summary>
        private DhcpLease Offer(string mac, IPAddress requested)
        {
            DhcpLease assigned;
            lock (_assigned)
                _assigned.TryGetValue(mac, out assigned);
            _leases.TryGetValue(mac, out DhcpLease lease);

            IPAddress ip = assigned?.Ip;
            if (ip == null && lease != null && lease.Expires > DateTime.Now)
                ip = lease.Ip;
            if (ip == null && IsFree(requested, mac))
                ip = requested;
            if (ip == null)
                ip = PoolAddresses().FirstOrDefault(candidate => IsFree(candidate, mac));
            if (ip == null)
                return null;

            if (lease == null || !lease.Ip.Equals(ip) || lease.Expires <= DateTime.Now)
                lease = _leases[mac] = new DhcpLease { Mac = mac, Ip = ip, Expires = DateTime.Now.AddSeconds(OfferHoldSeconds) };
            lease.SubnetMask = assigned?.SubnetMask ?? SubnetMask;
            lease.Gateway = assigned?.Gateway;
            lease.Assigned = assigned != null;
            return lease;
        }

        private bool IsFree(IPAddress ip, string mac)
        {
            if (ip.Equals(IPAddress.Any) || ip.Equals(AdapterIp) || !InSubnet(ip) || _declined.Contains(ip.ToString()))
                return false;
            lock (_assigned)
                if (_assigned.Values.Any(a => a.Ip.Equals(ip) && a.Mac != mac))
                    return false;
            return !_leases.Values.Any(l => l.Ip.Equals(ip) && l.Mac != mac && l.Expires > DateTime.Now);
        }

        private bool InSubnet(IPAddress ip)
        {
            uint mask = ToUInt(SubnetMask);
            uint host = ToUInt(ip) & ~mask;
            return (ToUInt(ip) & mask) == (ToUInt(AdapterIp) & mask) && host != 0 && host != ~mask;
        }

        private IEnumerable<IPAddress> PoolAddresses()
        {
            uint mask = ToUInt(SubnetMask);
            uint network = ToUInt(AdapterIp) & mask;
            for (uint host = 1; host < ~mask; host++)
                yield return FromUInt(network | host);
        }

        private byte[] Reply(byte[] request, byte messageType, DhcpLease lease)
        {
            var reply = new byte[240];
            reply[0] = 2;
            Array.Copy(request, 1, reply, 1, 3);      // htype, hlen, hops
            Array.Copy(request, 4, reply, 4, 4);      // xid
            Array.Copy(request, 10, reply, 10, 2);    // flags
            Array.Copy(request, 24, reply, 24, 4);    // giaddr
            Array.Copy(request, 28, reply, 28, 16);   // chaddr
            if (lease != null)
                Array.Copy(lease.Ip.GetAddressBytes(), 0, reply, 16, 4);
            Array.Copy(MagicCookie, 0, reply, 236, 4);

            var options = new List<byte> { 53, 1, messageType };
            options.AddRange(Option(54, AdapterIp.GetAddressBytes()));
            if (lease != null)
            {
                options.AddRange(Option(51, UIntBytes((uint)LeaseTime)));
                options.AddRange(Option(1, lease.SubnetMask.GetAddressBytes()));
                if (lease.Gateway != null && !lease.Gateway.Equals(IPAddress.Any))
                    options.AddRange(Option(3, lease.Gateway.GetAddressBytes()));
            }
            options.Add(255);
            return reply.Concat(options).ToArray();
        }

        private static Dictionary<byte, byte[]> ReadOptions(byte[] packet)
        {
            var options = new Dictionary<byte, byte[]>();
            for (int i = 240; i < packet.Length && packet[i] != 255;)
            {
                if (packet[i] == 0)
                {
                    i++;
                    continue;
                }
                if (i + 1 >= packet.Length || i + 2 + packet[i + 1] > packet.Length)
                    break;
                options[packet[i]] = packet.Skip(i + 2).Take(packet[i + 1]).ToArray();
                i += 2 + packet[i + 1];
            }
            return options;
        }

        private static byte[] Option(byte code, byte[] value) => new[] { code, (byte)value.Length }.Concat(value).ToArray();

        private static byte[] UIntBytes(uint value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };

        private static uint ToUInt(IPAddress ip)
        {
            byte[] b = ip.GetAddressBytes();
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }

        private static IPAddress FromUInt(uint value) => new IPAddress(UIntBytes(value));

        public static NetworkInterface FindAdapter(IPAddress adapterIp)
        {
            return NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.GetIPProperties().UnicastAddresses
                .Any(u => u.Address.AddressFamily == AddressFamily.InterNetwork && u.Address.Equals(adapterIp)));
        }

        /// <summary>
        /// A UDP socket for DHCP on one adapter. Windows hands broadcasts to a socket bound to the
        /// adapter's address; Linux only to one bound to the wildcard address, so there it is bound to
        /// the adapter by name instead.
        /// </summary>
        public static UdpClient OpenUdp(IPAddress adapterIp, string adapterName, int port)
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.EnableBroadcast = true;
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                byte[] name = Encoding.ASCII.GetBytes(adapterName + "\0");
                if (setsockopt(socket.Handle, SOL_SOCKET, SO_BINDTODEVICE, name, name.Length) != 0)
                {
                    socket.Close();
                    throw new SocketException(Marshal.GetLastWin32Error());
                }
                socket.Bind(new IPEndPoint(IPAddress.Any, port));
            }
            else
            {
                socket.Bind(new IPEndPoint(adapterIp, port));
            }
            var udp = new UdpClient();
            udp.Client.Close();
            udp.Client = socket;
            return udp;
        }

        private const int SOL_SOCKET = 1;
        private const int SO_BINDTODEVICE = 25;

        [DllImport("libc", SetLastError = true)]
        private static extern int setsockopt(IntPtr socket, int level, int name, byte[] value, int length);
    }
}
