using System;
using System.Text;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Maps a parameter's value into a device memory image: bitlength bits at StartByte/StartBit,
    /// whole bytes in the given byte order. Shared by the parameter classes' *MapByMemory methods.
    /// </summary>
    internal static class ParameterMemoryMap
    {
        internal static bool Export(ref byte[] target, long value, int startByte, int bitlength, int startBit, eByteOrder byteOrder)
        {
            int byteCount = (startBit + bitlength + 7) / 8;
            if (target == null || target.Length < startByte + byteCount) Array.Resize(ref target, startByte + byteCount);
            ulong mask = bitlength >= 64 ? ulong.MaxValue : ((1UL << bitlength) - 1) << startBit;
            ulong current = Read(target, startByte, byteCount, byteOrder);
            current = (current & ~mask) | (((ulong)value << startBit) & mask);
            Write(target, current, startByte, byteCount, byteOrder);
            return true;
        }

        internal static bool Import(byte[] source, out long value, int startByte, int bitlength, int startBit, eByteOrder byteOrder)
        {
            value = 0;
            int byteCount = (startBit + bitlength + 7) / 8;
            if (source == null || source.Length < startByte + byteCount) return false;
            ulong raw = Read(source, startByte, byteCount, byteOrder) >> startBit;
            if (bitlength < 64) raw &= (1UL << bitlength) - 1;
            value = (long)raw;
            return true;
        }

        internal delegate bool ByteArrayMap(ref byte[] data, int startByte, int bitlength, int startBit, eByteOrder byteOrder);

        /// <summary>The hex-string form of a parameter's byte-array export.</summary>
        internal static bool ExportHex(ref string target, ByteArrayMap export, int startByte, int bitlength, int startBit, eByteOrder byteOrder)
        {
            byte[] bytes = FromHex(target ?? "");
            if (!export(ref bytes, startByte, bitlength, startBit, byteOrder)) return false;
            target = ToHex(bytes);
            return true;
        }

        /// <summary>The hex-string form of a parameter's byte-array import.</summary>
        internal static bool ImportHex(string source, ByteArrayMap import, int startByte, int bitlength, int startBit, eByteOrder byteOrder)
        {
            byte[] bytes = FromHex(source);
            return import(ref bytes, startByte, bitlength, startBit, byteOrder);
        }

        /// <summary>ASCII text of bitlength/8 bytes (the rest when 0) at startByte, trailing NULs cut.</summary>
        internal static string ImportText(byte[] source, int startByte, int bitlength)
        {
            int length = bitlength == 0 ? source.Length - startByte : bitlength / 8;
            return Encoding.ASCII.GetString(source, startByte, length).TrimEnd('\0');
        }

        internal static bool ExportBytes(ref byte[] target, byte[] value, int startByte)
        {
            if (target == null || target.Length < startByte + value.Length) Array.Resize(ref target, startByte + value.Length);
            Array.Copy(value, 0, target, startByte, value.Length);
            return true;
        }

        internal static byte[] FromHex(string hex)
        {
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }

        internal static string ToHex(byte[] bytes)
        {
            var sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes) sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        private static ulong Read(byte[] data, int start, int count, eByteOrder byteOrder)
        {
            ulong v = 0;
            for (int i = 0; i < count; i++)
            {
                int idx = byteOrder == eByteOrder.eBigEndian ? start + i : start + count - 1 - i;
                v = (v << 8) | data[idx];
            }
            return v;
        }

        private static void Write(byte[] data, ulong v, int start, int count, eByteOrder byteOrder)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                int idx = byteOrder == eByteOrder.eBigEndian ? start + i : start + count - 1 - i;
                data[idx] = (byte)(v & 0xFF);
                v >>= 8;
            }
        }
    }
}
