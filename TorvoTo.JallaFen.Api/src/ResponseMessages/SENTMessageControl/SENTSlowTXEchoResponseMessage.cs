/*
 * Parses an echoed transmitted slow frame using the received-frame layout.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    public class SENTSlowTXEchoResponseMessage : SENTReceivedSlowResponseMessage
    {
        protected override void ExtractValues()
        {
            base.ExtractValues();

            // Runs after the base call, which creates Message as RX.
            Message.Direction = Direction.TX;
        }
    }
}
