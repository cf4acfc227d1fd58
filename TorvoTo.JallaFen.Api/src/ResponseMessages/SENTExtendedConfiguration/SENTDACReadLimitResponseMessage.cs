/*
 * Reads the DAC output voltage limits as two unsigned 16-bit values, the minimum from bytes 1–2
 * and the maximum from bytes 3–4; byte 0 is not read here.
 */
using System;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    public class SENTDACReadLimitResponseMessage : AnalogueOutputChannelIdResponseMessage
    {
        public ushort MinVoltage { get; private set; }
        public ushort MaxVoltage { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            MinVoltage = BitConverter.ToUInt16(Data, 1);
            MaxVoltage = BitConverter.ToUInt16(Data, 3);
        }
    }
}
