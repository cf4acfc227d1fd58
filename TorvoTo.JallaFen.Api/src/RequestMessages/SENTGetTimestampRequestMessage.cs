/*
 * Requests a SENT channel's timestamp, with the channel header byte as payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTGetTimestampRequestMessage : SENTChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.SENTGetTimestamp; }
    }
}
