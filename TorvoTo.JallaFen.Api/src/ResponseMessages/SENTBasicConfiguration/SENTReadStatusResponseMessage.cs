/*
 * Decodes one status byte per channel into running, logging and replaying flags, keyed by channel
 * id in a dictionary the constructor creates once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    public class SENTReadStatusResponseMessage : ResponseMessage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<ChannelId, SENTChannelStatus> channelStatuses;

        public Dictionary<ChannelId, SENTChannelStatus> ChannelStatuses => channelStatuses;

        protected override void ExtractValues()
        {
            base.ExtractValues();
            for (byte b = 0; b < Data.Length; b++)
            {
                // The byte index doubles as the channel id; bytes whose index is not a defined
                // ChannelId are skipped, and a repeated extraction overwrites earlier entries.
                ChannelId channelId = (ChannelId)b;
                if (!Enum.IsDefined(typeof(ChannelId), channelId))
                    continue;
                byte data = Data[b];
                // Only bits 0 to 2 are read; higher bits are ignored.
                ChannelStatuses[channelId] = new SENTChannelStatus
                {
                    Replaying = data.GetBit(2),
                    Logging = data.GetBit(1),
                    Running = data.GetBit(0)
                };
            }
        }

        public SENTReadStatusResponseMessage()
        {
            channelStatuses = new Dictionary<ChannelId, SENTChannelStatus>();
        }
    }
}
