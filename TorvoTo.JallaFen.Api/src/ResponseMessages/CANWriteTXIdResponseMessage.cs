namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Write TX ID send
    /// </summary>
    public class CANWriteTXIdResponseMessage : ResponseMessage
    {
    }
}
