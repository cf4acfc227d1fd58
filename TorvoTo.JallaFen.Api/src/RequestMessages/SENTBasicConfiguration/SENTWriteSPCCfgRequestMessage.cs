using System.ComponentModel.DataAnnotations;
using System.Linq;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Writes a SPC configuration settings for a given channel.
    /// </summary>
    public class SENTWriteSPCCfgRequestMessage : SENTChannelIdRequestMessage
    {
        /// <inheritdoc/>
        public override MessageId Id => MessageId.SENTWriteSPCCfg;
        /// <summary>
        /// Serial pulse service min (microseconds)
        /// </summary>
        public byte SPCPulseLengthMin { get; set; }
        /// <summary>
        /// Serial pulse service max (microseconds)
        /// </summary>
        public byte SPCPulseLengthMax { get; set; }
        /// <summary>
        /// Serial pulse service (microseconds)
        /// </summary>
        public byte SPCPulseLength { get; set; }
        /// <summary>
        /// Period between SPC messages (microseconds)
        /// </summary>
        public byte SPCPeriod { get; set; }

        /// <inheritdoc/>
        public SENTWriteSPCCfgRequestMessage()
        {
        }

        /// <summary>
        /// Constructs a <see cref="SENTWriteSPCCfgRequestMessage"/>
        /// from the given <see cref="SENTChannelSPCConfiguration"/>.
        /// </summary>
        /// <param name="sentChannelSPCConfiguration">SENT Channel Configuration</param>
        public SENTWriteSPCCfgRequestMessage(SENTChannelSPCConfiguration sentChannelSPCConfiguration)
        {
            SPCPulseLengthMin = sentChannelSPCConfiguration.SPCPulseLengthMin;
            SPCPulseLengthMax = sentChannelSPCConfiguration.SPCPulseLengthMax;
            SPCPulseLength = sentChannelSPCConfiguration.SPCPulseLength;
            SPCPeriod = sentChannelSPCConfiguration.SPCPeriod;
        }

        /// <inheritdoc/>
        protected override byte[] GetBytes()
        {
            // Only the channel id is taken from the base payload. The four SPC settings follow it
            // as single bytes, each value limited to 0-255.
            var message = base.GetBytes();
            var channelId = message[0];
            // The order of the fields here is the payload layout: min, max, length, then period.
            return new[] { channelId, SPCPulseLengthMin, SPCPulseLengthMax, SPCPulseLength, SPCPeriod };
        }
    }
}
