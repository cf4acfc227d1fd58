/*
 * Decodes the CAN transmit identifier. Bytes 0–3 form a UInt32 in machine byte order once byte 3
 * is masked to its low five bits. The extended-ID, CANFD and BRS flags are read separately from
 * bits 7, 6 and 5 of that byte.
 */
using System;
using System.Linq;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    public class CANReadTXIdResponseMessage : ResponseMessage
    {
        public uint CANTXId { get; private set; }
        public bool IsExtendedId { get; private set; }
        public bool IsCANFD { get; private set; }
        public bool BRS { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            var lastByte = Data[3];
            // Example: the bytes 0x01, 0x02, 0x03, 0xE4 become 0x01, 0x02, 0x03, 0x04 before
            // conversion, giving 0x04030201 on a little-endian machine.
            var idDataWithoutFlags = Data
                .Take(3)
                .Append(lastByte.GetMaskedData(0b11111))
                .ToArray();
            CANTXId = BitConverter.ToUInt32(idDataWithoutFlags, 0);
            IsExtendedId = lastByte.GetBit(7);
            IsCANFD = lastByte.GetBit(6);
            BRS = lastByte.GetBit(5);
        }
    }
}
