// Stand-in for an EtherNet/IP device: a TCP peer that registers encapsulation sessions and answers unconnected
// CIP Get/Set_Attribute_Single from attribute state it keeps (TCP/IP object 0xF5 quick connect, Ethernet Link
// object 0xF6 interface control of two ports). Start: mono EipDeviceStandIn.exe [address] [port].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace EipDeviceStandIn
{
    public class EipDevice : IDisposable
    {
        private readonly Dictionary<(int Class, int Instance, int Attribute), byte[]> _attributes =
            new Dictionary<(int, int, int), byte[]>
            {
                { (0xF5, 1, 0x0C), new byte[] { 0x00 } },
                // Interface control: control bits word (bit 0 auto-negotiate, bit 1 forced full duplex), speed.
                { (0xF6, 1, 0x06), new byte[] { 0x01, 0x00, 0x64, 0x00 } },
                { (0xF6, 2, 0x06), new byte[] { 0x01, 0x00, 0x64, 0x00 } },
            };

        private readonly TcpListener _listener;
        private uint _nextSession = 1;

        public EipDevice(IPAddress address, int port)
        {
            _listener = new TcpListener(address, port);
            _listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public byte[] this[int classId, int instance, int attribute]
        {
            get { lock (_attributes) return (byte[])_attributes[(classId, instance, attribute)].Clone(); }
            set { lock (_attributes) _attributes[(classId, instance, attribute)] = value; }
        }

        public static void Main(string[] args)
        {
            var address = args.Length > 0 ? IPAddress.Parse(args[0]) : IPAddress.Loopback;
            var port = args.Length > 1 ? int.Parse(args[1]) : 44818;
            using (new EipDevice(address, port))
            {
                Console.WriteLine("EtherNet/IP device stand-in on " + address + ":" + port + ", Enter ends.");
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // listener stopped
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                uint session = 0;
                try
                {
                    while (true)
                    {
                        var header = ReadExactly(stream, 24);
                        if (header == null)
                            return;
                        var data = ReadExactly(stream, BitConverter.ToUInt16(header, 2)) ?? new byte[0];
                        ushort command = BitConverter.ToUInt16(header, 0);
                        uint status = 0;
                        byte[] replyData = new byte[0];

                        if (command == 0x65)
                        {
                            lock (_attributes) session = _nextSession++;
                            replyData = data;
                        }
                        else if (command == 0x66)
                        {
                            return;
                        }
                        else if (command == 0x6F && session != 0 && BitConverter.ToUInt32(header, 4) == session)
                        {
                            replyData = HandleRRData(data);
                        }
                        else
                        {
                            // invalid session handle or unsupported command
                            status = session == 0 ? 0x64u : 0x01u;
                        }

                        var reply = new byte[24 + replyData.Length];
                        Array.Copy(header, reply, 24);
                        BitConverter.GetBytes((ushort)replyData.Length).CopyTo(reply, 2);
                        BitConverter.GetBytes(session).CopyTo(reply, 4);
                        BitConverter.GetBytes(status).CopyTo(reply, 8);
                        replyData.CopyTo(reply, 24);
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private byte[] HandleRRData(byte[] data)
        {
            // interface handle (4), timeout (2), item count (2), null address item (4), data item type/length (4)
            int offset = 8;
            int itemCount = BitConverter.ToUInt16(data, 6);
            byte[] cip = null;
            for (int i = 0; i < itemCount; i++)
            {
                int type = BitConverter.ToUInt16(data, offset);
                int length = BitConverter.ToUInt16(data, offset + 2);
                if (type == 0xB2)
                {
                    cip = new byte[length];
                    Array.Copy(data, offset + 4, cip, 0, length);
                }

                offset += 4 + length;
            }

            byte service = cip[0];
            int pathEnd = 2 + cip[1] * 2;
            int classId = -1, instance = -1, attribute = -1;
            for (int p = 2; p < pathEnd;)
            {
                int segment = cip[p] & 0xFE;
                int value = (cip[p] & 0x01) == 0 ? cip[p + 1] : BitConverter.ToUInt16(cip, p + 2);
                p += (cip[p] & 0x01) == 0 ? 2 : 4;
                if (segment == 0x20) classId = value;
                else if (segment == 0x24) instance = value;
                else if (segment == 0x30) attribute = value;
            }

            byte generalStatus = 0;
            byte[] response = new byte[0];
            var key = (classId, instance, attribute);
            lock (_attributes)
            {
                if (!_attributes.TryGetValue(key, out var stored))
                {
                    generalStatus = 0x14; // attribute not supported
                }
                else if (service == 0x0E)
                {
                    response = stored;
                }
                else if (service == 0x10)
                {
                    int length = cip.Length - pathEnd;
                    if (length < stored.Length)
                        generalStatus = 0x13; // not enough data
                    else if (length > stored.Length)
                        generalStatus = 0x15; // too much data
                    else
                        _attributes[key] = new ArraySegment<byte>(cip, pathEnd, length).ToArray();
                }
                else
                {
                    generalStatus = 0x08; // service not supported
                }
            }

            var reply = new MemoryStream();
            var writer = new BinaryWriter(reply);
            writer.Write(0u);
            writer.Write((ushort)0);
            writer.Write((ushort)2);
            writer.Write((ushort)0);
            writer.Write((ushort)0);
            writer.Write((ushort)0xB2);
            writer.Write((ushort)(4 + response.Length));
            writer.Write((byte)(service | 0x80));
            writer.Write((byte)0);
            writer.Write(generalStatus);
            writer.Write((byte)0);
            writer.Write(response);
            return reply.ToArray();
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    return null;
                read += n;
            }

            return buffer;
        }
    }
}
