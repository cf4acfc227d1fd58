namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Stop command response
    /// </summary>
    public class SENTStopResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
