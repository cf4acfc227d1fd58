using System;

namespace Brarivik.Model.Common.ExtensionLib
{
    /// <summary>Byte array helpers for log output</summary>
    public static class ByteArrayExtension
    {
        /// <summary>
        /// Upper-case hex, two digits per byte, joined by the separator: { 0x0A, 0xFF } gives
        /// "0AFF", or "0A FF" with " ". A null array gives an empty string.
        /// </summary>
        public static string ToHexHumanString(this byte[] bytes, string separator = "")
        {
            if (bytes == null)
            {
                return string.Empty;
            }

            return BitConverter.ToString(bytes).Replace("-", separator);
        }
    }
}
