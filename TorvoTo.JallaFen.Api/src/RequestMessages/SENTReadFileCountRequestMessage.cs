/*
 * Requests the SENT file count, sent as a bare ID, no payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTReadFileCountRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.SENTReadFileCount; }
    }
}
