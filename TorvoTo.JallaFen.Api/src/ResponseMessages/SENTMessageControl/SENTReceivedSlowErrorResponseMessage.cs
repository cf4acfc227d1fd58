/*
 * Builds a slow-channel error SlowMessage: byte 0 is the channel, bits 4–5 of byte 1 give the
 * error type, and the timestamp starts at byte 2. Unlike the fast error, no error code is set.
 */
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    public class SENTReceivedSlowErrorResponseMessage : ResponseMessage
    {
        public SlowMessage Message { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            Message = new SlowMessage(true, Direction.RX, (ChannelId)(Data[0]))
            {
                Timestamp = ParseUtils.GetMessageTimestamp(Data, 2),
                ErrorType = (SENTFrameErrorType)Utils.Extensions.GetMaskedData(Data[1], 0b0011_0000)
            };
        }
    }
}
