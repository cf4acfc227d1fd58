using System;
using System.Globalization;

namespace Brarivik.Model.Common.ExtensionLib
{
    /// <summary>Hex text of single bytes and copies of arrays.</summary>
    internal static class ByteExtension
    {
        /// <summary>The byte as hex digits, at least <paramref name="digits"/> of them ("0A" for 10 and 2).</summary>
        public static string ToHexString(this byte value, int digits) => value.ToString("X" + digits, CultureInfo.InvariantCulture);

        /// <summary>A copy of the array (null stays null).</summary>
        public static T[] CloneDeep<T>(this T[] array) => array == null ? null : (T[])array.Clone();
    }

    /// <summary>Conversions between hex text and bytes.</summary>
    internal static class Marshalling
    {
        /// <summary>Hex text ("0A1B" or "0A-1B" with separator "-") to bytes; throws on odd length or non-hex digits.</summary>
        public static byte[] HexStringToByteArray(string hex, string separator)
        {
            if (!string.IsNullOrEmpty(separator))
                hex = hex.Replace(separator, string.Empty);
            if (hex.Length % 2 != 0)
                throw new FormatException("Hex string has an odd number of digits!");
            var result = new byte[hex.Length / 2];
            for (int i = 0; i < result.Length; i++)
                result[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return result;
        }
    }
}
