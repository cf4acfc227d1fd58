/*
 * Holds USB throttle and transmit wait count settings for Kvaser.
 */
namespace TorvoTo.InterfaceDrivers.Kvaser
{
    public class KvaserSystemConfig
    {
        public int UsbThrottle { get; set; }

        public ushort TxWaitCount { get; set; }
    }
}
