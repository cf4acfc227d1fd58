/*
 * Reads a CAN channel's logging info, with the channel byte as payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class CANReadLoggingInfoRequestMessage : CANChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.CANReadLoggingInfo; }
    }
}
