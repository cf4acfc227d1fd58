namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a Start Channel command response
    /// </summary>
    public class CANStartChannelResponseMessage : CANChannelIdResponseMessage
    {
    }
}
