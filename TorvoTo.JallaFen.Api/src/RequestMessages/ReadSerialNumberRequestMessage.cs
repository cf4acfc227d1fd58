/*
 * Requests the serial number, sent as a bare ID, empty payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class ReadSerialNumberRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.ReadSN; }
    }
}
