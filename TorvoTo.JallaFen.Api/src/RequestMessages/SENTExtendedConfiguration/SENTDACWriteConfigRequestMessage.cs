/*
 * Encodes a DAC write-config request with one fixed layout, seven bytes in all. It holds a flags
 * byte from the base channel flags and the bound SENT channel, then a byte with nibble order and
 * start bit, then a bit-length byte. Offset and Multiplier follow, 16 bits each, in BitConverter
 * byte order.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using System;
using System.Linq;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    public class SENTDACWriteConfigRequestMessage : AnalogueOutputChannelIdRequestMessage
    {
        public static readonly byte cNibbleOrderBit = 5;

        public const byte cBoundSENTChannelIdMask = 0x38;
        public const byte cStartBitMask = 0x1f;
        public const byte cBitLengthMask = 0x3f;

        public override MessageId Id => MessageId.SENTDACWriteConfig;

        public ChannelId? BoundSENTChannelId { get; set; }

        public NibbleOrder NibbleOrder { get; set; }

        public byte StartBit { get; set; }

        public byte BitLength { get; set; }

        public short Offset { get; set; } = 0;

        public short Multiplier { get; set; } = 1;

        protected override byte[] GetBytes()
        {
            // Only the first base byte is reused, as the flags byte.
            byte flags = base.GetBytes()[0];

            // Null becomes 0, meaning unbound; otherwise the channel value plus one is merged
            // through mask 0x38 (bits 3-5).
            byte boundSENTChannelId = (BoundSENTChannelId == null) ? (byte)0 : (byte)(BoundSENTChannelId + 1);
            flags |= boundSENTChannelId.ShiftWithMask(cBoundSENTChannelIdMask);

            byte nibbleOrderStartBit = 0;
            // Bit 5 marks little-endian nibble order. It sits just above the start-bit field,
            // which mask 0x1f limits to bits 0-4.
            if (NibbleOrder == NibbleOrder.LittleEndian) nibbleOrderStartBit |= (byte)(1 << cNibbleOrderBit);
            nibbleOrderStartBit |= StartBit.ShiftWithMask(cStartBitMask);

            byte bitLength = BitLength.ShiftWithMask(cBitLengthMask);

            var request = new[] { flags, nibbleOrderStartBit, bitLength }
                .Concat(BitConverter.GetBytes(Offset))
                .Concat(BitConverter.GetBytes(Multiplier));

            return request.ToArray();
        }
    }
}
