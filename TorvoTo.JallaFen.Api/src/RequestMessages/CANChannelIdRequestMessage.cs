/*
 * Base for requests aimed at one CAN channel, sending the channel as a single payload byte.
 */
using System;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    public abstract class CANChannelIdRequestMessage : RequestMessage
    {
        public CANChannelId CANChannelId { get; set; } = CANChannelId.CANChannel1;

        /// <summary>
        /// The raw enum value is cast straight to a byte, with no mask.
        /// </summary>
        protected override byte[] GetBytes()
        {
            return new [] { (Byte) this.CANChannelId};
        }
    }
}
