/*
 * Decodes the DAC configuration read-back after the base class has run. It reads the bound SENT
 * channel, nibble order, start bit and bit length, plus a 16-bit offset and multiplier, all from
 * fixed byte positions.
 */
using System;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    public class SENTDACReadConfigResponseMessage : AnalogueOutputChannelIdResponseMessage
    {
        public ChannelId? BoundSENTChannelId { get; private set; }
        public NibbleOrder NibbleOrder { get; private set; }
        public byte StartBit { get; private set; }
        public byte BitLength { get; private set; }
        public short Offset { get; private set; }
        public short Multiplier { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            //get the SENT channel id
            var channelAndDacId = Data[0];
            var sentChannel = channelAndDacId.GetMaskedData(0b0011_1000);
            // A zero field means no SENT channel is bound; otherwise the value minus one is the
            // channel id, so 1 maps to ChannelId 0.
            if (sentChannel == 0) BoundSENTChannelId = null;
            else BoundSENTChannelId = (ChannelId)(byte)(sentChannel - 1);

            //get the nibble order
            var byteWithNibbleOrderStartAndBit = Data[1];
            NibbleOrder = byteWithNibbleOrderStartAndBit.GetBit(SENTDACWriteConfigRequestMessage.cNibbleOrderBit) ? NibbleOrder.LittleEndian : NibbleOrder.BigEndian;
            StartBit = byteWithNibbleOrderStartAndBit.GetMaskedData(0b0001_1111);
            BitLength = Data[2].GetMaskedData(0b0011_1111);
            Offset = BitConverter.ToInt16(Data, 3);
            // Unlike the ADC read-back, offset (bytes 3–4) and multiplier (bytes 5–6) are both
            // always parsed here, each as a signed 16-bit value in the host's byte order.
            Multiplier = BitConverter.ToInt16(Data, 5);             

            
        }
    }
}
