/*
 * Encodes a rolling-counter configuration for a SENT channel by appending two bytes to the base
 * channel request. The first is a flags byte holding the enable bit, the nibble order and the
 * start bit; the second holds the bit length (mask 0x3f, bits 0-5).
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using System.Linq;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    public class SENTRollingCounterConfigRequestMessage : SENTChannelIdRequestMessage
    {
        public static readonly byte cEnabledBit = 6;
        public static readonly byte cNibbleOrderBit = 5;

        public const byte cStartBitMask = 0x1f;
        public const byte cBitLengthMask = 0x3f;

        public override MessageId Id => MessageId.SENTRollingCounterConfig;

        public bool RollingCounterEnabled { get; set; }

        public NibbleOrder NibbleOrder { get; set; }

        public byte StartBit { get; set; }

        public byte BitLength { get; set; }

        protected override byte[] GetBytes()
        {
            byte[] request = base.GetBytes();

            // Bit 6 enables the counter, bit 5 selects little-endian nibble order, and bits 0-4
            // carry the start bit through mask 0x1f.
            byte flags = 0;
            if (RollingCounterEnabled) flags |= (byte)(1 << cEnabledBit);
            if (NibbleOrder == NibbleOrder.LittleEndian) flags |= (byte)(1 << cNibbleOrderBit);
            flags |= StartBit.ShiftWithMask(cStartBitMask);

            byte bitLength = BitLength.ShiftWithMask(cBitLengthMask);

            return request.Concat(new[] { flags, bitLength }).ToArray();
        }
    }
}
