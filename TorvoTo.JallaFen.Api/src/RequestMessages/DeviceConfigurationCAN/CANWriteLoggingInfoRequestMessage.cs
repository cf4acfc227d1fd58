/*
 * Builds a two-byte payload: the channel id, then a flag byte whose bit 0 is LoggingEnabled.
 * Unlike its siblings, it writes the channel byte itself instead of calling base.GetBytes().
 */
namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    public class CANWriteLoggingInfoRequestMessage : CANChannelIdRequestMessage
    {
        public const byte cLoggingEnabledBit = 0;

        public override MessageId Id => MessageId.CANWriteLoggingInfo;

        public bool LoggingEnabled { get; set; }

        protected override byte[] GetBytes()
        {
            byte lByte = 0;
            if (LoggingEnabled) lByte |= 1 << cLoggingEnabledBit;
            return new byte[] { (byte)CANChannelId, lByte };
        }
    }
}
