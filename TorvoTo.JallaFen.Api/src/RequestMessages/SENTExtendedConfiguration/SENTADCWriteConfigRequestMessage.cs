/*
 * Encodes an ADC write-config request whose layout depends on Operation. The first byte merges the
 * base channel flags, the Multiplier operation bit (bit 6) and the bound SENT channel. The
 * configuration-and-offset form then adds a nibble-order/start-bit byte, a bit-length byte and a
 * 16-bit Offset. The other form adds only the 32-bit float Multiplier.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using System;
using System.Linq;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    public class SENTADCWriteConfigRequestMessage : AnalogueInputChannelIdRequestMessage
    {
        public static readonly byte cOperationBit = 6;
        public static readonly byte cNibbleOrderBit = 5;

        public const byte cBoundSENTChannelIdMask = 0x38;
        public const byte cStartBitMask = 0x1f;
        public const byte cBitLengthMask = 0x3f;

        public override MessageId Id => MessageId.SENTADCWriteConfig;

        public ADCConfigOperation Operation { get; set; }

        public ChannelId? BoundSENTChannelId { get; set; }

        public NibbleOrder NibbleOrder { get; set; }

        public byte StartBit { get; set; }

        public byte BitLength { get; set; }

        public short Offset { get; set; } = 0;

        public float Multiplier { get; set; } = 1;

        protected override byte[] GetBytes()
        {
            // Only byte 0 of the base bytes is kept; every byte after it is rebuilt below.
            byte flags = base.GetBytes()[0];

            if (Operation == ADCConfigOperation.Multiplier)
                flags |= (byte)(1 << cOperationBit);

            // Zero means no bound channel, so a set channel is sent as its value plus one. For
            // example, channel value 2 becomes 3, merged through mask 0x38 (bits 3-5).
            byte boundSENTChannelId = (BoundSENTChannelId == null) ? (byte)0 : (byte)(BoundSENTChannelId + 1);
            flags |= boundSENTChannelId.ShiftWithMask(cBoundSENTChannelIdMask);

            if (Operation == ADCConfigOperation.ConfigurationRegistersAndOffset)
            {
                byte nibbleOrderStartBit = 0;
                if (NibbleOrder == NibbleOrder.LittleEndian) nibbleOrderStartBit |= (byte)(1 << cNibbleOrderBit);
                nibbleOrderStartBit |= StartBit.ShiftWithMask(cStartBitMask);

                byte bitLength = BitLength.ShiftWithMask(cBitLengthMask);

                // Five bytes: the flags byte, the nibble-order/start-bit byte, the bit-length
                // byte, then Offset in BitConverter's machine byte order.
                var request = new[] { flags, nibbleOrderStartBit, bitLength }.Concat(BitConverter.GetBytes(Offset));

                return request.ToArray();
            }
            else
            {
                // Also five bytes: the flags byte followed by the four bytes of the float
                // Multiplier.
                return BitConverter.GetBytes(Multiplier).Prepend(flags).ToArray();
            }
        }
    }
}
