/*
 * Requests the CAN RX ID, sent as a bare ID without payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class CANReadRXIdRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.CANReadRXId; }
    }
}
