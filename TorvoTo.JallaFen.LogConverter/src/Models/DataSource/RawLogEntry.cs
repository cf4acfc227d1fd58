using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.LogConverter.Misc;

namespace TorvoTo.JallaFen.LogConverter.Models.DataSource;

/// <summary>
/// Key layouts of the raw MessagePack records, one per frame type; keys 0 (type) and 1 (channel)
/// are common to all.
/// </summary>
public static class RawLogEntry
{
    public static class SENTStandardSingleShot
    {
        public const SENTFrameType FrameType = SENTFrameType.Fast;

        public enum Key
        {
            CrcData = MessagePackSENTFastFrameKey.Crc,
            Direction = MessagePackSENTFastFrameKey.RX,
            StatusNibbleData = MessagePackSENTFastFrameKey.Status,
            MessageDataLength = MessagePackSENTFastFrameKey.NibbleCount,
            ChannelTimestamp = MessagePackSENTFastFrameKey.ChannelTimestamp,
            RtcTimestamp = MessagePackSENTFastFrameKey.RtcTimestamp,
            MessageData = MessagePackSENTFastFrameKey.Data
        }
    }

    public static class SENTStandardPeriodic
    {
        public const SENTFrameType FrameType = SENTFrameType.FastError;

        public enum Key
        {
            FramingErrorCode = MessagePackSENTFastErrorFrameKey.ErrorCode,
            ErrorType = MessagePackSENTFastErrorFrameKey.ErrorType,
            ChannelTimestamp = MessagePackSENTFastErrorFrameKey.ChannelTimestamp,
            RtcTimestamp = MessagePackSENTFastErrorFrameKey.RtcTimestamp
        }
    }

    public static class SENTSlow
    {
        public const SENTFrameType FrameType = SENTFrameType.Slow;

        public enum Key
        {
            Direction = MessagePackSENTSlowFrameKey.RX,
            MessageData = MessagePackSENTSlowFrameKey.Data,
            SlowMessageIdData = MessagePackSENTSlowFrameKey.Id,
            ChannelTimestamp = MessagePackSENTSlowFrameKey.ChannelTimestamp,
            RtcTimestamp = MessagePackSENTSlowFrameKey.RtcTimestamp
        }
    }

    public static class SENTErrorMessage
    {
        public const SENTFrameType FrameType = SENTFrameType.SlowError;

        public enum Key
        {
            ErrorType = MessagePackSENTSlowErrorFrameKey.ErrorType,
            ChannelTimestamp = MessagePackSENTSlowErrorFrameKey.ChannelTimestamp,
            RtcTimestamp = MessagePackSENTSlowErrorFrameKey.RtcTimestamp
        }
    }

    public static class CAN20A
    {
        public const CANFrameType FrameType = CANFrameType.CANFD;

        public enum Key
        {
            Direction = MessagePackCANFDFrameKey.RX,
            FlagsData = MessagePackCANFDFrameKey.Flags,
            FrameId = MessagePackCANFDFrameKey.Id,
            DataLengthCodeData = MessagePackCANFDFrameKey.Dlc,
            ChannelTimestamp = MessagePackCANFDFrameKey.ChannelTimestamp,
            RtcTimestamp = MessagePackCANFDFrameKey.RtcTimestamp,
            MessageData = MessagePackCANFDFrameKey.Data
        }
    }

    public static class CANErrorMessage
    {
        public const CANFrameType FrameType = CANFrameType.CANFDError;

        public enum Key
        {
            MessageData = MessagePackCANFDErrorFrameKey.ErrorType,
            ChannelTimestamp = MessagePackCANFDErrorFrameKey.ChannelTimestamp,
            RtcTimestamp = MessagePackCANFDErrorFrameKey.RtcTimestamp
        }
    }
}
