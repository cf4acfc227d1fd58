/*
 * Asks for an ADC value read, sending only its ID with no payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class ADCReadValueRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.ADCReadValue; }
    }
}
