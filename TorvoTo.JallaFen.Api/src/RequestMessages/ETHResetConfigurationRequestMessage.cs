/*
 * Resets the ETH configuration, sent as a bare ID with empty payload.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public class ETHResetConfigurationRequestMessage : RequestMessage
    {
        public override MessageId Id { get => MessageId.ETHResetConfiguration; }
    }
}
