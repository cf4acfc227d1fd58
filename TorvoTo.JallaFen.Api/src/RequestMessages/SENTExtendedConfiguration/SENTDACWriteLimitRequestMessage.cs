/*
 * Encodes a DAC voltage-limit request: the base output-channel bytes followed by MinVoltage and
 * MaxVoltage, two bytes each in BitConverter's machine byte order.
 */
using TorvoTo.JallaFen.Api.Misc;
using System;
using System.Linq;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    public class SENTDACWriteLimitRequestMessage : AnalogueOutputChannelIdRequestMessage
    {
        public override MessageId Id => MessageId.SENTDACWriteLimit;

        public ushort MinVoltage { get; set; }

        public ushort MaxVoltage { get; set; }

        protected override byte[] GetBytes()
        {
            return base.GetBytes().Concat(BitConverter.GetBytes(MinVoltage))
                .Concat(BitConverter.GetBytes(MaxVoltage)).ToArray();
        }
    }
}
