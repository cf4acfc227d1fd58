/*
 * Encodes an SPC receive request for a SENT channel by appending one mode byte to the base bytes.
 * Bit 0 is set for periodical sending and clear for any other mode.
 */
using TorvoTo.JallaFen.Api.Misc;
using System.Linq;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl
{
    public class SENTSPCReceiveRequestMessage : SENTChannelIdRequestMessage
    {
        public const byte cSPCRXModeBit = 0;

        public override MessageId Id => MessageId.SENTSPCReceive;

        public SPCRXMode SPCRXMode { get; set; }

        protected override byte[] GetBytes()
        {
            byte flags = 0;

            if (SPCRXMode == SPCRXMode.PeriodicalSending) flags |= 1 << cSPCRXModeBit;

            return base.GetBytes().Append(flags).ToArray();
        }
    }
}
