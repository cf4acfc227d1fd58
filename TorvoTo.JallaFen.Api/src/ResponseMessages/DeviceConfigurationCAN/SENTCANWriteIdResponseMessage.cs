/*
 * Reads the reply to a SENT-to-CAN identifier write, exposing only the SENT channel given in byte
 * 0 after base extraction.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    public class SENTCANWriteIdResponseMessage : ResponseMessage
    {
        public ChannelId RelatedSENTChannelId { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            RelatedSENTChannelId = (ChannelId) Data[0];
        }
    }
}
