/*
 * Requests the CAN status, sent as a bare ID without payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class CANReadStatusRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.CANReadStatus; }
    }
}
