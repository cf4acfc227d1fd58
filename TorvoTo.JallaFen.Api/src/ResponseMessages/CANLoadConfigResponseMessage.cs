namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Load Configuration command response
    /// </summary>
    public class CANLoadConfigResponseMessage : CANChannelIdResponseMessage
    {
    }
}
