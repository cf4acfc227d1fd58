// Stand-in for the M2Mqtt client library: wire encoding helpers (uPLibrary.Networking.M2Mqtt.Utility).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace uPLibrary.Networking.M2Mqtt.Utility
{
    public static class MqttEncoding
    {
        public static void AddString(List<byte> buffer, string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            buffer.Add((byte)(bytes.Length >> 8));
            buffer.Add((byte)bytes.Length);
            buffer.AddRange(bytes);
        }

        public static void AddRemainingLength(List<byte> buffer, int length)
        {
            do
            {
                var digit = (byte)(length % 128);
                length /= 128;
                buffer.Add(length > 0 ? (byte)(digit | 0x80) : digit);
            } while (length > 0);
        }

        public static byte ReadByte(Stream stream)
        {
            var value = stream.ReadByte();
            if (value < 0)
                throw new EndOfStreamException();
            return (byte)value;
        }

        public static int ReadRemainingLength(Stream stream)
        {
            int length = 0, multiplier = 1;
            byte digit;
            do
            {
                digit = ReadByte(stream);
                length += (digit & 0x7F) * multiplier;
                multiplier *= 128;
            } while ((digit & 0x80) != 0);
            return length;
        }

        public static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }
    }
}
