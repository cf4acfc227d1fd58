using System;
using System.Linq;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Response message class that forms the response to get CAN RX Id.
    /// </summary>
    public class CANReadRXIdResponseMessage : ResponseMessage
    {
        /// <summary>
        /// Gets the CAN RX Id.
        /// </summary>
        public uint CANRXId { get; private set; }

        /// <summary>
        /// Gets a value indicating if RxId is of extended type.
        /// If set, is an extended Id type.
        /// </summary>
        public bool IsExtendedId { get; private set; }

        /// <summary>
        /// Gets a value indicating if RxID is FDF frames type.
        /// If set to 1, CAN FD frames.
        /// If set to 0, the classic CAN frame is used.
        /// </summary>
        public bool IsCANFD { get; private set; }

        /// <inheritdoc cref="ExtractValues"/>
        protected override void ExtractValues()
        {
            base.ExtractValues();
            // Byte 3 holds the top bits of the id together with two flag bits.
            var b = this.Data[3];
            // Masking byte 3 with 0x1F keeps only its low five bits, so the id is 3 + 5 = 29 bits
            // wide and the flags stay out of it.
            var globData = this.Data.Take(3).Append(b.GetMaskedData(0x1F)).ToArray();

            // Read in machine byte order from the rebuilt four bytes, with byte 0 as the lowest
            // byte on little-endian machines.
            this.CANRXId = BitConverter.ToUInt32(globData, 0);
            // Bit 7 of byte 3 marks an extended id and bit 6 marks CAN FD; neither is part of
            // CANRXId.
            this.IsExtendedId = b.GetBit(7);
            this.IsCANFD = b.GetBit(6);
        }
    }
}
