using System;

namespace Brarivik.Common.Types
{
    public static class CommonEnums
    {
        /// <summary>
        /// Fieldbus protocols a device runs, as read from its active-protocol object.
        /// </summary>
        [Flags]
        public enum ActiveProtocolsType : ushort
        {
            None = 0,
            StandardEthernet = 0x0001,
            EthernetIp = 0x0002,
            ModbusTcpIp = 0x0004,
            ProfinetRt = 0x0008
        }

        /// <summary>
        /// Protocol coded in bits 20-23 of the gateway id.
        /// </summary>
        public enum ProtocolsEnum : byte
        {
            DeviceNet = 0,
            Profibus = 1,
            CcLink = 2
        }
    }
}
