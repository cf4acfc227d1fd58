namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Echo Configuration command response
    /// </summary>
    public class CANEchoConfigResponseMessage : CANChannelIdResponseMessage
    {
    }
}
