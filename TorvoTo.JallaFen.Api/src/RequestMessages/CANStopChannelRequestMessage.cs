/*
 * Stops one CAN channel, sending that channel's byte as the payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class CANStopChannelRequestMessage : CANChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.CANStopChannel; }
    }
}
