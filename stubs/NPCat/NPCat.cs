// Stand-in for the NPCat raw-Ethernet packet driver (a Windows host component): an adapter is opened by its IPv4 address or name, and frames of one EtherType are sent and received on it through a Linux AF_PACKET socket (needs root).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace NPCat
{
    /// <summary>
    /// State of the packet driver: installed where raw packet sockets exist, running when one can be opened.
    /// </summary>
    public static class NPCatDriver
    {
        public static string Version => typeof(NPCatDriver).Assembly.GetName().Version.ToString();

        public static bool IsInstalled => Environment.OSVersion.Platform == PlatformID.Unix && Directory.Exists("/proc/sys/net");

        public static bool IsRunning
        {
            get
            {
                if (!IsInstalled)
                    return false;
                int fd = Native.socket(Native.AF_PACKET, Native.SOCK_RAW, 0);
                if (fd < 0)
                    return false;
                Native.close(fd);
                return true;
            }
        }
    }

    /// <summary>
    /// One opened adapter: whole Ethernet frames of the given EtherType in and out.
    /// </summary>
    public sealed class NPCatAdapter : IDisposable
    {
        private int _fd;
        private readonly int _ifIndex;

        public string Name { get; }
        public PhysicalAddress MacAddress { get; }

        private NPCatAdapter(string name, ushort etherType)
        {
            Name = name;
            _ifIndex = (int)Native.if_nametoindex(name);
            if (_ifIndex == 0)
                throw new IOException("Adapter not found: " + name);
            MacAddress = PhysicalAddress.Parse(File.ReadAllText("/sys/class/net/" + name + "/address").Trim().Replace(":", "-").ToUpper());

            ushort protocol = (ushort)IPAddress.HostToNetworkOrder((short)etherType);
            _fd = Native.socket(Native.AF_PACKET, Native.SOCK_RAW, protocol);
            if (_fd < 0)
                throw new IOException("Opening a packet socket failed, errno " + Marshal.GetLastWin32Error());
            var addr = new Native.sockaddr_ll { sll_family = Native.AF_PACKET, sll_protocol = protocol, sll_ifindex = _ifIndex };
            if (Native.bind(_fd, ref addr, Marshal.SizeOf<Native.sockaddr_ll>()) < 0)
            {
                Native.close(_fd);
                throw new IOException("Binding the packet socket to " + name + " failed, errno " + Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Opens the adapter that holds the given IPv4 address.
        /// </summary>
        public static NPCatAdapter Open(IPAddress adapterIp, ushort etherType)
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.GetIPProperties().UnicastAddresses
                .Any(u => u.Address.AddressFamily == AddressFamily.InterNetwork && u.Address.Equals(adapterIp)));
            if (nic == null)
                throw new IOException("No adapter holds " + adapterIp);
            return new NPCatAdapter(nic.Name, etherType);
        }

        public static NPCatAdapter Open(string adapterName, ushort etherType)
        {
            return new NPCatAdapter(adapterName, etherType);
        }

        public void Send(byte[] frame)
        {
            if (Native.send(_fd, frame, (IntPtr)frame.Length, 0).ToInt64() != frame.Length)
                throw new IOException("Sending a frame failed, errno " + Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// The next incoming frame (own outgoing frames are skipped), or null when none came within the timeout.
        /// </summary>
        public byte[] Receive(int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            var buffer = new byte[2048];
            while (true)
            {
                int left = (int)Math.Max(0, (end - DateTime.UtcNow).TotalMilliseconds);
                var pfd = new[] { new Native.pollfd { fd = _fd, events = Native.POLLIN } };
                int ready = Native.poll(pfd, (UIntPtr)1, left);
                if (ready <= 0)
                    return null;
                var from = new Native.sockaddr_ll();
                int fromLen = Marshal.SizeOf<Native.sockaddr_ll>();
                long n = Native.recvfrom(_fd, buffer, (IntPtr)buffer.Length, 0, ref from, ref fromLen).ToInt64();
                if (n < 0)
                    throw new IOException("Receiving a frame failed, errno " + Marshal.GetLastWin32Error());
                if (from.sll_pkttype == Native.PACKET_OUTGOING)
                    continue;
                return buffer.Take((int)n).ToArray();
            }
        }

        public void Dispose()
        {
            if (_fd >= 0)
                Native.close(_fd);
            _fd = -1;
        }
    }

    internal static class Native
    {
        public const ushort AF_PACKET = 17;
        public const int SOCK_RAW = 3;
        public const byte PACKET_OUTGOING = 4;
        public const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        public struct sockaddr_ll
        {
            public ushort sll_family;
            public ushort sll_protocol;
            public int sll_ifindex;
            public ushort sll_hatype;
            public byte sll_pkttype;
            public byte sll_halen;
            public ulong sll_addr;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct pollfd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)] public static extern int socket(int domain, int type, int protocol);
        [DllImport("libc", SetLastError = true)] public static extern int bind(int fd, ref sockaddr_ll addr, int len);
        [DllImport("libc", SetLastError = true)] public static extern IntPtr send(int fd, byte[] buf, IntPtr len, int flags);
        [DllImport("libc", SetLastError = true)] public static extern IntPtr recvfrom(int fd, byte[] buf, IntPtr len, int flags, ref sockaddr_ll from, ref int fromLen);
        [DllImport("libc", SetLastError = true)] public static extern int poll([In, Out] pollfd[] fds, UIntPtr nfds, int timeout);
        [DllImport("libc", SetLastError = true)] public static extern int close(int fd);
        [DllImport("libc", SetLastError = true)] public static extern uint if_nametoindex(string name);
    }
}
