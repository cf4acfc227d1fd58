/*
 * Decodes a SENT channel configuration from bit fields packed into payload bytes 0 to 2 plus two
 * 16-bit words, and can copy the decoded values into a SENTChannelConfiguration. The conversion
 * only reads the properties, so extraction has to run first or it copies default values.
 */
using System.Diagnostics;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    public class SENTReadCfgResponseMessage : SENTChannelIdResponseMessage
    {
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool Invert { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool SwapFastDataNibbles { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public byte NibbleCount { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public CrcMode CrcMode { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Direction Direction { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool AutoStart { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool SPCEnable { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool SlowTXCrcFault { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool SlowTXEcho { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public SlowChannelMode SlowChannelMode { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ForwardEchoMode ForwardEchoMode { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool PulsePauseEnable { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint UnitTimeNs { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ushort PausePulse { get; private set; }

        /// <summary>
        /// Copies each property one to one except the unit time, which is divided by 1000 as a
        /// decimal, so 3000 becomes 3.0 with no integer truncation.
        /// </summary>
        public SENTChannelConfiguration ToSENTChannelConfiguration()
        {
            return new SENTChannelConfiguration
            {
                InvertPolarity = Invert,
                SwapFastDataNibbles = SwapFastDataNibbles,
                NibbleCount = NibbleCount,
                CrcMode = CrcMode,
                Direction = Direction,
                AutoStart = AutoStart,
                SPCEnabled = SPCEnable,
                SlowChannelTXCrcFault = SlowTXCrcFault,
                SlowTXEcho = SlowTXEcho,
                SlowChannelMode = SlowChannelMode,
                FwEchoMode = ForwardEchoMode,
                PulsePause = PulsePauseEnable,
                UnitTime = UnitTimeNs / 1000M,
                PulsePauseFramePeriod = PausePulse
            };
        }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            // Byte 0 only carries the invert flag at bit 4 and the nibble-swap flag at bit 3; its
            // other bits are not read.
            byte b = Data[0];
            Invert = b.GetBit(4);
            SwapFastDataNibbles = b.GetBit(3);
            // Byte 1 packs the nibble count in the high nibble, CRC mode in bits 3 and 2,
            // direction in bit 1 and auto start in bit 0.
            byte data = Data[1];
            NibbleCount = data.GetMaskedData(240);
            CrcMode = (CrcMode) data.GetMaskedData(12);
            Direction = (Direction) data.GetMaskedData(2);
            AutoStart = data.GetBit(0);
            // Byte 2 packs three flags in bits 7 to 5, slow channel mode in bits 4 and 3, forward
            // echo mode in bits 2 and 1, and pulse pause in bit 0.
            byte data2 = Data[2];
            SPCEnable = data2.GetBit(7);
            SlowTXCrcFault = data2.GetBit(6);
            SlowTXEcho = data2.GetBit(5);
            SlowChannelMode = (SlowChannelMode) data2.GetMaskedData(24);
            ForwardEchoMode = (ForwardEchoMode) data2.GetMaskedData(6);
            PulsePauseEnable = data2.GetBit(0);
            // The raw word counts steps of 10: raw 300 gives 3000, and the largest word, 65535,
            // gives 655350, which still fits a uint.
            UnitTimeNs = 10U * System.BitConverter.ToUInt16(Data, 3);
            // Both words are read in machine byte order, so the payload needs at least seven
            // bytes.
            PausePulse = System.BitConverter.ToUInt16(Data, 5);
        }
    }
}
