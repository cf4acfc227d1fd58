/*
 * Serializes a CAN frame to send in this order: the base class's bytes, a flag byte (FDF bit 4,
 * ESI bit 3, BRS bit 2, RTR bit 1, extended id bit 0), the frame id, a one-byte data length and
 * then the data itself.
 */
using System;
using System.Linq;
using System.Text;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.CANCommunicationControl
{
    public class CANSendMessageRequestMessage : CANChannelIdRequestMessage
    {
        public const int cMaxDataBytesCount = 64;

        public const byte cFDFBit = 4;

        public const byte cESIBit = 3;

        public const byte cBRSBit = 2;

        public const byte cRTRBit = 1;

        public const byte cEXTIdBit = 0;

        public override MessageId Id => MessageId.CANSendMessage;

        public bool FDF { get; set; }

        public bool ESI { get; set; }

        public bool BRS { get; set; }
        
        public bool RTR { get; set; }

        public bool EXTId { get; set; }
        
        public uint FrameId { get; set; }

        public byte[] FrameData { get; set; }

        protected override byte[] GetBytes()
        {
            // Parameter

            byte lParamByte = 0;

            if (FDF) lParamByte |= (1 << cFDFBit);
            if (ESI) lParamByte |= (1 << cESIBit);
            if (BRS) lParamByte |= (1 << cBRSBit);
            if (RTR) lParamByte |= (1 << cRTRBit);
            // The extended-id flag also sets the id width below. When it is set, all 4 bytes of
            // FrameId are written. Otherwise only the low 16 bits are written as 2 bytes, in
            // BitConverter's machine byte order. For example, 0x12345 without EXTId becomes 45 23
            // on a little-endian host.
            if (EXTId) lParamByte |= (1 << cEXTIdBit);

            // Frame Id

            byte[] lIdData = EXTId ? BitConverter.GetBytes(FrameId) : BitConverter.GetBytes((ushort)(FrameId & 0xFFFF));

            // Frame data

            byte[] lDataBytes = FrameData != null ? FrameData : Array.Empty<byte>();
            // Data longer than 64 bytes is truncated to its first 64, so the length byte never
            // exceeds 64. A null FrameData becomes an empty array and gives a length byte of 0.
            if (lDataBytes.Length > cMaxDataBytesCount)
            {
                lDataBytes = lDataBytes.Take(cMaxDataBytesCount).ToArray();
            }

            

            //Data Count

            byte[] lBytes = base.GetBytes()
                .Append(lParamByte)
                .Concat(lIdData)
                .Append((byte)lDataBytes.Length)
                .Concat(lDataBytes)
                .ToArray();
            return lBytes;
        }
    }
}
