namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Write Logging Info command response
    /// </summary>
    public class CANWriteLoggingInfoResponseMessage : CANChannelIdResponseMessage
    {
    }
}
