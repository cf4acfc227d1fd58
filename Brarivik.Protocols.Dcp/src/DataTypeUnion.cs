/*
 * Lays eight bytes over each other so the same storage can be read or written as bytes, 16-bit,
 * 32-bit or 64-bit signed and unsigned integers. Writing one view changes every view that shares
 * those bytes. Which byte of a wider field is ub0 depends on the machine's byte order; on a
 * little-endian machine ub0 is the low byte of us0, ui0 and ul0.
 */
using System.Runtime.InteropServices;

namespace Brarivik.Protocols.Dcp
{
    [StructLayout(LayoutKind.Explicit)]
    public struct DataTypeUnion
    {
        //U8
        [FieldOffset(0)]
        public byte ub0;
        [FieldOffset(1)]
        public byte ub1;
        [FieldOffset(2)]
        public byte ub2;
        [FieldOffset(3)]
        public byte ub3;
        [FieldOffset(4)]
        public byte ub4;
        [FieldOffset(5)]
        public byte ub5;
        [FieldOffset(6)]
        public byte ub6;
        [FieldOffset(7)]
        public byte ub7;

        //U16
        [FieldOffset(0)]
        public ushort us0;
        [FieldOffset(2)]
        public ushort us1;
        [FieldOffset(4)]
        public ushort us2;
        /// <summary>
        /// Covers bytes 6 and 7, so it is the fourth 16-bit word even though its suffix is 4.
        /// </summary>
        [FieldOffset(6)]
        public ushort us4;

        //S16
        [FieldOffset(0)]
        public short ss0;
        [FieldOffset(2)]
        public short ss1;
        [FieldOffset(4)]
        public short ss2;
        [FieldOffset(6)]
        public short ss4;

        //U32
        [FieldOffset(0)]
        public uint ui0;
        [FieldOffset(4)]
        public uint ui1;

        //S32
        [FieldOffset(0)]
        public int si0;
        [FieldOffset(4)]
        public int si1;

        //U64
        [FieldOffset(0)]
        public ulong ul0;

        //S64
        [FieldOffset(0)]
        public long sl0;
    }
}
