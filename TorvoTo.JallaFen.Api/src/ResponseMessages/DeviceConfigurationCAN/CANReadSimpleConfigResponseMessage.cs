using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Response message class that forms the response to get CAN simple configuration.
    /// </summary>
    public class CANReadSimpleConfigResponseMessage : CANChannelIdResponseMessage
    {
        /// <summary>
        /// Gets the protocol type.
        /// </summary>
        public CANProtocolType ProtocolType { get; private set; }

        /// <summary>
        /// Gets the sample point for arbitration phase.
        /// </summary>
        public SamplePoint ArbitrationSamplePoint { get; private set; }

        /// <summary>
        /// Gets the baud rate for arbitration phase.
        /// </summary>
        public CANDeviceArbitrationBaudRate ArbitrationBaudRate { get; private set; }

        /// <summary>
        /// Gets the sample point for data phase.
        /// </summary>
        public SamplePoint? DataSamplePoint { get; private set; }

        /// <summary>
        /// Gets the baud rate for data phase.
        /// </summary>
        public CANDeviceDataBaudRate? DataBaudRate { get; private set; }

        /// <inheritdoc cref="ExtractValues"/>
        protected override void ExtractValues()
        {
            base.ExtractValues();
            // Byte 0 is the channel id read by the base class; byte 1 holds the protocol type in
            // its top two bits and the arbitration sample point in its low four.
            var b1 = this.Data[1];
            this.ProtocolType = (CANProtocolType)b1.GetMaskedData(0xC0);
            this.ArbitrationSamplePoint = b1.GetMaskedData(0xF).ConvertFromProtocolValue<SamplePoint>();
            // Only the low three bits of byte 2 hold the arbitration baud rate code.
            this.ArbitrationBaudRate =
                this.Data[2].GetMaskedData(0x7).ConvertFromProtocolValue<CANDeviceArbitrationBaudRate>();

            // Non-FD protocols have no data phase, so DataBaudRate and DataSamplePoint stay null
            // and bytes 3 and 4 are never read.
            if (this.ProtocolType != CANProtocolType.CANFD) return;

            // The data baud rate sits in bits 4 to 6 of byte 3 under mask 0x70, and the data
            // sample point in the low four bits of byte 4.
            this.DataBaudRate = this.Data[3].GetMaskedData(0x70).ConvertFromProtocolValue<CANDeviceDataBaudRate>();
            this.DataSamplePoint = this.Data[4].GetMaskedData(0xF).ConvertFromProtocolValue<SamplePoint>();
        }
    }
}
