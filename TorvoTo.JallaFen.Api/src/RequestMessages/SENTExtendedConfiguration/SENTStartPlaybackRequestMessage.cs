/*
 * Encodes a playback start request as one channel bitmask byte followed by the two-byte FileIndex,
 * three bytes in all; an empty set sends mask 0.
 */
using TorvoTo.JallaFen.Api.Misc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    public class SENTStartPlaybackRequestMessage : RequestMessage
    {
        public override MessageId Id => MessageId.SENTStartPlayback;

        public HashSet<ChannelId> ChannelsWithEnabledPlayback { get; set; } = new HashSet<ChannelId>();

        public ushort FileIndex { get; set; }

        protected override byte[] GetBytes()
        {
            byte playbackMask = 0;

            foreach (ChannelId channelId in ChannelsWithEnabledPlayback)
            {
                // Values outside the ChannelId enum are skipped and set no bit. Each defined
                // channel sets the bit at its numeric value; for example, values 0 and 2 give mask
                // 0x05.
                if (!Enum.IsDefined(typeof(ChannelId), channelId))
                {
                    continue;
                }

                playbackMask |= (byte)(1 << (byte)channelId);
            }

            return new[] { playbackMask }.Concat(BitConverter.GetBytes(FileIndex)).ToArray();
        }
    }
}
