/*
 * Builds the payload for the default-config request by taking the base class's bytes and setting
 * bit 7 of the first byte when an immediate EEPROM save is requested.
 */
using System.Text;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.CANCommunicationControl
{
    public class CANDefaultConfigRequestMessage : CANChannelIdRequestMessage
    {
        public const byte cSaveBit = 7;

        public override MessageId Id => MessageId.CANDefaultConfig;

        public bool WriteConfigToEEPROMImmediately { get; set; } = false;

        protected override byte[] GetBytes()
        {
            var lBytes = base.GetBytes();
            if (WriteConfigToEEPROMImmediately)
                lBytes[0] |= (1 << cSaveBit);
            return lBytes;
        }
    }
}
