namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a CAN Toggle Lock send
    /// </summary>
    public class CANWriteLockToggleResponseMessage : ResponseMessage
    {
    }
}
