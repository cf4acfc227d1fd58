/*
 * Slow-channel frame record that adds a message id, data bytes, a channel mode and an
 * enhanced-format flag to the base fields, and reports FrameType as SlowError or Slow from
 * IsErrorFrame. The constructor only forwards to the base, so Data stays null, FrameMessageId 0
 * and EnhancedFormat false until set. No member here checks the length of Data.
 */
using System.Diagnostics;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.FrameMessages
{
    public class SlowMessage : Message
    {
        public override SENTFrameType FrameType => IsErrorFrame
            ? SENTFrameType.SlowError
            : SENTFrameType.Slow;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte mFrameMessageId;
        public byte FrameMessageId
        {
            get => mFrameMessageId;
            set => mFrameMessageId = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte[] mData;

        public byte[] Data
        {
            get => mData;
            set => mData = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SlowChannelMode mSlowChannelMode;
        public SlowChannelMode SlowChannelMode
        {
            get => mSlowChannelMode;
            set => mSlowChannelMode = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mEnhancedFormat;

        public bool EnhancedFormat
        {
            get => mEnhancedFormat;
            set => mEnhancedFormat = value;
        }

        public SlowMessage(bool isErrorFrame, Direction direction, ChannelId messageChannelId)
            : base(isErrorFrame, direction, messageChannelId)
        {
        }
    }

}
