namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a SENT DAC Write Limit command response
    /// </summary>
    public class SENTDACWriteLimitResponseMessage : AnalogueOutputChannelIdResponseMessage
    {
    }
}
