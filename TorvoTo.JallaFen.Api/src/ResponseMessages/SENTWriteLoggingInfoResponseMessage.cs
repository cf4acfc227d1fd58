namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Write Logging Info command response
    /// </summary>
    public class SENTWriteLoggingInfoResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
