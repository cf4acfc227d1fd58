/*
 * Reads the ETH MAC address, sent as a bare ID, empty payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class ETHReadMACAddressRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.ETHReadMACAddress; }
    }
}
