namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Send Fast message command response
    /// </summary>
    public class SENTSendFastResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
