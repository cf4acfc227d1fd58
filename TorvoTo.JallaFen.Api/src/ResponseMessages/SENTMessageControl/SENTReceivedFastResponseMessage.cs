/*
 * Unpacks a received SENT fast frame into a FastMessage by walking the data in order: channel,
 * status and nibble count, packed data nibbles, the CRC byte, then the timestamp. Every position
 * after byte 1 therefore depends on how many nibbles came before.
 */
using System.Linq;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    public class SENTReceivedFastResponseMessage : ResponseMessage
    {

        public FastMessage Message { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            //convert the byte array into a message
            Message = new FastMessage(false, Direction.RX, (ChannelId)(Data[0]))
            {
                Status = Utils.Extensions.GetMaskedData(Data[1], 0b0000_1111)
            };

            //unpack the data nibbles            
            var n = Utils.Extensions.GetMaskedData(Data[1], 0b1111_0000);
            // Nibbles are packed two per byte, rounded up. For 5 nibbles, 5/2 = 2 plus 1 for the
            // odd nibble gives 3 bytes at Data[2..4], the CRC at Data[5] and the timestamp from
            // Data[6].
            int DataByteCount = n / 2;
            if (Utils.Extensions.IsOdd(n)) DataByteCount++;
            Message.UnpackAndApplyDataNibbles(Data.Skip(2).Take(DataByteCount).ToArray(), n);

            //unpack the crc
            int crcIndex = 2 + DataByteCount;
            Message.CrcReceived = Utils.Extensions.GetMaskedData(Data[crcIndex], 0b0000_1111);
            Message.CrcCalculated = Utils.Extensions.GetMaskedData(Data[crcIndex], 0b1111_0000);

            int numberOfBytesUsedSoFar = crcIndex + 1;
            //unpack timestamp
            Message.Timestamp = ParseUtils.GetMessageTimestamp(Data, numberOfBytesUsedSoFar);          

        }
    }
}
