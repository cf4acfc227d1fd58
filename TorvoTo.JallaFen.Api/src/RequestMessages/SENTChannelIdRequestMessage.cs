/*
 * Base for requests aimed at one SENT channel; the payload is one header byte holding the channel.
 */
using System;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public abstract class SENTChannelIdRequestMessage : RequestMessage
    {
        public ChannelId ChannelId { get; set; }
        
        public const Byte cChannelIdMask = 0b00000111;

        protected override byte[] GetBytes()
        {
            // Starting from zero means only bits allowed by the low-three-bit mask can be set.
            var header = (Byte)0;
            header |= ((Byte)ChannelId).ShiftWithMask(cChannelIdMask);

            return new [] { header };
        }
    }
}
