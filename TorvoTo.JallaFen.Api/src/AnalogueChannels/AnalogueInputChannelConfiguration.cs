using System.Runtime.Serialization;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
    /// <summary>
    /// Represents an analogue input channel configuration object.
    /// </summary>
    [DataContract]
    public class AnalogueInputChannelConfiguration : AnalogueChannelBaseConfiguration
    {
        /// <summary>
        /// Stored with the configuration so it can be restored together with the base fields.
        /// </summary>
        [DataMember]
        public float VoltageInputMultiplier { get; set; }
    }
}
