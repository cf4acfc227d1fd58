using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// A response a to a Send Message command response
    /// </summary>
    public class CANSendMessageResponseMessage : CANChannelIdResponseMessage
    {
    }
}
