/*
 * Reads the ETH IP address, sent as a bare ID, empty payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class ETHReadIPAddressRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.ETHReadIPAddress; }
    }
}
