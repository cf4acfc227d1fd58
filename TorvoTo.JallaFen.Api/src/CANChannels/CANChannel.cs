/*
 * Models one CAN channel with a fixed CANChannelId as a set of device commands: each method puts
 * the channel id into one request message and sends it through the given port. Only LoggingEnabled
 * is held locally. It goes to the device through WriteLoggingConfiguration, and to and from a
 * plain settings object through GetLoggingConfiguration and SetLoggingConfiguration.
 */
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.CANCommunicationControl;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.Utils;
using System;
using System.Runtime.CompilerServices;

namespace TorvoTo.JallaFen.Api.CANChannels
{
    /// <summary>
    /// Represents a CAN BUS channel.
    /// </summary>
    public class CANChannel : ChannelBase
    {
        public CANChannelId Id { get; }

        public CANChannel(CANChannelId id)
        {
            // Ids marked with InternalUsageAttribute are refused with ArgumentException, so such
            // an id never reaches Id.
            if (id.HasAttribute<InternalUsageAttribute>())
                throw new ArgumentException("Channel id is for internal usage only");

            Id = id;
        }

        public override void StartChannel(IPort port)
        {
            new CANStartChannelRequestMessage
            {
                CANChannelId = Id,
            }.SendTo(port);
        }

        public override void StopChannel(IPort port)
        {
            new CANStopChannelRequestMessage
            {
                CANChannelId = Id,
            }.SendTo(port);
        }

        public override void ReadLoggingConfiguration(IPort port)
        {
            new CANReadLoggingInfoRequestMessage
            {
                CANChannelId = Id,
            }.SendTo(port);
        }

        public override void WriteLoggingConfiguration(IPort port)
        {
            new CANWriteLoggingInfoRequestMessage
            {
                CANChannelId = Id,
                LoggingEnabled = LoggingEnabled,
            }.SendTo(port);

            // Called after SendTo, so the value just sent is treated as the accepted state.
            AcceptChanges();
        }

        /// <summary>
        /// The save, load and default requests carry only the channel id and leave LoggingEnabled
        /// here as it is.
        /// </summary>
        public void SaveConfigToEEPROM(IPort port)
        {
            new CANSaveConfigRequestMessage
            {
                CANChannelId = Id,
            }.SendTo(port);
        }

        public void LoadConfigFromEEPROM(IPort port)
        {
            new CANLoadConfigRequestMessage
            {
                CANChannelId = Id,
            }.SendTo(port);
        }

        public void LoadDefaultConfig(IPort port)
        {
            new CANDefaultConfigRequestMessage()
            {
                CANChannelId = Id,
            }.SendTo(port);
        }

        public CANChannelLoggingConfiguration GetLoggingConfiguration()
        {
            return new CANChannelLoggingConfiguration { LoggingEnabled = LoggingEnabled };
        }

        public void SetLoggingConfiguration(CANChannelLoggingConfiguration loggingConfig)
        {
            LoggingEnabled = loggingConfig.LoggingEnabled;
            // Accepting right after the assignment makes a restored configuration count as
            // unchanged rather than as a pending edit.
            AcceptChanges();
        }
    }
}
