using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.LogConverter.Misc
{
    public enum AppState
    {
        /// <summary>
        /// App is idling. 
        /// </summary>
        Idle = 0,

        /// <summary>
        /// Loading log file.
        /// </summary>
        LoadingLogFile = 1,

        /// <summary>
        /// Converting log file.
        /// </summary>
        Converting = 2
    }

    /// <summary>
    /// Uninitialized is 0, so a default FileState counts as not ready until set explicitly.
    /// </summary>
    public enum FileState
    {
        /// <summary>
        /// File is uninitialized.
        /// </summary>
        Uninitialized = 0,

        /// <summary>
        /// File is initiated successfully.
        /// </summary>
        Ready = 1,

        /// <summary>
        /// File is currently being used by other thread.
        /// </summary>
        ErrorFileInUse = 2,

        /// <summary>
        /// File does not exist.
        /// </summary>
        ErrorNotExist = 3,

        /// <summary>
        /// Unknown Error.
        /// </summary>
        ErrorUnknown = 4
    }

    /// <summary>
    /// GeneralError is 0, so an unset error type reads as a general error.
    /// </summary>
    public enum ConvertingErrorType
    {
        /// <summary>
        /// General Error.
        /// </summary>
        GeneralError = 0,

        /// <summary>
        /// Not enough disk space.
        /// </summary>
        NotEnoughDiskSpace = 1
    }

    public enum ExportOutputType
    {
        /// <summary>
        /// The Display name is the text shown for this choice; it is also the only output type
        /// defined.
        /// </summary>
        [Display(Name = "CSV")]
        Csv = 0,
    }

    /// <summary>
    /// Common keys shared by every frame type; the frame-specific enums continue numbering from 2
    /// after these.
    /// </summary>
    public enum MessagePackFrameKey
    {
        /// <summary>
        /// Type.
        /// </summary>
        Type = 0,

        /// <summary>
        /// Channel.
        /// </summary>
        Channel = 1
    }

    /// <summary>
    /// Keys 0 and 1 come from MessagePackFrameKey (Type, Channel), so each frame-specific key set
    /// starts at 2; reusing 0 or 1 here would collide with the shared header fields.
    /// </summary>
    public enum MessagePackSENTSlowFrameKey
    {
        /// <summary>
        /// Tick Receive: DLC Bit error, Error line
        /// Tick Transmit: N/A
        /// 
        /// Transmit: 0, Receive: 1
        /// </summary>
        RX = 2,

        /// <summary>
        /// Data.
        /// </summary>
        Data = 3,

        /// <summary>
        /// Id.
        /// </summary>
        Id = 4,

        /// <summary>
        /// Timestamp of AVAGO AFBR chip.
        /// </summary>
        ChannelTimestamp = 5,

        /// <summary>
        /// Timestamp of RTC chip.
        /// </summary>
        RtcTimestamp = 6
    }

    /// <summary>
    /// Error frames reuse key 2 for ErrorType, so the frame Type value must be read first to know
    /// which key enum applies.
    /// </summary>
    public enum MessagePackSENTSlowErrorFrameKey
    {
        /// <summary>
        /// Error Type.
        /// </summary>
        ErrorType = 2,

        /// <summary>
        /// Timestamp of AVAGO AFBR chip.
        /// </summary>
        ChannelTimestamp = 3,

        /// <summary>
        /// Timestamp of RTC chip.
        /// </summary>
        RtcTimestamp = 4
    }

    /// <summary>
    /// Key order differs from the slow frame: Crc sits at 2 and Data last at 8, so keys must be
    /// read by number, not by position relative to the slow frame layout.
    /// </summary>
    public enum MessagePackSENTFastFrameKey
    {
        /// <summary>
        /// CRC.
        /// </summary>
        Crc = 2,

        /// <summary>
        /// Tick Receive:DLC Bit error, Error line
        /// Tick Transmit: N/A
        /// 
        /// Transmit: 0, Receive: 1
        /// </summary>
        RX = 3,

        /// <summary>
        /// Status.
        /// </summary>
        Status = 4,

        /// <summary>
        /// Nibble Count.
        /// </summary>
        NibbleCount = 5,

        /// <summary>
        /// Timestamp of AVAGO AFBR chip.
        /// </summary>
        ChannelTimestamp = 6,

        /// <summary>
        /// Timestamp of RTC chip.
        /// </summary>
        RtcTimestamp = 7,

        /// <summary>
        /// Data.
        /// </summary>
        Data = 8
    }

    /// <summary>
    /// Unlike the other error frames, this one carries both ErrorCode and ErrorType, shifting the
    /// timestamps to keys 4 and 5.
    /// </summary>
    public enum MessagePackSENTFastErrorFrameKey
    {
        /// <summary>
        /// Error code.
        /// </summary>
        ErrorCode = 2,

        /// <summary>
        /// Error type.
        /// </summary>
        ErrorType = 3,

        /// <summary>
        /// Timestamp of the chip measurement.
        /// </summary>
        ChannelTimestamp = 4,

        /// <summary>
        /// Timestamp of RTC.
        /// </summary>
        RtcTimestamp = 5
    }

    /// <summary>
    /// The integer values are the on-disk MessagePack keys; renumbering any member breaks reading
    /// of logs already recorded.
    /// </summary>
    public enum MessagePackCANFDFrameKey
    {
        /// <summary>
        /// Tick Receive:DLC Bit error, Error line
        /// Tick Transmit: N/A
        /// 
        /// Transmit: 0, Receive: 1
        /// </summary>
        RX = 2,

        /// <summary>
        /// Flags
        /// 
        /// Bit0: FDF
        /// Bit1: ERR
        /// Bit2: BRS
        /// Bit3: IDE
        /// Bit4: RTR
        /// Bit5: TXAck
        /// Bit6: Collision
        /// </summary>
        Flags = 3,

        /// <summary>
        /// ID
        /// </summary>
        Id = 4,

        /// <summary>
        /// Dlc Value
        /// </summary>
        Dlc = 5,

        /// <summary>
        /// Timestamp of AVAGO AFBR chip.
        /// </summary>
        ChannelTimestamp = 6,

        /// <summary>
        /// Timestamp of RTC chip.
        /// </summary>
        RtcTimestamp = 7,

        /// <summary>
        /// Data.
        /// </summary>
        Data = 8,
    }

    /// <summary>
    /// Same layout as MessagePackSENTSlowErrorFrameKey; the two stay separate enums, so a change to
    /// one does not apply to the other.
    /// </summary>
    public enum MessagePackCANFDErrorFrameKey
    {
        /// <summary>
        /// Error Type.
        /// </summary>
        ErrorType = 2,

        /// <summary>
        /// Timestamp of AVAGO AFBR chip.
        /// </summary>
        ChannelTimestamp = 3,

        /// <summary>
        /// Timestamp of RTC chip.
        /// </summary>
        RtcTimestamp = 4
    }
}
