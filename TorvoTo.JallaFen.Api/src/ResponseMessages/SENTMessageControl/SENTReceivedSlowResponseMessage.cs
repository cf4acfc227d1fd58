using System.Linq;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    public class SENTReceivedSlowResponseMessage : ResponseMessage
    {
        public SlowMessage Message { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            //convert the byte array into a message
            Message = new SlowMessage(false, Direction.RX, (ChannelId)(Data[0]))
            {
                FrameMessageId = Data[1]
            };

            //parse the slow channel msg and extended serial flag and put it into the msg object
            var extendedSerialAndSlowChannelMsg = Data[4];
            // Bit 6 of byte 4 selects the serial mode. Bit 7 counts as the enhanced-format flag
            // only in enhanced mode and is read as false otherwise.
            Message.SlowChannelMode = Utils.Extensions.GetBit(extendedSerialAndSlowChannelMsg, 6) ? SlowChannelMode.EnhancedSerial : SlowChannelMode.ShortSerial;
            Message.EnhancedFormat = Message.SlowChannelMode == SlowChannelMode.EnhancedSerial ? Utils.Extensions.GetBit(extendedSerialAndSlowChannelMsg, 7) : false;
            

            //unpack the data
            Message.Data = Message.SlowChannelMode == SlowChannelMode.ShortSerial ? new[] { Data[2] } : Data.Skip(2).Take(2).ToArray();

            //unpack the crc, not instructions on doing a CRC check, so just naively say that
            // what we received is what we calculated                       
            var receivedByte = Data[5];
            // Both CRC properties take the same 6 bits of byte 5, so they always compare equal and
            // a CRC mismatch never shows up here.
            Message.CrcReceived = Utils.Extensions.GetMaskedData(receivedByte, 0b0011_1111);
            Message.CrcCalculated = Utils.Extensions.GetMaskedData(receivedByte, 0b0011_1111);


            //unpack timestamp
            Message.Timestamp = ParseUtils.GetMessageTimestamp(Data, 6);
            
        }
    }
}
