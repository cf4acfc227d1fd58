/*
 * Decodes a received CAN frame. Byte 1 holds the frame flags and bytes 2–9 the timestamp. These
 * are followed by an identifier whose width depends on EXTId, then a length byte, then the
 * payload.
 */
using System;
using System.Linq;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.CANCommunicationControl
{
    public class CANReceivedMessageResponseMessage : CANChannelIdResponseMessage
    {
        public bool FDF { get; private set; }
        public bool ESI { get; private set; }
        public bool BRS { get; private set; }
        public bool RTR { get; private set; }
        public bool EXTId { get; private set; }
        public ulong Timestamp { get; private set; }
        public uint FrameId { get; private set; }
        public byte[] FrameData { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            var lastByte = Data[1];
            FDF = lastByte.GetBit(4);
            ESI = lastByte.GetBit(3);
            BRS = lastByte.GetBit(2);
            RTR = lastByte.GetBit(1);
            EXTId = lastByte.GetBit(0);
            Timestamp = BitConverter.ToUInt64(Data, 2);
            byte startOfDataIndex;

            // An extended identifier takes four bytes (10–13), which puts the length byte at 14. A
            // standard one takes two bytes (10–11), which puts it at 12.
            if (EXTId)
            {
                FrameId = BitConverter.ToUInt32(Data, 10);
                startOfDataIndex = 14;
            }
            else
            {
                FrameId = BitConverter.ToUInt16(Data, 10);
                startOfDataIndex = 12;
            }

            var dataLength = Data[startOfDataIndex];
            // Take stops at the end of Data, so a length byte larger than what remains yields a
            // shorter array instead of throwing.
            FrameData = Data
                .Skip(startOfDataIndex + 1)
                .Take(dataLength)
                .ToArray();
        }
    }
}
