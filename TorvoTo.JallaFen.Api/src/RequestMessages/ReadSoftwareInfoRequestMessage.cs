/*
 * Requests software info, sent as a bare ID with empty payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class ReadSoftwareInfoRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.ReadSWInfo; }
    }
}
