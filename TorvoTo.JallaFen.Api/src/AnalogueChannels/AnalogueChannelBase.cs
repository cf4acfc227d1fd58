using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using System.Linq;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
    /// <summary>
    /// Represents the base of an analogue channel.
    /// </summary>
    public abstract class AnalogueChannelBase : ModelBase
    {
        private byte _startBit;
        /// <summary>
        /// Represents the analogue start bit
        /// </summary>
        public byte StartBit
        {
            get => _startBit;
            // Tracked properties mark the object changed until AcceptChanges runs.
            set => OnTrackedPropertyChanged(ref _startBit, value);
        }

        private byte _bitLength;
        /// <summary>
        /// Represents the analogue value bit length
        /// </summary>
        public byte BitLength
        {
            get => _bitLength;
            set => OnTrackedPropertyChanged(ref _bitLength, value);
        }

        private short _offset;
        /// <summary>
        /// Represents the analogue voltage offset
        /// </summary>
        public short Offset
        {
            get => _offset;
            set => OnTrackedPropertyChanged(ref _offset, value);
        }

        /// <summary>
        /// Null means the analogue value is not bound to any channel.
        /// </summary>
        private ChannelId? _boundChannelId = null;
        /// <summary>
        /// Represents the channel id of the bound channel if any, otherwise null.
        /// </summary>
        public ChannelId? BoundChannelId
        {
            get => _boundChannelId;
            set => OnTrackedPropertyChanged(ref _boundChannelId, value);
        }

        private NibbleOrder _nibbleOrder;
        /// <summary>
        /// Represents the nibble order for the channel
        /// </summary>
        public NibbleOrder NibbleOrder 
        { 
            get => _nibbleOrder;
            set => OnTrackedPropertyChanged(ref _nibbleOrder, value);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString() => $"IsChanged: {IsChanged}";

        /// <summary>
        /// Reads the channel configuration from the port.
        /// </summary>
        /// <param name="port">The port to read the configuration from.</param>
        public abstract void ReadConfiguration(IPort port);

        /// <summary>
        /// Writes the channel configuration to the port.
        /// </summary>
        /// <param name="port">The port to write the configuration.</param>
        public abstract void WriteConfiguration(IPort port);

        /// <summary>
        /// Writes the base configuration properties to the configuration object.
        /// </summary>
        /// <param name="config">The analogue channel properties configuration object.</param>
        protected void GetBaseConfiguration(AnalogueChannelBaseConfiguration config)
        {
            config.BitLength = BitLength;
            config.StartBit = StartBit;
            config.VoltageOffset = Offset;
            config.BoundChannelId = BoundChannelId;
            config.NibbleOrder = NibbleOrder;
        }

        /// <summary>
        /// Reads the base configuration properties from the configuration object.
        /// </summary>
        /// <param name="config">The analogue channel properties configuration object.</param>
        protected void SetBaseConfiguration(AnalogueChannelBaseConfiguration config)
        {
            BitLength = config.BitLength;
            StartBit = config.StartBit;
            Offset = config.VoltageOffset;
            BoundChannelId = config.BoundChannelId;
            NibbleOrder = config.NibbleOrder;
            AcceptChanges();
        }
    }
}
