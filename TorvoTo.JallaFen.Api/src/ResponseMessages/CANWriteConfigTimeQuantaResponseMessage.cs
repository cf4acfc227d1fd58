namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Write Config Time Quanta command response
    /// </summary>
    public class CANWriteConfigTimeQuantaResponseMessage : CANChannelIdResponseMessage
    {
    }
}
