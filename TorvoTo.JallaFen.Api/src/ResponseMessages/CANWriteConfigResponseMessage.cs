namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Write Configuration command response
    /// </summary>
    public class CANWriteConfigResponseMessage : CANChannelIdResponseMessage
    {
    }
}
