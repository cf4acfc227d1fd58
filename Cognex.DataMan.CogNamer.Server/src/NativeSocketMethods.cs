using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Cognex.DataMan.CogNamer.Server
{
    /// <summary>
    /// Mono does not implement Socket.ReceiveMessageFrom, so on Linux the datagram and its IP_PKTINFO
    /// (destination address and arrival interface index) are read with recvmsg on the socket handle.
    /// </summary>
    internal static class NativeSocketMethods
    {
        private const int IPPROTO_IP = 0;
        private const int IP_PKTINFO = 8;
        private const int EAGAIN = 11;
        private const int MSG_DONTWAIT = 0x40;
        private const int SockAddrInLength = 16;
        private const int ControlLength = 256;

        [StructLayout(LayoutKind.Sequential)]
        private struct IoVec
        {
            public IntPtr Base;
            public UIntPtr Length;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MsgHdr
        {
            public IntPtr Name;
            public uint NameLength;
            public IntPtr Iov;
            public UIntPtr IovLength;
            public IntPtr Control;
            public UIntPtr ControlLength;
            public int Flags;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr recvmsg(IntPtr socket, ref MsgHdr message, int flags);

        public static int ReceiveMessageFrom(Socket socket, byte[] buffer, ref EndPoint remoteEP, out IPAddress destinationAddress, out int interfaceIndex)
        {
            destinationAddress = IPAddress.None;
            interfaceIndex = -1;

            var bufferHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            var name = Marshal.AllocHGlobal(SockAddrInLength);
            var control = Marshal.AllocHGlobal(ControlLength);
            var iov = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(IoVec)));
            try
            {
                Marshal.StructureToPtr(new IoVec { Base = bufferHandle.AddrOfPinnedObject(), Length = (UIntPtr)buffer.Length }, iov, false);
                var message = new MsgHdr
                {
                    Name = name,
                    NameLength = SockAddrInLength,
                    Iov = iov,
                    IovLength = (UIntPtr)1,
                    Control = control,
                    ControlLength = (UIntPtr)ControlLength
                };

                // Poll throws ObjectDisposedException for a closed socket, as the managed call does,
                // before its handle number is used.
                socket.Poll(0, SelectMode.SelectRead);
                var received = recvmsg(socket.Handle, ref message, MSG_DONTWAIT).ToInt64();
                if (received < 0)
                {
                    // Nothing to read (EAGAIN) counts as an empty datagram, which the caller drops.
                    var errno = Marshal.GetLastWin32Error();
                    if (errno == EAGAIN)
                    {
                        return 0;
                    }
                    throw new SocketException(errno);
                }

                // sockaddr_in: family (2), port (2, network order), address (4).
                var port = Marshal.ReadByte(name, 2) << 8 | Marshal.ReadByte(name, 3);
                remoteEP = new IPEndPoint(new IPAddress((uint)Marshal.ReadInt32(name, 4) & 0xFFFFFFFFL), port);

                // Walk the control messages: cmsghdr is length (size_t), level (int), type (int), and
                // each header and its data are aligned to size_t.
                var align = IntPtr.Size;
                var headerLength = (IntPtr.Size + 8 + align - 1) & ~(align - 1);
                var offset = 0;
                var controlLength = (int)message.ControlLength.ToUInt64();
                while (offset + headerLength <= controlLength)
                {
                    var length = (int)(IntPtr.Size == 8 ? Marshal.ReadInt64(control, offset) : Marshal.ReadInt32(control, offset));
                    if (length < headerLength)
                    {
                        break;
                    }

                    var level = Marshal.ReadInt32(control, offset + IntPtr.Size);
                    var type = Marshal.ReadInt32(control, offset + IntPtr.Size + 4);
                    if (level == IPPROTO_IP && type == IP_PKTINFO)
                    {
                        // in_pktinfo: interface index, local address, header destination address.
                        interfaceIndex = Marshal.ReadInt32(control, offset + headerLength);
                        destinationAddress = new IPAddress((uint)Marshal.ReadInt32(control, offset + headerLength + 8) & 0xFFFFFFFFL);
                    }

                    offset += (length + align - 1) & ~(align - 1);
                }

                return (int)received;
            }
            finally
            {
                Marshal.FreeHGlobal(iov);
                Marshal.FreeHGlobal(control);
                Marshal.FreeHGlobal(name);
                bufferHandle.Free();
            }
        }
    }
}
