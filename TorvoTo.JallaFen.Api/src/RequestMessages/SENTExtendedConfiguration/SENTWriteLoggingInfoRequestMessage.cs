using System.ComponentModel.DataAnnotations;
using System.Linq;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Writes the logging settings for a given channel.
    /// </summary>
    public class SENTWriteLoggingInfoRequestMessage : SENTChannelIdRequestMessage
    {
        /// <summary>
        /// Logging enabled bit (<see cref="LoggingEnabled"/>).
        /// </summary>
        public static readonly byte cLoggingEnabledBit = 0;
        /// <summary>
        /// Mask for the channel log mode bits (<see cref="ChannelLogMode"/>).
        /// </summary>
        public static readonly byte cChannelLogModeMask = 0b00011000;
        /// <summary>
        /// Mask for the log mode bits (<see cref="LogMode"/>).
        /// </summary>
        public static readonly byte cLogModeMask = 0b00000110;
        /// <inheritdoc/>
        public override MessageId Id => MessageId.SENTWriteLoggingInfo;
        /// <summary>
        /// Logging enabled.
        /// </summary>
        public bool LoggingEnabled { get; set; }
        /// <summary>
        /// Logging mode.
        /// <see cref="Misc.LoggingMode.Combined"/> shares the logging resources between the two channels.
        /// <see cref="Misc.LoggingMode.ExtraBuffer"/> dedicates a bit more logging resource to the corresponding channel.
        /// <see cref="Misc.LoggingMode.OnStartup"/> starts the setting of logging info to the EEPROM on startup after the slowchannel is ready.
        /// </summary>
        public ChannelLogMode ChannelLogMode { get; set; }
        /// <summary>
        /// Logging mode.
        /// <see cref="Misc.LogMode.Signal"/> logs the raw SENT signal.
        /// <see cref="Misc.LogMode.Values"/> logs the channel status and channel data only.
        /// </summary>
        public LogMode LogMode { get; set; }
        /// <inheritdoc/>
        protected override byte[] GetBytes()
        {
            // The base payload starts with the channel id, and this settings byte is appended
            // after it, so the payload is two bytes long.
            byte[] baseBytes = base.GetBytes();
            byte b = 0;
            // ShiftWithMask places each enum value into the bits its mask covers: the channel log
            // mode goes into bits 3-4 and the log mode into bits 1-2, leaving bit 0 for the
            // enabled flag.
            b |= ((byte)ChannelLogMode).ShiftWithMask(cChannelLogModeMask);
            b |= ((byte)LogMode).ShiftWithMask(cLogModeMask);
            // The enabled flag takes bit 0, which neither mask covers, so ORing it in cannot
            // disturb the two mode fields.
            if (LoggingEnabled) b |= (byte)(1 << (int)cLoggingEnabledBit);
            return baseBytes.Append(b).ToArray();
        }
    }
}
