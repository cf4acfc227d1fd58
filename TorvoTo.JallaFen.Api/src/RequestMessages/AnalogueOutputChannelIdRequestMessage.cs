/*
 * Base for requests aimed at one analogue output channel: subclasses supply only the ID, and the
 * payload is one header byte holding the channel.
 */
using System;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public abstract class AnalogueOutputChannelIdRequestMessage : RequestMessage
    {
        public AnalogueOutputChannelId AnalogueOutputChannelId { get; set; }
        
        public const Byte cAnalogueOutputChannelIdMask = 0b00000111;

        protected override byte[] GetBytes()
        {
            // The header starts at zero, so only the channel bits, limited by the low-three-bit
            // mask, can end up set.
            var header = (Byte)0;
            header |= ((Byte)AnalogueOutputChannelId).ShiftWithMask(cAnalogueOutputChannelIdMask);

            return new [] { header };
        }
    }
}
