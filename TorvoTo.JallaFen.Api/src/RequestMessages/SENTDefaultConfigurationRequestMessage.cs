/*
 * Requests the SENT default configuration, sent as a bare ID, no payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTDefaultConfigurationRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.SENTDefaultConfiguration; }
    }
}
