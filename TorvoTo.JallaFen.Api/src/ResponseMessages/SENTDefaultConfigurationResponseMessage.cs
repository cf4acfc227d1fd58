namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Default Configuration send
    /// </summary>
    public class SENTDefaultConfigurationResponseMessage : ResponseMessage
    {
    }
}
