namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Write Rolling Counter Config command response
    /// </summary>
    public class SENTRollingCounterConfigResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
