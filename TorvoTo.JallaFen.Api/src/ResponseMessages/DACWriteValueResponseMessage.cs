namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a message sent due to a DAC Write Value command response
    /// </summary>
    public class DACWriteValueResponseMessage : AnalogueOutputChannelIdResponseMessage
    {
    }
}
