/*
 * Reads four SPC timing bytes from payload bytes 1 to 4 and can copy them unchanged into a
 * SENTChannelSPCConfiguration; byte 0 is not read here.
 */
using System.Diagnostics;
using TorvoTo.JallaFen.Api.SENTChannels;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    public class SENTReadSPCCfgResponseMessage : SENTChannelIdResponseMessage
    {
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte SPCPulseLengthMin { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte SPCPulseLengthMax { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte SPCPulseLength { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte SPCPeriod { get; private set; }

        /// <summary>
        /// Call after extraction; before it every copied value is still zero.
        /// </summary>
        public SENTChannelSPCConfiguration ToSENTChannelSPCConfiguration()
        {
            return new SENTChannelSPCConfiguration
            {
                SPCPulseLengthMin = this.SPCPulseLengthMin,
                SPCPulseLengthMax = this.SPCPulseLengthMax,
                SPCPulseLength = this.SPCPulseLength,
                SPCPeriod = this.SPCPeriod
            };
        }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            // Minimum, maximum, nominal length and period sit in consecutive bytes, so the payload
            // needs at least five bytes.
            SPCPulseLengthMin = Data[1];
            SPCPulseLengthMax = Data[2];
            SPCPulseLength = Data[3];
            SPCPeriod = Data[4];
        }
    }
}
