using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.Utils;
using System;
using System.Runtime.CompilerServices;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
    /// <summary>
    /// Represents an analogue input channel.
    /// </summary>
    public class AnalogueInputChannel : AnalogueChannelBase
    {
        /// <summary>
        /// Set once in the constructor; each instance addresses one hardware input.
        /// </summary>
        public AnalogueInputChannelId Id { get; }

        private float _inputMultiplier;
        /// <summary>
        /// Represents the analogue input voltage multiplier
        /// </summary>
        public float InputMultiplier
        {
            get => _inputMultiplier;
            set => OnTrackedPropertyChanged(ref _inputMultiplier, value);
        }

        private ushort _voltage;
        /// <summary>
        /// Represents the analogue input voltage.
        /// </summary>
        public ushort Voltage
        {
            get => _voltage;
            // Not tracked: voltage is a measured reading, so updating it never marks the channel
            // as changed.
            set => OnPropertyChanged(ref _voltage, value);
        }

        public AnalogueInputChannel(AnalogueInputChannelId id)
        {
            if (id.HasAttribute<InternalUsageAttribute>())
                throw new ArgumentException("Channel id is for internal usage only");

            Id = id;
        }

        /// <summary>
        /// Reads the analogue input channel configuration from the port.
        /// </summary>
        /// <param name="port">The port to read the configuration from.</param>
        public override void ReadConfiguration(IPort port)
        {
            // One message object is reused; only Operation changes between the two sends.
            var message = new SENTADCReadConfigRequestMessage
            {
                AnalogueInputChannelId = Id
            };

            // Read configuration registers and offset.
            message.Operation = ADCConfigOperation.ConfigurationRegistersAndOffset;
            // Two separate reads are required because the device returns registers with offset and
            // the multiplier in different operations.
            message.SendTo(port);

            // Read multiplier.
            message.Operation = ADCConfigOperation.Multiplier;
            message.SendTo(port);
        }

        /// <summary>
        /// Writes the analogue input channel configuration to the port.
        /// </summary>
        /// <param name="port">The port to write the configuration.</param>
        public override void WriteConfiguration(IPort port)
        {
            // All fields are set once; each operation sends only the part of them it covers.
            var message = new SENTADCWriteConfigRequestMessage
            {
                AnalogueInputChannelId = Id,
                BoundSENTChannelId = BoundChannelId,
                NibbleOrder = NibbleOrder,
                StartBit = StartBit,
                BitLength = BitLength,
                Offset = Offset,
                Multiplier = InputMultiplier,
            };

            // Write config registers and offset.
            message.Operation = ADCConfigOperation.ConfigurationRegistersAndOffset;
            message.SendTo(port);

            // Write multiplier.
            message.Operation = ADCConfigOperation.Multiplier;
            // The multiplier goes in its own request after the registers and offset.
            message.SendTo(port);

            // Changes are accepted after both sends without waiting for a reply.
            AcceptChanges();
        }

        /// <summary>
        /// Writes the analogue input channel configuration to the configuration object.
        /// </summary>
        /// <returns>The analogue input channel configuration object.</returns>
        public AnalogueInputChannelConfiguration GetConfiguration()
        {
            var config = new AnalogueInputChannelConfiguration
            {
                VoltageInputMultiplier = InputMultiplier,
            };

            GetBaseConfiguration(config);

            return config;
        }

        /// <summary>
        /// Reads the analogue input channel configuration from the configuration object.
        /// </summary>
        /// <param name="config">The analogue input channel configuration object.</param>
        public void SetConfiguration(AnalogueInputChannelConfiguration config)
        {
            // The base call already accepts changes; the second AcceptChanges covers the
            // multiplier set after it.
            SetBaseConfiguration(config);

            InputMultiplier = config.VoltageInputMultiplier;
            AcceptChanges();
        }
    }
}
