using System;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    public class SENTADCReadConfigResponseMessage : AnalogueInputChannelIdResponseMessage
    {
        public ADCConfigOperation Operation { get; private set; }
        public ChannelId? BoundSENTChannelId { get; private set; }
        public NibbleOrder? NibbleOrder { get; private set; }
        public byte? StartBit { get; private set; }
        public byte? BitLength { get; private set; }
        public short? Offset { get; private set; }
        public float? Multiplier { get; private set; }

        protected override void ExtractValues()
        {
            
            base.ExtractValues();

            var operationChannelAndAdcId = Data[0];
            // The same operation bit as the write request decides which layout follows: registers
            // and offset, or a single multiplier value.
            Operation = operationChannelAndAdcId.GetBit(SENTADCWriteConfigRequestMessage.cOperationBit)
                ? ADCConfigOperation.Multiplier
                : ADCConfigOperation.ConfigurationRegistersAndOffset;

            if (Operation == ADCConfigOperation.ConfigurationRegistersAndOffset)
            {
                //get the If channel id
                var ifChannel = operationChannelAndAdcId.GetMaskedData(0b0011_1000);
                // A field value of zero means no SENT channel is bound. Any other value is one
                // more than the channel id, so 1 maps to channel 0.
                if (ifChannel == 0) BoundSENTChannelId = null;
                else BoundSENTChannelId = (ChannelId)(byte)(ifChannel - 1);

                //get the nibble order
                var byteWithNibbleOrderStartAndBit = Data[1];
                NibbleOrder = byteWithNibbleOrderStartAndBit.GetBit(SENTADCWriteConfigRequestMessage.cNibbleOrderBit) ? Misc.NibbleOrder.LittleEndian : Misc.NibbleOrder.BigEndian;
                StartBit = byteWithNibbleOrderStartAndBit.GetMaskedData(0b0001_1111);
                BitLength = Data[2].GetMaskedData(0b0011_1111);
                // The offset is 2 bytes at indexes 3–4, read in the host's byte order by
                // BitConverter.
                Offset = BitConverter.ToInt16(Data, 3);
            }
            else
            {
                // In multiplier mode only Multiplier is set and the register properties stay null. The
                // float takes bytes 1–4.
                Multiplier = BitConverter.ToSingle(Data, 1);
            }

        }
    }
}
