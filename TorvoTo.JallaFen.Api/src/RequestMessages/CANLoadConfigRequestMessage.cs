/*
 * Asks a CAN channel to load its configuration, sending the channel byte.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class CANLoadConfigRequestMessage : CANChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.CANLoadConfig; }
    }
}
