/*
 * Decodes the CAN identifier assigned to a SENT channel. Byte 0 names the channel, and bytes 1–4
 * carry the identifier and flags. The layout matches the TX-ID reply, moved up by one byte.
 */
using System;
using System.Linq;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    public class SENTCANReadIdResponseMessage : ResponseMessage
    {
        public ChannelId RelatedSENTChannelId { get; private set; }
        public uint CANId { get; private set; }
        public bool IsExtendedId { get; private set; }
        public bool IsCANFD { get; private set; }
        public bool BRS { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            RelatedSENTChannelId = (ChannelId) Data[0];
            var lastByte = Data[4];
            // Skip(1) drops the channel byte. Byte 4 is masked to its low five bits so that the
            // flag bits 7, 6 and 5 do not leak into CANId.
            var idDataWithoutFlags = Data
                .Skip(1)
                .Take(3)
                .Append(lastByte.GetMaskedData(0b11111))
                .ToArray();
            CANId = BitConverter.ToUInt32(idDataWithoutFlags, 0);
            IsExtendedId = lastByte.GetBit(7);
            IsCANFD = lastByte.GetBit(6);
            BRS = lastByte.GetBit(5);
        }
    }
}
