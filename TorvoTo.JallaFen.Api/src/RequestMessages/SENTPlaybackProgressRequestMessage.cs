/*
 * Requests SENT playback progress, sent as a bare ID, no payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTPlaybackProgressRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.SENTPlaybackProgress; }
    }
}
