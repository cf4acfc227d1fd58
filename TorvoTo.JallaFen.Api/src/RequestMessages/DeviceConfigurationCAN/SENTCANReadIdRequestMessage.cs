/*
 * Sends a one-byte payload holding the SENT channel id cast to a byte, with no other parameters.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    public class SENTCANReadIdRequestMessage : RequestMessage
    {
        public override MessageId Id => MessageId.SENTCANReadId;

        public ChannelId RelatedSENTChannelId { get; set; }

        protected override byte[] GetBytes()
        {
            return new byte[]
            {
                (byte) RelatedSENTChannelId
            };
        }
    }
}
