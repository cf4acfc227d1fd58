/*
 * Encodes the transmit CAN id as four BitConverter bytes, masked to 29 bits, with no channel byte.
 * Three flags go in the last byte: bit 7 marks an extended id, bit 6 marks CAN FD and bit 5 marks
 * BRS.
 */
using System;
using System.Text;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    public class CANWriteTXIdRequestMessage : RequestMessage
    {
        public const byte cIsExtendedIdBit = 7;

        public const byte cIsCANFDBit = 6;

        public const byte cBRSBit = 5;

        public const byte cCANIdAdditionalDataByteMask = 0b00011111;

        public override MessageId Id => MessageId.CANWriteTXId;

        public uint CANTXId { get; set; }

        public bool IsExtendedId { get; set; }

        public bool IsCANFD { get; set; }

        public bool BRS { get; set; }

        protected override byte[] GetBytes()
        {
            var lIDData = CANTXId & 0x1FFFFFFFu;
            var lData = BitConverter.GetBytes(lIDData);
            if (IsExtendedId) lData[3] |= (1 << cIsExtendedIdBit);
            if (IsCANFD) lData[3] |= (1 << cIsCANFDBit);
            // On a little-endian host, id 0x123 gives 23 01 00 00. With all three flags set, byte
            // 3 becomes 0xE0, and the 29-bit mask keeps the id from reaching these flag bits.
            if (BRS) lData[3] |= (1 << cBRSBit);
            return lData;
        }
    }
}
