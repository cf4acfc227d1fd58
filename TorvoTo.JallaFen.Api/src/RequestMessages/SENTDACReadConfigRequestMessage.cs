/*
 * Reads the SENT DAC configuration of one analogue output channel, sent as its header byte.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTDACReadConfigRequestMessage : AnalogueOutputChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.SENTDACReadConfig; }
    }
}
