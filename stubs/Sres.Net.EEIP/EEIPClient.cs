// Stand-in for Sres.Net.EEIP.EEIPClient (EEIP library): the members the callers use, speaking EtherNet/IP
// encapsulation over TCP (RegisterSession 0x65, UnRegisterSession 0x66, SendRRData 0x6F carrying unconnected
// CIP Get_Attribute_Single 0x0E / Set_Attribute_Single 0x10).
using System;
using System.IO;
using System.Net.Sockets;

namespace Sres.Net.EEIP
{
    public class EEIPClient
    {
        private TcpClient _client;
        private NetworkStream _stream;
        private uint _sessionHandle;

        public string IPAddress { get; set; }

        public ushort TCPPort { get; set; } = 0xAF12;

        public uint RegisterSession()
        {
            if (_sessionHandle != 0)
                return _sessionHandle;

            _client = new TcpClient();
            _client.Connect(IPAddress, TCPPort);
            _client.ReceiveTimeout = 5000;
            _client.SendTimeout = 5000;
            _stream = _client.GetStream();

            // Protocol version 1, option flags 0.
            var reply = Exchange(0x65, new byte[] { 0x01, 0x00, 0x00, 0x00 });
            _sessionHandle = BitConverter.ToUInt32(reply.Header, 4);
            return _sessionHandle;
        }

        public void UnRegisterSession()
        {
            if (_stream != null)
            {
                // The target closes the connection without a reply.
                _stream.Write(BuildHeader(0x66, 0), 0, 24);
            }

            _client?.Close();
            _client = null;
            _stream = null;
            _sessionHandle = 0;
        }

        public byte[] GetAttributeSingle(int classID, int instanceID, int attributeID)
        {
            return SendUnconnected(0x0E, classID, instanceID, attributeID, new byte[0]);
        }

        public byte[] SetAttributeSingle(int classID, int instanceID, int attributeID, byte[] value)
        {
            return SendUnconnected(0x10, classID, instanceID, attributeID, value);
        }

        private byte[] SendUnconnected(byte service, int classID, int instanceID, int attributeID, byte[] value)
        {
            if (_sessionHandle == 0)
                RegisterSession();

            var cip = new MemoryStream();
            var path = new MemoryStream();
            AddSegment(path, 0x20, classID);
            AddSegment(path, 0x24, instanceID);
            AddSegment(path, 0x30, attributeID);
            cip.WriteByte(service);
            cip.WriteByte((byte)(path.Length / 2));
            path.WriteTo(cip);
            cip.Write(value, 0, value.Length);

            var data = new MemoryStream();
            var writer = new BinaryWriter(data);
            writer.Write(0u);                 // interface handle: CIP
            writer.Write((ushort)0);          // timeout
            writer.Write((ushort)2);          // item count
            writer.Write((ushort)0x0000);     // null address item
            writer.Write((ushort)0);
            writer.Write((ushort)0x00B2);     // unconnected data item
            writer.Write((ushort)cip.Length);
            cip.WriteTo(data);

            var reply = Exchange(0x6F, data.ToArray());
            var body = reply.Data;

            // Skip interface handle and timeout, then walk the items to the unconnected data item.
            int offset = 6;
            int itemCount = BitConverter.ToUInt16(body, offset);
            offset += 2;
            for (int i = 0; i < itemCount; i++)
            {
                int type = BitConverter.ToUInt16(body, offset);
                int length = BitConverter.ToUInt16(body, offset + 2);
                offset += 4;
                if (type == 0x00B2)
                {
                    byte generalStatus = body[offset + 2];
                    int additionalWords = body[offset + 3];
                    if (generalStatus != 0)
                        throw new CIPException("CIP general status 0x" + generalStatus.ToString("X2"));
                    int start = offset + 4 + additionalWords * 2;
                    var result = new byte[length - 4 - additionalWords * 2];
                    Array.Copy(body, start, result, 0, result.Length);
                    return result;
                }

                offset += length;
            }

            throw new CIPException("No unconnected data item in the reply");
        }

        private static void AddSegment(MemoryStream path, byte segment, int value)
        {
            if (value < 0x100)
            {
                path.WriteByte(segment);
                path.WriteByte((byte)value);
            }
            else
            {
                path.WriteByte((byte)(segment | 0x01));
                path.WriteByte(0x00);
                path.WriteByte((byte)value);
                path.WriteByte((byte)(value >> 8));
            }
        }

        private byte[] BuildHeader(ushort command, int length)
        {
            var header = new byte[24];
            BitConverter.GetBytes(command).CopyTo(header, 0);
            BitConverter.GetBytes((ushort)length).CopyTo(header, 2);
            BitConverter.GetBytes(_sessionHandle).CopyTo(header, 4);
            return header;
        }

        private Reply Exchange(ushort command, byte[] data)
        {
            var request = new byte[24 + data.Length];
            BuildHeader(command, data.Length).CopyTo(request, 0);
            data.CopyTo(request, 24);
            _stream.Write(request, 0, request.Length);

            var reply = new Reply { Header = ReadExactly(24) };
            uint status = BitConverter.ToUInt32(reply.Header, 8);
            reply.Data = ReadExactly(BitConverter.ToUInt16(reply.Header, 2));
            if (status != 0)
                throw new CIPException("Encapsulation status 0x" + status.ToString("X8"));
            return reply;
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n == 0)
                    throw new IOException("Connection closed by the target");
                read += n;
            }

            return buffer;
        }

        private class Reply
        {
            public byte[] Header;
            public byte[] Data;
        }
    }

    public class CIPException : Exception
    {
        public CIPException(string message) : base(message)
        {
        }
    }
}
