using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Writes a digital-to-analogue conversion value.
    /// </summary>
    /// <remarks>
    /// This will disable the associated pulse generator, if present.
    /// This will cause an <see cref="OnError"/> if no DAC is present.
    /// </remarks>
    public class DACWriteValueRequestMessage : AnalogueOutputChannelIdRequestMessage
    {
        /// <summary>
        /// Value that will power down the DAC.
        /// </summary>
        public const ushort cPoweredDownValue = 0xffff;
        /// <summary>
        /// Minimum effective DAC value.
        /// </summary>
        public const ushort cMinValue = 0x000;
        /// <summary>
        /// Maximum effective DAC value.
        /// </summary>
        public const ushort cMaxValue = 0xfff;

        /// <inheritdoc/>
        public override MessageId Id => MessageId.DACWriteValue;
        /// <summary>
        /// 12-bit, right-aligned value to write to the DAC.
        /// Supported voltage depends on the DAC device.
        /// <para /> Allowed values:
        /// <para />    <see cref="cMinValue"/> - <see cref="cMaxValue"/> (inclusive)
        /// <para />    <see cref="cPoweredDownValue"/>
        /// </summary>
        public ushort Value
        {
            get => mValue;
            // The power-down value 0xffff is checked before clamping, because clamping would
            // otherwise turn it into 0xfff, a normal output value. Any other value is forced into
            // 0x000-0xfff, so 0x1234 becomes 0xfff.
            set => mValue = value == cPoweredDownValue ? cPoweredDownValue : value.Clamp(cMinValue, cMaxValue);
        }

        /// <summary>
        /// The default of 0x000 is the minimum effective value rather than power-down.
        /// </summary>
        private ushort mValue = cMinValue;

        /// <inheritdoc/>
        protected override byte[] GetBytes()
        {
            // BitConverter follows the platform's byte order, which is little-endian on the usual
            // targets, so 0x0abc is sent as bytes 0xbc, 0x0a after the channel id.
            return base.GetBytes().Concat(BitConverter.GetBytes(Value)).ToArray();
        }
    }
}
