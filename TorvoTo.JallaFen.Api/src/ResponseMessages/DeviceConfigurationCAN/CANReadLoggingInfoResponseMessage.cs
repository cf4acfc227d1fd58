using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Response message class that forms the response to get CAN logging status.
    /// </summary>
    public class CANReadLoggingInfoResponseMessage : CANChannelIdResponseMessage
    {
        /// <summary>
        /// Gets the logging enabled state.
        /// </summary>
        public bool LoggingEnabled { get; private set; }

        /// <inheritdoc cref="ExtractValues"/>
        protected override void ExtractValues()
        {
            base.ExtractValues();
            // Byte 0 is handled by the channel id base class; bit 0 of byte 1 is the logging flag.
            this.LoggingEnabled = this.Data[1].GetBit(0);
        }
    }
}
