namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Write Config command response
    /// </summary>
    public class SENTWriteCfgResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
