/*
 * Turns a SlowMessage into a fixed five-byte request: channel id, frame message id, two data bytes
 * and a flags byte.
 */
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using System;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl
{
    public class SENTSendSlowRequestMessage : RequestMessage
    {
        public const byte cEnhancedFormatBit = 7;
        public const byte cSlowChannelModeBit = 6;

        public const byte cSlowFrameCrcReceivedMask = 0x3f;

        public override MessageId Id => MessageId.SENTSendSlow;

        public SlowMessage Message { get; set; }

        protected override byte[] GetBytes()
        {
            // A Message is required; serializing without one throws rather than producing a
            // payload.
            if (Message == null) throw new Exception($"Request {nameof(Message)} can not be null.");

            byte flags = 0;
            // A missing CRC is sent as 0 in bits 0-5 (mask 0x3f). Bit 6 marks short serial mode
            // and bit 7 the enhanced format.
            flags |= (Message.CrcReceived ?? 0).ShiftWithMask(cSlowFrameCrcReceivedMask);
            if (Message.SlowChannelMode == SlowChannelMode.ShortSerial) flags |= 1 << cSlowChannelModeBit;
            if (Message.EnhancedFormat) flags |= 1 << cEnhancedFormatBit;

            // Data must hold at least one byte. The second data byte is sent only when Data has
            // exactly two bytes; otherwise 0 fills that position.
            return new byte[]
            {
                (byte)Message.ChannelId,
                Message.FrameMessageId,
                Message.Data[0],
                (Message.Data.Length == 2 ? Message.Data[1] : (byte)0),
                flags
            };
        }
    }
}
