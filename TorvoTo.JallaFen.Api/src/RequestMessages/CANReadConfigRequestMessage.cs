/*
 * Reads a CAN channel's configuration, with the channel byte as payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class CANReadConfigRequestMessage : CANChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.CANReadConfig; }
    }
}
