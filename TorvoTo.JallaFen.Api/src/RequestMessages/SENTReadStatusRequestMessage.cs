/*
 * Requests the SENT status, sent as a bare ID with no payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTReadStatusRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.SENTReadStatus; }
    }
}
