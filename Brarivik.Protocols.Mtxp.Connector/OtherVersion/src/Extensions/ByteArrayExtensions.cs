using System;
using System.Collections.Generic;
using System.Linq;


using JetBrains.Annotations;

namespace Brarivik.Protocols.Mtxp.Connector.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        ///     creates an integer from four bytes, the first byte being the most significant
        /// </summary>
        public static uint ConvertLittleEndianToUInt32([NotNull] this IEnumerable<byte> aBytes)
        {
            if (aBytes.Count() != 4)
            {
                throw new ArgumentException("array length must be four bytes long");
            }

            uint res = 0;
            var shift = 24;
            foreach (var by in aBytes)
            {
                res += (uint)(by << shift);
                shift -= 8;
            }

            return res;
        }

        /// <summary>
        ///     creates an integer from four bytes, the first byte being the least significant
        /// </summary>
        public static uint ConvertBigEndianToUInt32([NotNull] this IEnumerable<byte> aBytes)
        {
            if (aBytes.Count() != 4)
            {
                throw new ArgumentException("array length must be four bytes long");
            }

            uint res = 0;
            byte shift = 0;
            foreach (var by in aBytes)
            {
                res += ((uint)by) << shift;
                shift += 8;
            }

            return res;
        }

        [PublicAPI]
        public static string DebugOut([NotNull] this IEnumerable<byte> aBytes)
        {
            // The output is lower-case hex separated by colons, for example "0a:ff".
            return string.Join(":", aBytes.Select(b => $"{b:x2}"));
        }
    }
}
