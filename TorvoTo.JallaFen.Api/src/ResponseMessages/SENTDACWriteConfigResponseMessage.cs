namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT DAC Write Configuration command response
    /// </summary>
    public class SENTDACWriteConfigResponseMessage : AnalogueOutputChannelIdResponseMessage
    {
    }
}
