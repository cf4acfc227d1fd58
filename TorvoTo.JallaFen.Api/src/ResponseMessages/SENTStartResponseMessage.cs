namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Start Reception command response
    /// </summary>
    public class SENTStartResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
