using TorvoTo.JallaFen.Api.Misc;
using System.Runtime.Serialization;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
    /// <summary>
    /// Represents the base of an analogue channel configuration.
    /// </summary>
    [DataContract]
    public abstract class AnalogueChannelBaseConfiguration
    {
        /// <summary>
        /// Represents the analogue voltage offset
        /// </summary>
        [DataMember]
        public short VoltageOffset { get; set; }

        /// <summary>
        /// Represents the analogue start bit
        /// </summary>
        [DataMember]
        public byte StartBit { get; set; }

        /// <summary>
        /// Represents the analogue bit length
        /// </summary>
        [DataMember]
        public byte BitLength { get; set; }

        /// <summary>
        /// Represents the analogue bounded channel, if any, otherwise null.
        /// </summary>
        [DataMember]
        public ChannelId? BoundChannelId { get; set; }

        /// <summary>
        /// Represents the analogue channel nibble order.
        /// </summary>
        [DataMember]
        public NibbleOrder NibbleOrder { get; set; }
    }
}
