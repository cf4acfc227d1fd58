/*
 * Reads a CAN channel's simple configuration, with the channel byte as payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class CANReadSimpleConfigRequestMessage : CANChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.CANReadSimpleConfig; }
    }
}
