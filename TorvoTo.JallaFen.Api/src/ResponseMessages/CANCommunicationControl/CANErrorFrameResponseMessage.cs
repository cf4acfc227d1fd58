/*
 * Decodes a CAN error-frame reply. After the base extraction, byte 1 is cast to the error type and
 * bytes 2–9 are read as the timestamp in machine byte order.
 */
using System;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.CANCommunicationControl
{
    public class CANErrorFrameResponseMessage : CANChannelIdResponseMessage
    {
        public CANFrameErrorType ErrorType { get; private set; }
        public ulong Timestamp { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            ErrorType = (CANFrameErrorType) Data[1];
            Timestamp = BitConverter.ToUInt64(Data, 2);
        }
    }
}
