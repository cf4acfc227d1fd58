/*
 * Converts 32-bit integers to and from little-endian byte order whatever the host's endianness, so
 * the image layout comes out the same on any machine.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace SPIGenTool.Extensions
{
    public static class IntegerExtension
    {
        public static byte[] AsLittleEndianBytes(this uint aValue)
        {
            var bytes = BitConverter.GetBytes(aValue);
            if (BitConverter.IsLittleEndian)
                return bytes;
            return bytes.Reverse().ToArray();
        }

        public static byte[] AsLittleEndianBytes(this int aValue)
        {
            var bytes = BitConverter.GetBytes(aValue);
            if (BitConverter.IsLittleEndian)
                return bytes;
            return bytes.Reverse().ToArray();
        }

        /// <summary>
        /// Reads the first four bytes. Callers pass exactly four via Take(4), and fewer than four
        /// makes BitConverter throw.
        /// </summary>
        public static uint GetUInt32FromBytes(this IEnumerable<byte> bytes)
        {
            if (BitConverter.IsLittleEndian)
                return BitConverter.ToUInt32(bytes.ToArray(), 0);
            return BitConverter.ToUInt32(bytes.Reverse().ToArray(), 0);
        }

        public static int GetInt32FromBytes(this IEnumerable<byte> bytes)
        {
            if (BitConverter.IsLittleEndian)
                return BitConverter.ToInt32(bytes.ToArray(), 0);
            return BitConverter.ToInt32(bytes.Reverse().ToArray(), 0);
        }
    }
}
