using System.Linq;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    /// <summary>
    /// Defines the response message when a SENT fast TX was successfully echoed from the device.
    /// </summary>
    public class SENTFastTXEchoResponseMessage : SENTReceivedFastResponseMessage
    {
        protected override void ExtractValues()
        {
            base.ExtractValues();

            // The base extraction runs first to build Message, then the direction is forced to TX
            // for an echoed send.
            Message.Direction = Direction.TX;
        }
    }
}
