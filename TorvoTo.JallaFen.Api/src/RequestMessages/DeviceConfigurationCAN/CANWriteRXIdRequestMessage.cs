/*
 * Encodes the receive CAN id as four BitConverter bytes, with no channel byte. The id is masked to
 * 29 bits so the top three bits of the last byte are free for flags: bit 7 marks an extended id
 * and bit 6 marks CAN FD.
 */
using System;
using System.Text;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    public class CANWriteRXIdRequestMessage : RequestMessage
    {
        public const byte cIsExtendedIdBit = 7;

        public const byte cIsCANFDBit = 6;

        public const byte cCANIdAdditionalDataByteMask = 0b00011111;

        public override MessageId Id => MessageId.CANWriteRXId;

        public uint CANRXId { get; set; }

        public bool IsExtendedId { get; set; }

        public bool IsCANFD { get; set; }


        protected override byte[] GetBytes()
        {
            // On a little-endian host, 0xFFFFFFFF masks to 0x1FFFFFFF, so byte 3 is 0x1F before
            // the flags; with both flags set it becomes 0xDF.
            var lIDData = CANRXId & 0x1FFFFFFFu;
            var lData = BitConverter.GetBytes(lIDData);
            if (IsExtendedId) lData[3] |= (1 << cIsExtendedIdBit);
            if (IsCANFD) lData[3] |= (1 << cIsCANFDBit);
            return lData;
        }
    }
}
