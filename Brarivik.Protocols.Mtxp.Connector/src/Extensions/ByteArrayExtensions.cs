using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarivik.Protocols.Mtxp.Connector.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Converts the little endian to unsigned int32.
        /// </summary>
        /// <param name="aBytes">A bytes.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">array length must be four bytes long</exception>
        public static uint ConvertLittleEndianToUInt32(this IEnumerable<byte> aBytes)
        {
            // Count() enumerates the sequence, and the loop enumerates it again, so a lazy source
            // is read twice.
            if (aBytes.Count() != 4)
                throw new ArgumentException("array length must be four bytes long");

            UInt32 lConverted = 0;
            byte bitShift = 24;

            foreach (byte lByte in aBytes)
            {
                // The first byte is the most significant. For example, 12 34 56 78 gives
                // 0x12345678. Shifted bytes never overlap, so += acts like OR.
                lConverted += (UInt32)lByte << bitShift;
                bitShift -= 8;
            }

            return lConverted;
        }
        /// <summary>
        /// Converts the big endian to unsigned int32.
        /// </summary>
        /// <param name="aBytes">A bytes.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">array length must be four bytes long</exception>
        public static uint ConvertBigEndianToUInt32(this IEnumerable<byte> aBytes)
        {
            if (aBytes.Count() != 4)
                throw new ArgumentException("array length must be four bytes long");

            UInt32 lConverted = 0;
            byte bitShift = 0;

            foreach (byte lByte in aBytes)
            {
                // The first byte is the least significant. For example, 12 34 56 78 gives
                // 0x78563412.
                lConverted += (UInt32)lByte << bitShift;
                bitShift += 8;
            }

            return lConverted;
        }
        /// <summary>
        /// Debugs the output.
        /// </summary>
        /// <param name="aBytes">A bytes.</param>
        /// <returns></returns>
        public static string DebugOut(this IEnumerable<byte> aBytes)
        {
            // Gives two lowercase hex digits per byte, for example "01:ab:ff". An empty input
            // gives "".
            return string.Join(":", aBytes.Select(b => $"{b:x2}"));
        }
    }
}
