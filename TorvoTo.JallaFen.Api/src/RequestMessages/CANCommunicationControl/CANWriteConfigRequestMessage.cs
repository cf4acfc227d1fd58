/*
 * Builds the six-byte payload of a CAN configuration write request from its properties. GetBytes
 * calls one private helper per byte, in a fixed order: the channel id with the EEPROM flag, the
 * protocol and mode flags with the arbitration sample point, the arbitration baud rate, the
 * arbitration SJW, the data baud rate with the data SJW, and the data sample point. The two
 * data-phase bytes are filled only for CANFD and stay zero for other protocols. SJW values pass
 * through Clamp when set and are sent minus one.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using static TorvoTo.JallaFen.Api.Utils.Extensions;

namespace TorvoTo.JallaFen.Api.RequestMessages.CANCommunicationControl
{
    public class CANWriteConfigRequestMessage : CANChannelIdRequestMessage
    {
        public override MessageId Id => MessageId.CANWriteConfig;

        public bool WriteConfigToEEPROMImmediately { get; set; }

        public CANProtocolType ProtocolType { get; set; }
        public bool AutoStart { get; set; } = false;
        public bool SilentMode { get; set; } = false;

        public SamplePoint ArbitrationSamplePoint { get; set; }
        public CANDeviceArbitrationBaudRate ArbitrationBaudRate { get; set; }
        /// <summary>
        /// Sent as the value minus one under cArbitrationSJWMask, so 1 becomes 0 and 128 becomes
        /// 127.
        /// </summary>
        public byte ArbitrationSJW { get => internalArbitrationSJW; set => internalArbitrationSJW = value.Clamp((byte)1, (byte)128); }

        public SamplePoint DataSamplePoint { get; set; }

        public CANDeviceDataBaudRate DataBaudRate { get; set; }
        public byte DataSJW { get => internalDataSJW; set => internalDataSJW = value.Clamp((byte)1, (byte)16); }

        protected override byte[] GetBytes() => new[] { GetCANChannelIdWithWriteEEPROM(), GetProtocolAutoStartSilentMode(), GetArbitrationConfigurationFlags(), GetArbitrationSJW(), GetDataConfigurationFlags(), GetDataSJW() };

        public CANWriteConfigRequestMessage()
        {
            // The backing fields start at zero. Setting both SJW values here stops the minus-one
            // encoding from starting at (byte)(0 - 1), which is 255.
            ArbitrationSJW = 1;
            DataSJW = 1;

            WriteConfigToEEPROMImmediately = false;
        }

        #region private members
        private byte internalArbitrationSJW;
        private byte internalDataSJW;

        /// <summary>
        /// Layout of byte 1: the protocol in the top two bits, AutoStart at bit 5 (0x20),
        /// SilentMode at bit 4 (0x10) and the arbitration sample point in the low nibble. The time
        /// quanta message reuses these constants.
        /// </summary>
        public const byte cAutoStartBit = 5;
        public const byte cSilentModeBit = 4;
        public const byte cProtocolMask = 0xC0;

        public const byte cArbitrationSamplePointMask = 0x0F;
        public const byte cArbitrationBaudRateMask = 0x07;
        public const byte cArbitrationSJWMask = 0x7F;

        public const byte cDataSamplePointMask = 0x0F;
        /// <summary>
        /// Layout of byte 4: the data baud rate under 0x70 and the data SJW minus one under 0x0F,
        /// so a data SJW of 16 is sent as 15.
        /// </summary>
        public const byte cDataBaudRateMask = 0x70;
        public const byte cDataSJWMask = 0x0F;

        private byte GetCANChannelIdWithWriteEEPROM()
        {
            byte returnValue = (byte)CANChannelId;
            // Bit 7 marks the EEPROM write, so channel 2 with the flag set gives 0x82.
            if (WriteConfigToEEPROMImmediately)
                returnValue |= 0x80;
            return returnValue;
        }

        private byte GetProtocolAutoStartSilentMode()
        {
            byte returnValue = 0;
            // The protocol goes under the top-two-bit mask, and AutoStart plus SilentMode together
            // add 0x30.
            returnValue |= ((byte)ProtocolType).ShiftWithMask(cProtocolMask);

            if (AutoStart)
                returnValue |= (byte)(1 << cAutoStartBit);
            if (SilentMode)
                returnValue |= (byte)(1 << cSilentModeBit);

            returnValue |= Extensions.ConvertToProtocolValue(ArbitrationSamplePoint).ShiftWithMask(cArbitrationSamplePointMask);

            return returnValue;
        }

        private byte GetArbitrationConfigurationFlags()
        {
            byte returnValue = 0;
            returnValue |= Extensions.ConvertToProtocolValue(ArbitrationBaudRate).ShiftWithMask(cArbitrationBaudRateMask);

            return returnValue;
        }
        private byte GetArbitrationSJW()
        {
            byte returnValue = 0;
            returnValue |= ((byte)(ArbitrationSJW - 1)).ShiftWithMask(cArbitrationSJWMask);
            return returnValue;
        }

        private byte GetDataConfigurationFlags()
        {
            byte returnValue = 0;

            if (ProtocolType == CANProtocolType.CANFD)
            {
                returnValue |= Extensions.ConvertToProtocolValue(DataBaudRate).ShiftWithMask(cDataBaudRateMask);
                returnValue |= ((byte)(DataSJW - 1)).ShiftWithMask(cDataSJWMask);
            }

            return returnValue;
        }

        private byte GetDataSJW()
        {
            byte returnValue = 0;
            if (ProtocolType == CANProtocolType.CANFD)
                returnValue |= Extensions.ConvertToProtocolValue(DataSamplePoint).ShiftWithMask(cDataSamplePointMask);

            return returnValue;
        }

        #endregion

    }
}
