/*
 * Builds the nine-byte payload of a CAN configuration write that gives bit timing as raw segment,
 * prescaler and SJW values instead of baud rate selections. GetBytes writes six arbitration bytes,
 * then either three data-phase bytes for CANFD or three zero bytes for other protocols, so the
 * length is nine either way. Each timing value passes through Clamp when set and is sent as the
 * value minus one. The protocol and flag bit positions and the arbitration SJW mask come from
 * CANWriteConfigRequestMessage, so both messages share that layout.
 */
using TorvoTo.JallaFen.Api.Misc;
using System.Linq;
using static TorvoTo.JallaFen.Api.Utils.Extensions;

namespace TorvoTo.JallaFen.Api.RequestMessages.CANCommunicationControl
{
    public class CANWriteConfigTimeQuantaRequestMessage : CANChannelIdRequestMessage
    {
        public override MessageId Id => MessageId.CANWriteConfigTimeQuanta;

        public bool WriteConfigToEEPROMImmediately { get; set; }

        public CANProtocolType ProtocolType { get; set; }
        public bool AutoStart { get; set; } = false;
        public bool SilentMode { get; set; } = false;

        /// <summary>
        /// Segment 1 and the prescaler are ushort so that 256 can be held; after subtracting one,
        /// the range 1 to 256 maps onto a full byte from 0 to 255.
        /// </summary>
        public ushort ArbitrationTimeSegment1 { get => internalArbitrationTimeSegment1; set => internalArbitrationTimeSegment1 = value.Clamp((ushort)1, (ushort)256); }
        public byte ArbitrationTimeSegment2 { get => internalArbitrationTimeSegment2; set => internalArbitrationTimeSegment2 = value.Clamp((byte)1, (byte)128); }
        public ushort ArbitrationPrescaler { get => internalArbitrationPrescaler; set => internalArbitrationPrescaler = value.Clamp((ushort)1, (ushort)256); }
        public byte ArbitrationSJW { get => internalArbitrationSJW; set => internalArbitrationSJW = value.Clamp((byte)1, (byte)128); }

        public byte DataTimeSegment1 { get => internalDataTimeSegment1; set => internalDataTimeSegment1 = value.Clamp((byte)1, (byte)32); }
        public byte DataTimeSegment2 { get => internalDataTimeSegment2; set => internalDataTimeSegment2 = value.Clamp((byte)1, (byte)16); }
        public byte DataPrescaler { get => internalDataPrescaler; set => internalDataPrescaler = value.Clamp((byte)1, (byte)32); }
        public byte DataSJW { get => internalDataSJW; set => internalDataSJW = value.Clamp((byte)1, (byte)16); }

        protected override byte[] GetBytes()
        {
            // Byte order: the channel id with the EEPROM flag, the protocol and mode flags, then
            // arbitration segment 1, segment 2, prescaler and SJW.
            byte[] returnValue = new[] { GetCANChannelIdWithWriteEEPROM(), GetProtocolAutoStartSilentMode(), GetArbitrationTimeSegment1(), GetArbitrationTimeSegment2(), GetArbitrationPrescaler(), GetArbitrationSJW() };

            if (ProtocolType == CANProtocolType.CANFD)
            {
                // Appends data segment 1, the combined data segment 2 and SJW byte, and the data
                // prescaler as bytes 6 to 8.
                returnValue = returnValue.Concat(new[] { GetDataTimeSegment1(), GetDataTimeSegment2AndSJW(), GetDataPrescaler() }).ToArray();
            }
            else
            {
                // just add zeros (Protocol was chosen to be CAN only)
                returnValue = returnValue.Concat(Enumerable.Repeat((byte)0, 3)).ToArray();
            }

            return returnValue;
        }

        public CANWriteConfigTimeQuantaRequestMessage()
        {
            // Every timing value starts at 1 because the backing fields default to zero, and the
            // minus-one encoding would turn zero into 255.
            ArbitrationTimeSegment1 = 1;
            ArbitrationTimeSegment2 = 1;
            ArbitrationPrescaler = 1;
            ArbitrationSJW = 1;

            DataTimeSegment1 = 1;
            DataTimeSegment2 = 1;
            DataPrescaler = 1;
            DataSJW = 1;

            WriteConfigToEEPROMImmediately = false;
        }

