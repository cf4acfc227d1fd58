/*
 * Reads a SENT channel's configuration, with the channel header byte as payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class SENTReadCfgRequestMessage : SENTChannelIdRequestMessage
    {
        public override MessageId Id { get => MessageId.SENTReadCfg; }
    }
}
