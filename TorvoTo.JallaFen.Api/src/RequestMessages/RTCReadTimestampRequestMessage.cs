/*
 * Reads the RTC timestamp, sent as a bare ID with empty payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class RTCReadTimestampRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.RTCReadTimestamp; }
    }
}
