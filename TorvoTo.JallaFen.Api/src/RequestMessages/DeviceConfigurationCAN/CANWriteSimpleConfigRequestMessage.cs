/*
 * Builds the simple CAN channel configuration payload from three parts: a channel byte whose bit 7
 * requests an immediate EEPROM save, a config byte holding the protocol type and arbitration
 * sample point, and an arbitration baud-rate byte. Plain CAN uses just these three bytes, while
 * any other protocol adds a data baud-rate byte and a data sample-point byte. Each field goes
 * through ConvertToProtocolValue and then ShiftWithMask with its mask constant.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    public class CANWriteSimpleConfigRequestMessage : CANChannelIdRequestMessage
    {
        public const byte cCANProtocolMask = 0b1100_0000;

        public const byte cCANArbitrationSamplePointMask = 15;

        public const byte cCANArbitrationBaudRateMask = 7;

        public const byte cCANDataSamplePointMask = 15;

        public const byte cCANDataBaudRateMask = 0b0111_0000;
        
        public override MessageId Id => MessageId.CANWriteSimpleConfig;

        public bool WriteConfigToEEPROMImmediately { get; set; } = false;

        public CANProtocolType ProtocolType { get; set; }

        public SamplePoint ArbitrationSamplePoint { get; set; }

        public CANDeviceArbitrationBaudRate ArbitrationBaudRate { get; set; }

        public SamplePoint? DataSamplePoint { get; set; }

        public CANDeviceDataBaudRate? DataBaudRate { get; set; }

        protected override byte[] GetBytes()
        {
            // This byte is built here rather than through base.GetBytes(). A channel id that used
            // bit 7 would collide with the save flag.
            byte lChannelIdData = (byte)CANChannelId;

            if (WriteConfigToEEPROMImmediately)
                lChannelIdData |= 0b10000000; // Set Bit 7

            byte lConfigData = 0;

            // The protocol mask covers bits 6 and 7 and the arbitration sample-point mask covers
            // bits 0 to 3, so the two fields share this byte without overlapping.
            lConfigData |= ((byte)ProtocolType).ShiftWithMask(cCANProtocolMask);
            lConfigData |= ArbitrationSamplePoint.ConvertToProtocolValue().ShiftWithMask(cCANArbitrationSamplePointMask);
            byte lBaudRateData = 0;
            lBaudRateData |= ArbitrationBaudRate.ConvertToProtocolValue().ShiftWithMask(cCANArbitrationBaudRateMask);
            // Plain CAN returns 3 bytes here. DataBaudRate and DataSamplePoint are ignored even if
            // they are set.
            if (ProtocolType == CANProtocolType.CAN)
                return new byte[] { lChannelIdData, lConfigData, lBaudRateData };

            byte lBaudRateDataData = 0;
            // A null data-phase value falls back to EnumUtils.GetDefaultValue, so a non-CAN
            // protocol always yields 5 bytes. The data baud rate sits in bits 4 to 6 of its own
            // byte, and the data sample point in bits 0 to 3 of the next byte.
            var lDataBaudRate = DataBaudRate ?? EnumUtils.GetDefaultValue<CANDeviceDataBaudRate>();
            lBaudRateDataData |= lDataBaudRate.ConvertToProtocolValue().ShiftWithMask(cCANDataBaudRateMask);

            byte lSamplePointData = 0;
            var lDataSamplePoint = DataSamplePoint ?? EnumUtils.GetDefaultValue<SamplePoint>();
            lSamplePointData |= lDataSamplePoint.ConvertToProtocolValue().ShiftWithMask(cCANDataSamplePointMask);
            return new byte[] { lChannelIdData, lConfigData, lBaudRateData, lBaudRateDataData, lSamplePointData };
        }
    }
}
