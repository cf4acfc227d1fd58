/*
 * Asks a CAN channel to save its configuration, sending the channel byte.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class CANSaveConfigRequestMessage : CANChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.CANSaveConfig; }
    }
}
