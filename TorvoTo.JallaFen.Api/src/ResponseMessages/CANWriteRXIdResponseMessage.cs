namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Write RX ID send
    /// </summary>
    public class CANWriteRXIdResponseMessage : ResponseMessage
    {
    }
}
