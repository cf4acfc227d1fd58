/*
 * Reads back only which kind of ADC configuration write was acknowledged, checking the same
 * operation bit in byte 0 that the write request sets.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    public class SENTADCWriteConfigResponseMessage : AnalogueInputChannelIdResponseMessage
    {
        public ADCConfigOperation Operation { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            // A set bit means the multiplier was written; a clear bit means the configuration
            // registers and offset were written.
            Operation = Data[0].GetBit(SENTADCWriteConfigRequestMessage.cOperationBit)
                                ? ADCConfigOperation.Multiplier
                                : ADCConfigOperation.ConfigurationRegistersAndOffset;
            
        }
    }
}
