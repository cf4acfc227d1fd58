/*
 * Stops playback on one SENT channel, sending that channel's header byte.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTStopPlaybackRequestMessage : SENTChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.SENTStopPlayback; }
    }
}
