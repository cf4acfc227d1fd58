/*
 * Reads the ETH port, sent as a bare ID, empty payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class ETHReadPortRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.ETHReadPort; }
    }
}
