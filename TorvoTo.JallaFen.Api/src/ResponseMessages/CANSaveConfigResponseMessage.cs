namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Save Configuration command response
    /// </summary>
    public class CANSaveConfigResponseMessage : CANChannelIdResponseMessage
    {
    }
}
