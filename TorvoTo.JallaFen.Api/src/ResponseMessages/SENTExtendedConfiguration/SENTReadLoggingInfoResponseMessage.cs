/*
 * Decodes a SENT channel's logging settings from data byte 1. It reuses the masks and bit index of
 * SENTWriteLoggingInfoRequestMessage, so the read-back follows the same bit layout that the write
 * request encodes.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    public class SENTReadLoggingInfoResponseMessage : SENTChannelIdResponseMessage
    {
        public bool LoggingEnabled { get; private set; }
        public ChannelLogMode ChannelLogMode { get; private set; }
        public LogMode LogMode { get; private set; }

        protected override void ExtractValues()
        {
            //get the channel id
            base.ExtractValues();

            //put the data the property variables
            var byteWithLoggingEnabled = Data[1];
            // All three fields share byte 1; channel log mode, log mode and the enabled flag each
            // come from their own mask or bit.
            ChannelLogMode = (ChannelLogMode)byteWithLoggingEnabled.GetMaskedData(SENTWriteLoggingInfoRequestMessage.cChannelLogModeMask);
            LogMode = (LogMode)byteWithLoggingEnabled.GetMaskedData(SENTWriteLoggingInfoRequestMessage.cLogModeMask);
            LoggingEnabled = byteWithLoggingEnabled.GetBit(SENTWriteLoggingInfoRequestMessage.cLoggingEnabledBit);


        }
    }
}
