/*
 * Abstract base for decoded frames that carries the timestamp, channel, direction, received and
 * calculated CRC, and the error flag and type. It leaves FrameType to subclasses, which derive it
 * from IsErrorFrame. The constructor sets only the error flag, direction and channel, so the
 * nullable timestamp, CRCs and error type stay null until a caller assigns them.
 */
using System;
using System.Diagnostics;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.FrameMessages
{
    public abstract class Message
    {
        /// <summary>
        /// Worked values: (1 &lt;&lt; 4) - 1 = 15 (0x0F) and (1 &lt;&lt; 8) - (1 &lt;&lt; 4) = 256
        /// - 16 = 240 (0xF0). FastMessage uses them to split and join the two halves of a packed
        /// byte.
        /// </summary>
        public const byte cFirstNibbleMask = (1 << 4) - 1; //Bits 0-3
        public const byte cSecondNibbleMask = (1 << 8) - (1 << 4); //Bits 4-7

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TimeSpan? mTimestamp;
        public TimeSpan? Timestamp
        {
            get => mTimestamp;
            set => mTimestamp = value;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ChannelId mChannelId;
        public ChannelId ChannelId
        {
            get => mChannelId;
            set => mChannelId = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Direction mDirection;
        public Direction Direction
        {
            get => mDirection;
            set => mDirection = value;
        }

        public abstract SENTFrameType FrameType { get; }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte? mCrcReceived;
        /// <summary>
        /// Both CRCs are stored side by side, and nothing in this class compares them.
        /// </summary>
        public byte? CrcReceived
        {
            get => mCrcReceived;
            set => mCrcReceived = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private byte? mCrcCalculated;

        public byte? CrcCalculated
        {
            get => mCrcCalculated;
            set => mCrcCalculated = value;
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIsErrorFrame;

        public bool IsErrorFrame
        {
            get => mIsErrorFrame;
            set => mIsErrorFrame = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SENTFrameErrorType? mErrorType;

        public SENTFrameErrorType? ErrorType
        {
            get => mErrorType;
            set => mErrorType = value;
        }
        
        protected Message(bool isErrorFrame, Direction direction, ChannelId messageChannelId)
        {
            mIsErrorFrame = isErrorFrame;
            mDirection = direction;
            mChannelId = messageChannelId;
        }
    }
}
