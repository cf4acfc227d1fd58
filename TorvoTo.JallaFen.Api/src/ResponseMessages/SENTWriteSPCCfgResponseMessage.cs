namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Write SPC Config command response
    /// </summary>
    public class SENTWriteSPCCfgResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
