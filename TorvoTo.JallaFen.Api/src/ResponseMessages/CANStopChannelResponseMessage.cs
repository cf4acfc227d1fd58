namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a Stop Channel command response
    /// </summary>
    public class CANStopChannelResponseMessage : CANChannelIdResponseMessage
    {
    }
}
