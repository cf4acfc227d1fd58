/*
 * Builds the SENT ADC read-config request from the base input-channel bytes, then marks the chosen
 * operation in the first byte.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    public class SENTADCReadConfigRequestMessage : AnalogueInputChannelIdRequestMessage
    {
        public static readonly byte cOperationBit = 6;

        public override MessageId Id => MessageId.SENTADCReadConfig;

        public ADCConfigOperation Operation { get; set; }

        protected override byte[] GetBytes()
        {
            byte[] request = base.GetBytes();

            // A ref to byte 0 lets the OR below change the returned array in place. Bit 6 is set
            // for Multiplier and left clear for any other operation.
            ref byte flags = ref request[0];

            if (Operation == ADCConfigOperation.Multiplier)
                flags |= (byte)(1 << cOperationBit);

            return request;
        }
    }
}
