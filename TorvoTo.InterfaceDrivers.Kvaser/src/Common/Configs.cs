namespace TorvoTo.InterfaceDrivers.Common
{
    public class InterfaceConfigBase
    {
        /// <summary>
        /// Bit rate in bits per second (or a driver's own encoded value).
        /// </summary>
        public int BaudRate { get; set; } = 500000;

        public bool SilentMode { get; set; }
    }

    public class CanInterfaceConfig : InterfaceConfigBase
    {
        public int Tseg1 { get; set; }
        public int Tseg2 { get; set; }
        public int SynchronizationJumpWidth { get; set; }
        public int NoSamp { get; set; } = 1;
        /// <summary>
        /// Milliseconds to wait for a frame to leave.
        /// </summary>
        public int WriteTimeout { get; set; } = 1000;
        public bool TxEcho { get; set; }
    }

    public class CanFDInterfaceConfig : CanInterfaceConfig
    {
        public FDType FDType { get; set; }
        public int DataPhaseBaudRate { get; set; } = 2000000;
        public int Tseg1_FD { get; set; }
        public int Tseg2_FD { get; set; }
        public int SynchronizationJumpWidth_FD { get; set; }
    }
}
