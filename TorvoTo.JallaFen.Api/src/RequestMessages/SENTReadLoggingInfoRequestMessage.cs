/*
 * Reads a SENT channel's logging info, with the channel header byte as payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTReadLoggingInfoRequestMessage : SENTChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.SENTReadLoggingInfo; }
    }
}
