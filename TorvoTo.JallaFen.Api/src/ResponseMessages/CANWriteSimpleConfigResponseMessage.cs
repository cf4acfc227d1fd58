namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Write Simple Configuration command response
    /// </summary>
    public class CANWriteSimpleConfigResponseMessage : CANChannelIdResponseMessage
    {
    }
}
