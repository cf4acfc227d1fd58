/*
 * Asks to load the SENT configuration, sent as a bare ID, no payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTLoadConfigurationRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.SENTLoadConfiguration; }
    }
}
