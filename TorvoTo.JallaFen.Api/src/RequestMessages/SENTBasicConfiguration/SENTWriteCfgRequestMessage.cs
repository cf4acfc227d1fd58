using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Writes a configuration settings for a given channel.
    /// </summary>
    public class SENTWriteCfgRequestMessage : SENTChannelIdRequestMessage
    {
        /// <summary>
        /// Invert polarity bit (<see cref="Invert"/>).
        /// </summary>
        public const byte cInvertBit = 4;
        /// <summary>
        /// Swap fast data nibbles bit (<see cref="SwapFastDataNibbles"/>).
        /// </summary>
        public const byte cSwapFastDataNibblesBit = 3;
        /// <summary>
        /// Auto start bit (<see cref="AutoStart"/>).
        /// </summary>
        public const byte cAutoStartBit = 0;

        /// <summary>
        /// SPC enable bit (<see cref="SPCEnable"/>).
        /// </summary>
        public const byte cSPCEnableBit = 7;
        /// <summary>
        /// RX CRC fault bit (<see cref="SlowTXCrcFault"/>).
        /// If set then simulate CRC fault.
        /// If cleared then calculate CRC fault.
        /// </summary>
        public const byte cSlowTXCrcFaultBit = 6;
        /// <summary>
        /// TX echo bit (<see cref="SlowTXEcho"/>).
        /// </summary>
        public const byte cSlowTXEchoBit = 5;
        /// <summary>
        /// Pulse pause mode enable (<see cref="PulsePauseEnable"/>).
        /// </summary>
        public const byte cPulsePauseEnableBit = 0;

        /// <summary>
        /// Mask for the number of nibble bits 
        /// (<see cref="NibbleCount"/>).
        /// </summary>
        public const byte cNibbleCountMask = 0b11110000;
        /// <summary>
        /// Mask for the CRC mode bits (<see cref="CrcMode"/>).
        /// </summary>
        public const byte cCrcModeMask = 0b00001100;
        /// <summary>
        /// Mask for the direction mode bits (<see cref="Direction"/>).
        /// </summary>
        public const byte cDirectionMask = 0b00000010;

        /// <summary>
        /// Mask for the SENT channel mode
        /// (<see cref="SlowChannelMode"/>).
        /// </summary>
        public const byte cSlowChannelModeMask = 0b00011000;
        /// <summary>
        /// Mask for the forward echo capabilities bits
        /// (<see cref="ForwardEchoMode"/>).
        /// </summary>
        public const byte cForwardEchoModeMask = 0b00000110;

        /// <inheritdoc/>
        public override MessageId Id => MessageId.SENTWriteCfg;
        /// <summary>
        /// Invert polarity.
        /// Specifies a signal polarity that is opposite to the SENT signal pulled low.
        /// </summary>
        public bool Invert { get; set; }
        /// <summary>
        /// Swap lower and upper nibbles of the 16-bit fast channel data.
        /// </summary>
        public bool SwapFastDataNibbles { get; set; }
        /// <summary>
        /// Number of 4-bit data nibbles to transmit or capture (not including CRC and optional serial bits).
        /// 0 results in message time being longer than the device supports, and will prevent successful operation.
        /// Acceptable values are 1 - 8, inclusive.
        /// </summary>
        public byte NibbleCount { get => mNibbleCount; set => mNibbleCount = value.Clamp((byte)1, (byte)8); }
        /// <summary>
        /// Configures the calculation mode of the CRC transmitted with each message.
        /// This does not affect the arrangement of the SENT data.
        /// </summary>
        public CrcMode CrcMode { get; set; }
        /// <summary>
        /// Specifies the logical direction of the SENT Channel. 
        /// (Note this is the opposite of the pulse detector polarity, and is only used to simulate a "connector fault" for test and development purposes).
        /// Logical direction modes are applicable only to the fast channel(s).
        /// In <see cref="Direction.Inbound"/> mode, the corresponding pulse detector is expected to receive SENT messages.
        /// In <see cref="Direction.OutboundHigh"/> mode, the pulse generator will generate continuous messages regardless of traffic on the pulse detector.
        /// In <see cref="Direction.OutboundLow"/> mode, the pulse generator will be forced low.
        /// </summary>
        public Direction Direction { get; set; }
        /// <summary>
        /// Specifies if the fast channel pulse generator should start on startup.
        /// If disabled, the fast channel will not start until transmitted when the device will mimic request-response behaviour. 
        /// Once synchronisation is achieved, the device starts requesting for messages over the SENT line.
        /// If no messages are received, the device will continue sending continuous requests on the SENT line.
        /// If enabled, the device will start the fast channel pulse generator and send continuous SENT messages. When a request message is 
        /// received over SENT the device stops sending data and setup the pulse detector to decode and register the request message.
        /// The slow channel is NOT effected by this setting.
        /// </summary>
        public bool AutoStart { get; set; }

        /// <summary>
        /// SPC - Enable the serial pulse communication.
        /// </summary>
        public bool SPCEnable { get; set; }
        /// <summary>
        /// RX CRC fault - When using the slow channel in RX this can be used to simulate a CRC fault.
        /// True -> Simulate CRC fault.
        /// False -> Calculate CRC fault.
        /// </summary>
        public bool SlowTXCrcFault { get; set; }
        /// <summary>
        /// TX echo - When using the slow channel in TX this bit allows you to disable the echo control.
        /// True -> Echo enabled.
        /// False -> Echo disabled.
        /// </summary>
        public bool SlowTXEcho { get; set; }
        /// <summary>
        /// Configure the mode in which the SENT channel will run. Options are <see cref="SlowChannelMode.Rx"/>, <see cref="SlowChannelMode.Tx"/> and <see cref="SlowChannelMode.Disabled"/>.
        /// </summary>
        public SlowChannelMode SlowChannelMode { get; set; }
        /// <summary>
        /// Define the forward echo mode of the channel. Defines how the channel will respond when it detects a message is ready.
        /// Options are <see cref="ForwardEchoMode.Disabled"/> - no forward echo capabilities, <see cref="ForwardEchoMode.FrameOnly"/> - forward the entire frame as fast as possible,
        /// <see cref="ForwardEchoMode.HighLow"/> - forward the message with inverted polarity. E.g. a high pulse will become a low pulse and vice versa.
        /// </summary>
        public ForwardEchoMode ForwardEchoMode { get; set; }
        /// <summary>
        /// Pulse Pause Mode Enable - When enabled the slow TX pulse duration controller will be disabled. Timings are generated using the SPC pulse count and SPC period only.
        /// When a reply is decoded the master will generate a timing pulse that can be used to latch data and validate the received data or clear flags etc. This mode will also force
        /// the fast and slow TX to be off by default.
        /// </summary>
        public bool PulsePauseEnable { get; set; }

        /// <summary>
        /// Unit time (ns).
        /// T_unit_bits defines the SENT unit time - a software controlled register defining the period that represents the 1 unit time period.
        /// Used for frame and slow message timings. SENT specification for T_unit is as follows:
        /// - T_low(S) > 0.1667 * T_high(S) + 12.67 * T_unit
        /// - T_low(S) < 0.1667 * T_high(S) + 56.33 * T_unit
        /// - T_high_min(S) >= 12 * T_unit
        /// Acceptable values are 500-90000.
        /// </summary>
        public uint UnitTimeNs { get => mUnitTimeNs; set => mUnitTimeNs = value.Clamp(500u, 90000u); }

        /// <summary>
        /// Pause Pulse Length - This defines the low state length of a pause pulse when PulsePausePEN = 1 in SENTn_CFG, resolution is 10x the systemclock cycle (10clk = 200us)
        /// Clamped between 120 + 27 * NibbleCount and 848 + 12 * NibbleCount.
        /// </summary>
        public ushort PausePulse { get => mPausePulse; set => mPausePulse = value.Clamp(mMinPause, mMaxPause); }

        /// <summary>
        /// These bounds follow NibbleCount, so changing NibbleCount does not re-clamp a PausePulse
        /// that is already stored. Set NibbleCount first and PausePulse after it.
        /// </summary>
        private ushort mMinPause => (ushort)(120 + 27 * NibbleCount); // 228 for nibble = 4
        private ushort mMaxPause => (ushort)(848 + 12 * NibbleCount); // 896 for nibble = 4
        private byte mNibbleCount;
        private uint mUnitTimeNs;
        private ushort mPausePulse;

        /// <inheritdoc/>
        public SENTWriteCfgRequestMessage()
        {
            // NibbleCount must be set before PausePulse, because mMinPause reads it. With one
            // nibble the minimum pause is 120 + 27 = 147.
            this.NibbleCount = 1;
            this.UnitTimeNs = 500u;
            // The pause starts at the smallest value allowed for the current nibble count.
            this.PausePulse = mMinPause;
        }

        /// <summary>
        /// Constructs a <see cref="SENTWriteCfgRequestMessage"/>
        /// from the given <see cref="SENTChannelConfiguration"/>.
        /// </summary>
        /// <param name="sentChannelConfiguration">SENT Channel Configuration</param>
        public SENTWriteCfgRequestMessage(SENTChannelConfiguration sentChannelConfiguration)
        {
            Invert = sentChannelConfiguration.InvertPolarity;
            SwapFastDataNibbles = sentChannelConfiguration.SwapFastDataNibbles;
            // NibbleCount is assigned before PausePulse so the pause is clamped against the
            // incoming nibble count and not the default of zero. With a zero nibble count the
            // bounds would be 120-848.
            NibbleCount = sentChannelConfiguration.NibbleCount;
            CrcMode = sentChannelConfiguration.CrcMode;
            Direction = sentChannelConfiguration.Direction;
            AutoStart = sentChannelConfiguration.AutoStart;

            SPCEnable = sentChannelConfiguration.SPCEnabled;
            SlowTXCrcFault = sentChannelConfiguration.SlowChannelTXCrcFault;
            SlowTXEcho = sentChannelConfiguration.SlowTXEcho;
            SlowChannelMode = sentChannelConfiguration.SlowChannelMode;
            ForwardEchoMode = sentChannelConfiguration.FwEchoMode;
            PulsePauseEnable = sentChannelConfiguration.PulsePause;

            // UnitTime is converted from microseconds to nanoseconds and then clamped by the
            // setter. For example, 3 gives 3000 ns and 0.2 gives 200, which is raised to 500.
            UnitTimeNs = (uint)(Math.Round(sentChannelConfiguration.UnitTime * 1000));

            // The pause is clamped here using the nibble count assigned above. For 4 nibbles, a
            // value of 1000 becomes 896.
            PausePulse = sentChannelConfiguration.PulsePauseFramePeriod;
        }

        /// <inheritdoc/>
        protected override byte[] GetBytes()
        {
            // The base payload's first byte, the channel id, becomes the first config byte, and
            // the invert and swap flags are ORed into it. This relies on the id never using bits 3
            // or 4.
            var message = base.GetBytes();

            var configByte = message[0];
            if (Invert) configByte |= (byte)(1 << cInvertBit);
            if (SwapFastDataNibbles) configByte |= (byte)(1 << cSwapFastDataNibblesBit);

            var configByte2 = (byte)0;
            // The nibble count fills the upper four bits. The setter keeps it between 1 and 8, so
            // it always fits the field.
            configByte2 |= NibbleCount.ShiftWithMask(cNibbleCountMask);
            configByte2 |= ((byte)CrcMode).ShiftWithMask(cCrcModeMask);
            configByte2 |= ((byte)Direction).ShiftWithMask(cDirectionMask);
            if (AutoStart) configByte2 |= (byte)(1 << cAutoStartBit);

            var configByte3 = (byte)0;
            if (SPCEnable) configByte3 |= (byte)(1 << cSPCEnableBit);
            if (SlowTXCrcFault) configByte3 |= (byte)(1 << cSlowTXCrcFaultBit);
            if (SlowTXEcho) configByte3 |= (byte)(1 << cSlowTXEchoBit);
            configByte3 |= ((byte)SlowChannelMode).ShiftWithMask(cSlowChannelModeMask);
            configByte3 |= ((byte)ForwardEchoMode).ShiftWithMask(cForwardEchoModeMask);
            if (PulsePauseEnable) configByte3 |= (byte)(1 << cPulsePauseEnableBit);

            // The unit time is sent in 10 ns steps. The clamp to 500-90000 gives 50-9000, which
            // fits in a ushort; for example, 3000 ns is sent as 300.
            var unitTime = (ushort)Math.Round(UnitTimeNs / 10.0D);

            // The payload is seven bytes: three config bytes, then the unit time and the pause,
            // each as two bytes in platform byte order. Any base bytes after the first one are
            // dropped.
            return (new byte[] { configByte, configByte2, configByte3 })
                .Concat(BitConverter.GetBytes(unitTime))
                .Concat(BitConverter.GetBytes(PausePulse))
                .ToArray();
        }
    }
}
