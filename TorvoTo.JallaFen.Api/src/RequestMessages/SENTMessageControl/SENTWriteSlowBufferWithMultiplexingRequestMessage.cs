/*
 * Encodes a write to a slow-message buffer of a SENT channel. After the base channel bytes come a
 * flags byte, the slow frame message id and the two-byte SlowFrameData, so four bytes are
 * appended.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using System;
using System.Linq;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl
{
    public class SENTWriteSlowBufferWithMultiplexingRequestMessage : SENTChannelIdRequestMessage
    {
        public static readonly byte cConfigBit = 6;
        public static readonly byte cBufferEnabledBit = 5;

        public const byte cBufferIndexMask = 0x1f;

        public override MessageId Id => MessageId.SENTWriteSlowBufferWithMultiplexing;

        public bool EnhancedSerial { get; set; }

        public bool BufferEnabled { get; set; }

        public byte BufferIndex { get; set; }

        public byte SlowFrameMessageId { get; set; }

        public ushort SlowFrameData { get; set; }

        protected override byte[] GetBytes()
        {
            byte[] request = base.GetBytes();

            // Bit 6 selects enhanced serial and bit 5 enables the buffer. BufferIndex goes through
            // mask 0x1f, a five-bit field spanning values 0-31.
            byte flags = 0;
            if (EnhancedSerial) flags |= (byte)(1 << cConfigBit);
            if (BufferEnabled) flags |= (byte)(1 << cBufferEnabledBit);
            flags |= BufferIndex.ShiftWithMask(cBufferIndexMask);

            // SlowFrameData goes last in BitConverter's machine byte order; for example, 0x1234 is
            // sent as 0x34, 0x12 on a little-endian host.
            return request.Concat(new byte[] { flags, SlowFrameMessageId })
                .Concat(BitConverter.GetBytes(SlowFrameData)).ToArray();
        }
    }
}