        #region private members
        private ushort internalArbitrationTimeSegment1;
        private byte internalArbitrationTimeSegment2;
        private ushort internalArbitrationPrescaler;
        private byte internalArbitrationSJW;

        private byte internalDataTimeSegment1;
        private byte internalDataTimeSegment2;
        private byte internalDataPrescaler;
        private byte internalDataSJW;

        /// <summary>
        /// Data segment 1 and the prescaler keep five bits (0 to 31 after subtracting one) and data
        /// segment 2 keeps four bits, matching their Clamp upper bounds of 32 and 16.
        /// </summary>
        public const byte cArbitrationTimeSegment2Mask = 0x7F;

        public const byte cDataTimeSegment1Mask = 0x1F;
        public const byte cDataTimeSegment2Mask = 0x0F;
        public const byte cDataPrescalerMask = 0x1F;

        private byte GetCANChannelIdWithWriteEEPROM()
        {
            byte returnValue = (byte)CANChannelId;
            if (WriteConfigToEEPROMImmediately)
                returnValue |= 0x80;
            return returnValue;
        }

        private byte GetProtocolAutoStartSilentMode()
        {
            byte returnValue = 0;
            // Unlike the baud rate message, this byte leaves the low nibble zero, since no sample
            // point is sent.
            returnValue |= ((byte)ProtocolType).ShiftWithMask(CANWriteConfigRequestMessage.cProtocolMask);

            if (AutoStart)
                returnValue |= (byte)(1 << CANWriteConfigRequestMessage.cAutoStartBit);
            if (SilentMode)
                returnValue |= (byte)(1 << CANWriteConfigRequestMessage.cSilentModeBit);

            return returnValue;
        }

        private byte GetArbitrationTimeSegment1()
        {
            // No mask is applied, because the Clamp range of 1 to 256 minus one already fits one
            // byte: 256 is sent as 0xFF and 1 as 0x00.
            return (byte)(ArbitrationTimeSegment1 - 1);
        }

        private byte GetArbitrationTimeSegment2()
        {
            byte returnValue = 0;
            returnValue |= ((byte)(ArbitrationTimeSegment2 - 1)).ShiftWithMask(cArbitrationTimeSegment2Mask);
            return returnValue;
        }

        private byte GetArbitrationPrescaler()
        {
            return (byte)(ArbitrationPrescaler - 1);
        }

        private byte GetArbitrationSJW()
        {
            byte returnValue = 0;
            // Reuses the arbitration SJW mask 0x7F from the baud rate message, so 128 is sent as
            // 127.
            returnValue |= ((byte)(ArbitrationSJW - 1)).ShiftWithMask(CANWriteConfigRequestMessage.cArbitrationSJWMask);
            return returnValue;
        }

        private byte GetDataTimeSegment1()
        {
            byte returnValue = 0;
            // Each data helper also returns zero for protocols other than CANFD, which matches the
            // zero padding in GetBytes.
            if (ProtocolType == CANProtocolType.CANFD)
                returnValue |= ((byte)(DataTimeSegment1 - 1)).ShiftWithMask(cDataTimeSegment1Mask);
            return returnValue;
        }

        private byte GetDataTimeSegment2AndSJW()
        {
            byte returnValue = 0;

            if (ProtocolType == CANProtocolType.CANFD)
            {
                // The data SJW minus one goes under the upper nibble mask 0xF0 and data segment 2
                // minus one under the lower mask 0x0F; with both set to 16, each part is 15.
                returnValue |= ((byte)(DataSJW - 1)).ShiftWithMask(0xF0);
                returnValue |= ((byte)(DataTimeSegment2 - 1)).ShiftWithMask(cDataTimeSegment2Mask);
            }

            return returnValue;
        }

        private byte GetDataPrescaler()
        {
            byte returnValue = 0;
            if (ProtocolType == CANProtocolType.CANFD)
                returnValue |= ((byte)(DataPrescaler - 1)).ShiftWithMask(cDataPrescalerMask);
            return returnValue;
        }

        #endregion

    }
}
