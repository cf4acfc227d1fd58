/*
 * Converts configuration values between raw bytes and typed values. Bit fields are inserted into
 * or extracted from a single byte. Four-byte int and float values are reinterpreted through an
 * overlapping union. Packed ASCII is converted between three stored bytes and four 6-bit
 * characters, with the stored bytes read and written most significant first. All methods are
 * stateless and touch only the arrays and refs they are given.
 */
using log4net;
using System.Runtime.InteropServices;

namespace Brarivik.Model.DataModel
{
    internal static class ConfData
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ConfData));

        /// <summary>
        /// A non-negative bitoff writes the low bitlen bits of value into target at bit bitoff and
        /// keeps the other bits of target. A negative bitoff reads bits -bitoff onward from value,
        /// right-aligned, into target. The method returns false, leaving target untouched, when the
        /// field would pass bit 7.
        /// </summary>
        public static bool CD_Byte2Byte(ref byte target, byte value, int bitoff, int bitlen)
        {
            if (bitoff >= 0)
            {
                if (bitoff+bitlen>8) return false;
                byte mask = 255;
                // This keeps bits bitoff and above; for example, bitoff 2 gives 0xFC.
                mask = (byte)((mask >> ( bitoff & 7 ) ) << (bitoff & 7 ));
                // The byte cast drops the bits shifted past bit 7, so the right shift clears them.
                // With bitoff 2 and bitlen 3, 0xFC becomes 0xE0, then 0x1C, which is bits 2 to 4.
                mask = (byte)(((byte)(mask << ( ( 8 - bitlen - bitoff ) & 7 ) )) >> ( ( 8 - bitlen - bitoff ) & 7 ));
                target = (byte)((target & (mask ^ 0xff)) | ((byte)((value << (bitoff&7 ))) & mask));
	        }
            else
            {
                bitoff = 0 - bitoff;
                if (bitoff+bitlen>8) return false;
                // The byte cast discards bits above the field. With bitoff 2 and bitlen 3, value
                // is shifted left by 3 and then right by 5, leaving original bits 2 to 4 in bits 0
                // to 2.
                value = (byte)(value << ( ( 8 - bitlen - bitoff ) & 7 ) );
                target  = (byte)(value >> ( ( 8 - bitlen ) & 7) );
            }
            return true;
        }

        public struct byte4
        {
            public byte lolo;
            public byte lohi;
            public byte hilo;
            public byte hihi;
        }

        /// <summary>
        /// All four members share the same four bytes, so writing one member and reading another
        /// reinterprets the bits. On a little-endian host, lolo is the least significant byte.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct union_fourbytes
        {
            [FieldOffset(0)] public int l;
            [FieldOffset(0)] public uint ul;
            [FieldOffset(0)] public ConfData.byte4 bytes;
            [FieldOffset(0)] public float f;
        }

        public static int CD_Bytes2Long(byte lolo, byte lohi, byte hilo, byte hihi)
        {
            union_fourbytes var = new union_fourbytes();
            var.bytes.lolo = lolo;
            var.bytes.lohi = lohi;
            var.bytes.hilo = hilo;
            var.bytes.hihi = hihi;
            return var.l;
        }

        public static float CD_Bytes2Float(byte lolo, byte lohi, byte hilo, byte hihi)
        {
            union_fourbytes var = new union_fourbytes();
            var.bytes.lolo = lolo;
            var.bytes.lohi = lohi;
            var.bytes.hilo = hilo;
            var.bytes.hihi = hihi;
            return var.f;
        }

        public static bool CD_Long2Bytes(int l, ref byte lolo, ref byte lohi, ref byte hilo, ref byte hihi)
        {
            union_fourbytes var = new union_fourbytes();
            var.l = l;
            lolo = var.bytes.lolo;
            lohi = var.bytes.lohi;
            hilo = var.bytes.hilo;
            hihi = var.bytes.hihi;
            return true;
        }

        public static bool CD_Float2Bytes(float f, ref byte lolo, ref byte lohi, ref byte hilo, ref byte hihi)
        {
            union_fourbytes var = new union_fourbytes();
            var.f = f;
            lolo = var.bytes.lolo;
            lohi = var.bytes.lohi;
            hilo = var.bytes.hilo;
            hihi = var.bytes.hihi;
            return true;
        }

        /// <summary>
        /// This returns the float's raw bit pattern as a signed int, widened to long.
        /// </summary>
        public static long CD_Float2Long(float f)
        {
            union_fourbytes var = new union_fourbytes();
            var.f = f;
            return var.l;
        }

        /// <summary>
        /// Only the low 32 bits of l are kept as the float's bit pattern.
        /// </summary>
        public static float CD_Long2Float(long l)
        {
            union_fourbytes var = new union_fourbytes();
            var.ul = (uint)l;
            return var.f;
        }

        /// <summary>
        /// Reads three bytes, most significant first, into the low 24 bits of ul and leaves the top
        /// byte zero.
        /// </summary>
        private static union_fourbytes MapByteArray2Union(byte[] source, int srcIdx)
        {
            union_fourbytes var = new union_fourbytes();
            var.bytes.lolo = source[2 + srcIdx];
            var.bytes.lohi = source[1 + srcIdx];
            var.bytes.hilo = source[0 + srcIdx];
            var.bytes.hihi = 0;
            return var;
        }




        /// <summary>
        /// Reads three bytes from source and writes four characters to target; both arrays must
        /// have room from their index.
        /// </summary>
        public static bool CD_PackedAscii2ByteArray(byte[] target, int idxTar, byte[] source, int idxSrc)
        {
            union_fourbytes var = MapByteArray2Union(source, idxSrc);

            // Die Sechs-Bit-Hexadezimalzahlen aus dem Ein-Short-Int herauspraeparieren
            byte c0 = (byte)(0x3f & (var.ul >> 18));
            byte c1 = (byte)(0x3f & (var.ul >> 12));
            byte c2 = (byte)(0x3f & (var.ul >> 6));
            byte c3 = (byte)(0x3f & (var.ul));

            //  Wenn eine Sechs-Bit-Hexadezimalzahl kleiner als 32 ist (<32), wird 64 addiert, damit die Zahl auch wirklich im druckbaren ASCII-Zeichensatz gelegen ist
            if ((c0 & 32) == 0) c0 |= 64;
            // For example, 6-bit value 1 becomes 0x41, while 0x21 already has bit 5 set and stays
            // unchanged.
            if ((c1 & 32) == 0) c1 |= 64;
            if ((c2 & 32) == 0) c2 |= 64;
            if ((c3 & 32) == 0) c3 |= 64;

            target[0 + idxTar] = c0;
            target[1 + idxTar] = c1;
            target[2 + idxTar] = c2;
            target[3 + idxTar] = c3;

            return true;
        }

        private static bool MapUnion2ByteArray(byte[] dest, int pDest, union_fourbytes var)
        {
            dest[2 + pDest] = var.bytes.lolo;
            dest[1 + pDest] = var.bytes.lohi;
            dest[0 + pDest] = var.bytes.hilo;
            return true;
        }

        public static bool CD_ByteArray2PackedAscii(byte[] target, int pTar, byte[] source, int pSrc)
        {
            union_fourbytes var = new union_fourbytes();

            // Die Tabelle in einen 4-er Abschnitt einziehen.
            byte c0 = source[0 + pSrc];
            byte c1 = source[1 + pSrc];
            byte c2 = source[2 + pSrc];
            byte c3 = source[3 + pSrc];

            // Only the low 6 bits of each character are kept. This inverts the packing above,
            // because 0x41 & 0x3f gives 1.
            var.ul = 0;
            // Die Works(c)-Tabelle(en) an die zugehoerige Stelle ablegen 
            var.ul = var.ul | ((uint)(0x3f & c0) << 18);
            var.ul = var.ul | ((uint)(0x3f & c1) << 12);
            var.ul = var.ul | ((uint)(0x3f & c2) << 06);
            var.ul = var.ul | ((uint)(0x3f & c3));

            // Writes the low 24 bits as three bytes, most significant first, mirroring
            // MapByteArray2Union.
            MapUnion2ByteArray(target, pTar, var);
            return true;
        }
    }
}
