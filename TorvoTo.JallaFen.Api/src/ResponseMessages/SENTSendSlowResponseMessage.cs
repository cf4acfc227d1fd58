namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Send Slow message command response
    /// </summary>
    public class SENTSendSlowResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
