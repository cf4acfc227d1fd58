/*
 * Asks to save the SENT configuration, sent as a bare ID, no payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTSaveConfigurationRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.SENTSaveConfiguration; }
    }
}
