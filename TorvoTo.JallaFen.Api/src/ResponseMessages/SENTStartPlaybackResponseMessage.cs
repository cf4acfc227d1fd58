namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Start Playback command response
    /// </summary>
    public class SENTStartPlaybackResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
