/*
 * Encodes a CAN id for a SENT channel as five bytes. The id is masked to 29 bits and written as
 * four BitConverter bytes, and the last of these carries flags at bit 7 (extended id), bit 6 (CAN
 * FD) and bit 5 (BRS). The channel byte is placed before them.
 */
using System;
using System.Linq;
using System.Text;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    public class SENTCANWriteIdRequestMessage : RequestMessage
    {
        public const byte cIsExtendedIdBit = 7;

        public const byte cIsCANFDBit = 6;

        public const byte cBRSBit = 5;

        public const byte cCANIdAdditionalDataByteMask = 0b00011111;

        public override MessageId Id => MessageId.SENTCANWriteId;

        public ChannelId RelatedSENTChannelId { get; set; }

        public uint CANId { get; set; }

        public bool IsExtendedId { get; set; }

        public bool IsCANFD { get; set; }

        public bool BRS { get; set; }

        protected override byte[] GetBytes()
        {
            var lIDData = CANId & 0x1FFFFFFFu;
            var lData = BitConverter.GetBytes(lIDData);
            if (IsExtendedId) lData[3] |= (1 << cIsExtendedIdBit);
            if (IsCANFD) lData[3] |= (1 << cIsCANFDBit);
            if (BRS) lData[3] |= (1 << cBRSBit);
            // On a little-endian host, a channel whose byte value is 2 with id 0x18FF0001 and the
            // extended flag set gives 02 01 00 FF 98, because 0x18 OR 0x80 is 0x98.
            return lData.Prepend((byte) RelatedSENTChannelId).ToArray();
        }
    }
}
