/*
 * Reads the ETH default gateway, sent as a bare ID, empty payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class ETHReadDefaultGatewayRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.ETHReadDefaultGW; }
    }
}
