namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a Restart Boot command response
    /// </summary>
    public class RestartBootResponseMessage : ResponseMessage
    {
    }
}
