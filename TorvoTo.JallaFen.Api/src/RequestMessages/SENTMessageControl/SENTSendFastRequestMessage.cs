/*
 * Builds a SENT send request from a fast message: a channel byte, a header byte combining status
 * and data nibble count, the packed data nibbles, then a closing zero byte.
 */
using System;
using System.Linq;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl
{
    public class SENTSendFastRequestMessage : RequestMessage
    {
        public const byte cStatusMask = 0b00001111;
        public const byte cNibbleCountMask = 0b11110000;

        public override MessageId Id { get => MessageId.SENTSend; }

        public FastMessage Message { get; set; }

        protected override Byte[] GetBytes()
        {
            // GetBytes runs inside SendTo, so a missing message throws there before anything
            // reaches the port.
            if (Message is null) throw new Exception($"{nameof(Message)} cannot be null.");

            // The cast keeps only the low eight bits, so a length of 256 becomes 0.
            var nibbleCountIntermediate = (Byte)Message.DataNibbles.Length;

            var header2 = (Byte)0;
            header2 |= ((Byte)Message.Status).ShiftWithMask(cStatusMask);
            header2 |= nibbleCountIntermediate.ShiftWithMask(cNibbleCountMask);
            
            // Order matters: channel, header, packed nibbles, then the trailing zero byte.
            return new Byte[]{(Byte)Message.ChannelId, header2}.Concat(Message.GetPackedDataNibbles()).Append((Byte)0).ToArray();
        }
    }
}
