using System;
using System.Net;
using static Brarivik.Common.Types.CommonEnums;
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Ibtp
{
    /// <summary>
    /// Describes one discovered device in host-friendly types, next to the raw wire fields held by
    /// IbtpFrame.
    /// </summary>
    public class IbtpDevice
    {
        /// <summary>
        /// This is the local adapter the device was seen through, which is distinct from the
        /// device's own IpAddress.
        /// </summary>
        public IPAddress NetworkAdapterIp { get; set; }

        /// <summary>
        /// Physical MAC address if the IBTP device
        /// </summary>
        public PhysicalAddress MacAddress { get; set; }

        /// <summary>
        /// IP Address of the IBTP device
        /// </summary>
        public IPAddress IpAddress { get; set; }

        /// <summary>
        /// IP Subnet Mask of the IBTP device
        /// </summary>
        public IPAddress SubNetMask { get; set; }

        /// <summary>
        /// IP address of the gateway device.
        /// </summary>
        public IPAddress Gateway { get; set; }

        /// <summary>
        /// Modus of the IBTP device.
        /// </summary>
        public int? Modus { get; set; }

        /// <summary>
        /// Firmware Version of the IBTP device.
        /// </summary>
        public IPAddress Version { get; set; }  // Version is 32 bit

        /// <summary>
        /// IBTP Version of the IBTP device.
        /// </summary>
        public string IbtpVersion { get; set; }

        /// <summary>
        /// Firmware Type of the IBTP device.
        /// </summary>
        public string Type { get; set; } = "";

        /// <summary>
        /// Manufacturer ID of the IBTP device.
        /// </summary>
        public int ManufacturerId { get; set; }

        /// <summary>
        /// Factory or Series name for the IBTP device.
        /// </summary>
        public string Name { get; set; } = "";

        /// <summary>
        /// Supports a power reset.
        /// </summary>
        public bool SupportsPowerReset { get; set; }

        /// <summary>
        /// Supports a Legacy factory reset.
        /// </summary>
        public bool SupportsLegacyFactoryReset { get; set; }

        /// <summary>
        /// Supports a factory reset.
        /// </summary>
        public bool SupportsFactoryReset { get; set; }

        /// <summary>
        /// Supports a network reset.
        /// </summary>
        public bool SupportsNetworkReset { get; set; }

        /// <summary>
        /// Supports locating an IBTP device.
        /// </summary>
        public bool SupportsWink { get; set; }

        /// <summary>
        /// Supports GOM read.
        /// </summary>
        public bool SupportsGomRead { get; set; }

        /// <summary>
        /// Supports GOM write.
        /// </summary>
        public bool SupportsGomWrite { get; set; }

        /// <summary>
        /// Gets if the IBTP device has active protocols.
        /// </summary>
        public bool? HasActiveProtocols { get; set; }

        /// <summary>
        /// Gets the active protocol(s) of the IBTP device.
        /// </summary>
        public ActiveProtocolsType ActiveProtocols { get; set; }

        /// <summary>
        /// Gets the gateway identification that the IBTP device is connected to.
        /// </summary>
        public uint GatewayId { get; set; }

        /// <summary>
        /// Gets if the gateway identification is programmable or hard-coded.
        /// </summary>
        public bool IsProgrammableFromGatewayId { get; set; }

        /// <summary>
        /// Gets the gateway protocol based on the gateway identification.
        /// </summary>
        public ProtocolsEnum ProtocolFromGatewayId { get; set; }

        /// <summary>
        /// The date and time the device was received by the host.
        /// </summary>
        public DateTime ReceivedDateTime { get; set; }

        /// <summary>
        /// These values must stay equal to the numeric opcodes carried in IbtpFrame.Opcode (1, 2,
        /// 3).
        /// </summary>
        public enum OpcodeEnum : byte
        {
            Request = 1,
            SuccessResponse = 2,
            ErrorResponse = 3
        }
        /// <summary>
        /// The op code the device uses for communication.
        /// </summary>
        public OpcodeEnum Opcode { get; set; }
    }
}
