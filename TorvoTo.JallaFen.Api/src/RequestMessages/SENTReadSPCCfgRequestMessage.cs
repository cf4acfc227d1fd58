/*
 * Reads a SENT channel's SPC configuration, with the channel header byte as payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTReadSPCCfgRequestMessage : SENTChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.SENTReadSPCCfg; }
    }
}
