namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a Restart command response
    /// </summary>
    public class RestartResponseMessage : ResponseMessage
    {
    }
}
