/*
 * Converts between bytes, bit fields, 32-bit integers, floats and a packed 6-bit character format.
 * Integers and floats are reinterpreted through the same four bytes of `union_fourbytes`, so
 * float/integer conversions copy bit patterns, not numeric values. In `byte4`, `lolo` is the
 * lowest-addressed byte, which is the least significant one on little-endian platforms. The packed
 * routines move four 6-bit codes through three bytes stored most significant first.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel
{
    internal sealed class ConfData
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ConfData));

        /// <summary>
        /// A bitoff of zero or more writes the low bitlen bits of value into target at that bit
        /// position and keeps the other bits. The mask for bitoff 2 and bitlen 3:
        /// 0xFF&gt;&gt;2&lt;&lt;2 = 0xFC, &lt;&lt;3 truncated to a byte = 0xE0, &gt;&gt;3 = 0x1C. A
        /// negative bitoff instead extracts bits -bitoff up to -bitoff+bitlen-1 of value into
        /// target. With -2 and 3, value&lt;&lt;3 drops the top three bits and &gt;&gt;5 leaves bits
        /// 2..4. When bitoff+bitlen exceeds 8, target is left untouched and false is returned.
        /// </summary>
        public static bool CD_Byte2Byte(ref byte target, byte value, int bitoff, int bitlen)
        {
            if (bitoff >= 0)
            {
                if (bitoff + bitlen > 8)
                {
                    return false; // illegal input values  
                }
                else
                {
                    byte b = 0xff;
                    b = (byte)((uint)b >> (bitoff & 0x7));
                    b = (byte)((uint)b << (bitoff & 0x7));
                    b = (byte)((uint)b << ((8 - bitlen) - bitoff & 0x7));
                    b = (byte)((uint)b >> ((8 - bitlen) - bitoff & 0x7));
                    target = (byte)((uint)(target & (b ^ 0xff)) | ((uint)(value << (bitoff & 0x7)) & b));
                    return true;
                }
            }
            bitoff = 0 - bitoff;
            if ((bitoff + bitlen) > 8)
            {
                return false; // illegal input values
            }
            else
            {
                value = (byte)((uint)value << ((8 - bitlen) - bitoff & 0x7));
                target = (byte)((uint)value >> (8 - bitlen & 0x7));
                return true;
            }
        }

        /// <summary>
        /// Assembles an int from four bytes in memory order; on little-endian, bytes (1,0,0,0) give
        /// 1.
        /// </summary>
        public static int CD_Bytes2Long(byte lolo, byte lohi, byte hilo, byte hihi)
        {
            union_fourbytes var = default(union_fourbytes);
            var.bytes.lolo = lolo;
            var.bytes.lohi = lohi;
            var.bytes.hilo = hilo;
            var.bytes.hihi = hihi;
            return var.l;
        }

        /// <summary>
        /// Same byte assembly, read back as the float with that bit pattern.
        /// </summary>
        public static float CD_Bytes2Float(byte lolo, byte lohi, byte hilo, byte hihi)
        {
            ConfData.union_fourbytes var = default(ConfData.union_fourbytes);
            var.bytes.lolo = lolo;
            var.bytes.lohi = lohi;
            var.bytes.hilo = hilo;
            var.bytes.hihi = hihi;
            return var.f;
        }

        public static bool CD_Long2Bytes(int l, ref byte lolo, ref byte lohi, ref byte hilo, ref byte hihi)
        {
            union_fourbytes var = default(union_fourbytes);
            var.l = l;
            lolo = var.bytes.lolo;
            lohi = var.bytes.lohi;
            hilo = var.bytes.hilo;
            hihi = var.bytes.hihi;
            return true;
        }

        public static bool CD_Float2Bytes(float f, ref byte lolo, ref byte lohi, ref byte hilo, ref byte hihi)
        {
            ConfData.union_fourbytes var = default(ConfData.union_fourbytes);
            var.f = f;
            lolo = var.bytes.lolo;
            lohi = var.bytes.lohi;
            hilo = var.bytes.hilo;
            hihi = var.bytes.hihi;
            return true;
        }

        /// <summary>
        /// Returns the float's bit pattern as a signed int widened to long; for example, 1.0f gives
        /// 1065353216.
        /// </summary>
        public static long CD_Float2Long(float f)
        {
            union_fourbytes var = default(union_fourbytes);
            var.f = f;
            return var.l;
        }

        /// <summary>
        /// Only the low 32 bits of l are kept, so a value produced by CD_Float2Long maps back to
        /// the same float.
        /// </summary>
        public static float CD_Long2Float(long l)
        {
            ConfData.union_fourbytes var = default(ConfData.union_fourbytes);
            var.ul = unchecked((uint)l);
            return var.f;
        }

        /// <summary>
        /// Reads three bytes with the first as most significant and zeroes the top byte. On
        /// little-endian, ul then equals source[i]*65536 + source[i+1]*256 + source[i+2].
        /// </summary>
        private static union_fourbytes MapByteArray2Union(byte[] source, int srcIdx)
        {
            union_fourbytes var = default(union_fourbytes);
            var.bytes.lolo = source[2 + srcIdx];
            var.bytes.lohi = source[1 + srcIdx];
            var.bytes.hilo = source[0 + srcIdx];
            var.bytes.hihi = 0x00;
            return var;
        }

        /// <summary>
        /// Splits the 24-bit value into four 6-bit codes, most significant first. A code with bit
        /// 0x20 clear gets 0x40 added, so 0..31 become 64..95 and 32..63 stay as they are; for
        /// example, 1 becomes 65 and 32 stays 32.
        /// </summary>
        public static bool CD_PackedAscii2ByteArray(byte[] target, int idxTar, byte[] source, int idxSrc)
        {
            union_fourbytes var = MapByteArray2Union(source, idxSrc);
            byte c0 = (byte)(63 & (var.ul >> 18));
            byte c1 = (byte)(63 & (var.ul >> 12));
            byte c2 = (byte)(63 & (var.ul >> 6));
            byte c3 = (byte)(63 & var.ul);
            if ((c0 & 0x20) == 0) c0 = (byte)(c0 | 0x40);
            if ((c1 & 0x20) == 0) c1 = (byte)(c1 | 0x40);
            if ((c2 & 0x20) == 0) c2 = (byte)(c2 | 0x40);
            if ((c3 & 0x20) == 0) c3 = (byte)(c3 | 0x40);
            target[0 + idxTar] = c0;
            target[1 + idxTar] = c1;
            target[2 + idxTar] = c2;
            target[3 + idxTar] = c3;
            return true;
        }

        /// <summary>
        /// Writes the three low bytes most significant first; the top byte is not written.
        /// </summary>
        private static bool MapUnion2ByteArray(byte[] dest, int pDest, union_fourbytes var)
        {
            dest[2 + pDest] = var.bytes.lolo;
            dest[1 + pDest] = var.bytes.lohi;
            dest[0 + pDest] = var.bytes.hilo;
            return true;
        }

        /// <summary>
        /// Reverse of CD_PackedAscii2ByteArray: each of four source bytes keeps its low 6 bits, so
        /// 65 becomes 1. The bits are packed into 24 bits and written as three bytes.
        /// </summary>
        public static bool CD_ByteArray2PackedAscii(byte[] target, int pTar, byte[] source, int pSrc)
        {
            union_fourbytes var = default(union_fourbytes);
            byte c0 = (byte)(source[0 + pSrc] & 0x3F);
            byte c1 = (byte)(source[1 + pSrc] & 0x3F);
            byte c2 = (byte)(source[2 + pSrc] & 0x3F);
            byte c3 = (byte)(source[3 + pSrc] & 0x3F);
            var.ul = 0U;
            var.ul += (uint)(c0 & 0x3F) << 18;
            var.ul += (uint)(c1 & 0x3F) << 12;
            var.ul += (uint)(c2 & 0x3F) << 6;
            var.ul += (uint)(c3 & 0x3F);
            MapUnion2ByteArray(target, pTar, var);
            return true;
        }
        public struct byte4
        {
            public byte lolo, lohi, hilo, hihi;
        }
        /// <summary>
        /// All four fields start at offset 0 and share the same four bytes, so writing one field
        /// and reading another reinterprets the bits.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct union_fourbytes
        {
            [FieldOffset(0)]
            public int l;
            [FieldOffset(0)]
            public uint ul;
            [FieldOffset(0)]
            public byte4 bytes;
            [FieldOffset(0)]
            public float f;
        }
    }
}
