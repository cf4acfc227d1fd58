namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Default Configuration command response
    /// </summary>
    public class CANDefaultConfigResponseMessage : CANChannelIdResponseMessage
    {
    }
}
