/*
 * Holds a CAN channel's logging switch, exchanged with CANChannel through its
 * Get/SetLoggingConfiguration.
 */
namespace TorvoTo.JallaFen.Api.CANChannels
{
    public class CANChannelLoggingConfiguration
    {
        public bool LoggingEnabled { get; set; }
    }
}
