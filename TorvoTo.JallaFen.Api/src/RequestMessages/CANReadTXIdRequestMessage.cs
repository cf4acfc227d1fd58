/*
 * Requests the CAN TX ID, sent as a bare ID without payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class CANReadTXIdRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.CANReadTXId; }
    }
}
