/*
 * Requests a CAN channel's timestamp, with the channel byte as payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class CANGetTimestampRequestMessage : CANChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.CANGetTimestamp; }
    }
}
