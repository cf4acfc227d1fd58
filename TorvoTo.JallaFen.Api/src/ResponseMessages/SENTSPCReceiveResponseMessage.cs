namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT SPC Reception command response
    /// </summary>
    public class SENTSPCReceiveResponseMessage : SENTChannelIdResponseMessage
    {
    }
}
