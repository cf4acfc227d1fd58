namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Save Configuration send
    /// </summary>
    public class SENTSaveConfigurationResponseMessage : ResponseMessage
    {
    }
}
