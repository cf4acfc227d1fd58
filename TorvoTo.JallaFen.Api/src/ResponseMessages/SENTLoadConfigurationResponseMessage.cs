namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT Load Configuration send
    /// </summary>
    public class SENTLoadConfigurationResponseMessage : ResponseMessage
    {
    }
}
