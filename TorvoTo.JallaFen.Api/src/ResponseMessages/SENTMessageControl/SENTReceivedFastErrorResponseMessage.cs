/*
 * Builds a fast-channel error FastMessage from a received error report: byte 0 is the channel,
 * byte 1 packs the error type and code, and the timestamp starts at byte 2.
 */
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    public class SENTReceivedFastErrorResponseMessage : ResponseMessage
    {

        public const byte cErrorTypeMask = 0b0011_0000;        
        public const byte cErrorCodeMask = 0b0000_1111;

        public FastMessage Message { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            byte errorTypeCode = Data[1];
            Message = new FastMessage(true, Direction.RX, (ChannelId)(Data[0]))
            {
                Status = -1,
                Timestamp = ParseUtils.GetMessageTimestamp(Data, 2),
                ErrorType = (SENTFrameErrorType)(Utils.Extensions.GetMaskedData(errorTypeCode, cErrorTypeMask))
                
            };


            // Only framing errors carry a code, in the low four bits; for other error types
            // ErrorCode is not assigned here.
            if (Message.ErrorType == SENTFrameErrorType.Framing)
                Message.ErrorCode = (FastFrameFramingErrorCode)(Utils.Extensions.GetMaskedData(errorTypeCode, cErrorCodeMask));
        }
    }
}
