namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Stop Playback command response
    /// </summary>
    public class SENTStopPlaybackResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
