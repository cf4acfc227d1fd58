using System;
using System.Text;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Ibtp
{
    /// <summary>
    /// Raw discovery frame fields in protocol order. The array defaults set the fixed field sizes,
    /// and the defaults as a whole describe a version 2 request frame.
    /// </summary>
    public class IbtpFrame
    {
        /// <summary>
        /// Static value of the IBTP Cookie field 
        /// </summary>
        public static uint cookieIbtpValue = 0x0306135E;

        /// <summary>
        /// Command values of the GOM object access.
        /// </summary>
        public const byte IbtpCommandGetGomObj = 12;
        public const byte IbtpCommandSetGomObj = 13;

        /// <summary>
        /// Values of Ver for IBTP 1.02, 1.11 and 1.12.
        /// </summary>
        public const byte IbtpVersion102 = 2;
        public const byte IbtpVersion111 = 3;
        public const byte IbtpVersion112 = 4;

        /// <summary>
        /// 32 bit IBTP protocol identifier
        /// </summary>
        public uint Cookie { get; set; } = cookieIbtpValue;

        /// <summary>
        /// Protocol Version
        /// </summary>
        public byte Ver { get; set; } = 2;

        /// <summary>
        /// Opcode for request/response
        /// 1 = Request
        /// 2 = Success Response
        /// 3 = Error Response
        /// </summary>
        public byte Opcode { get; set; } = 1;

        /// <summary>
        /// Command to perform on the device (includes all requests and responses)
        /// </summary>
        public byte Cmd { get; set; } = 1;

        /// <summary>
        /// Error code for the response. Zero by default.
        /// </summary>
        public byte Err { get; set; }

        // Dynamic fields
        // Value size is specific to the appended field

        /// <summary>
        /// Device MAC address
        /// </summary>
        public byte[] Mac { get; set; } = new byte[6];

        /// <summary>
        /// IP Address of IBTP device.
        /// </summary>
        public IPAddress IpAddress { get; set; }

        /// <summary>
        /// IP Subnet Mask of the IBTP device
        /// </summary>
        public IPAddress SubNetMask { get; set; }

        /// <summary>
        /// Gateway IP Address expressed as a 32 bit integer
        /// </summary>
        public uint GatewayAddress { get; set; }

        /// <summary>
        /// The bytes are reversed so that GatewayAddress is read as a big-endian value on a
        /// little-endian host. For example, 0xC0A80001 gives 192.168.0.1.
        /// </summary>
        public IPAddress GatewayIpAddress { get { return new IPAddress(BitConverter.GetBytes(GatewayAddress).Reverse().ToArray()); } }

        /// <summary>
        /// This builds a new PhysicalAddress on every read, so the result follows the current
        /// contents of Mac.
        /// </summary>
        public PhysicalAddress MacPhysicalAddress { get { return new PhysicalAddress(Mac); } }

        /// <summary>
        /// Modus of the IBTP device.
        /// </summary>
        public int? Mode { get; set; }

        /// <summary>
        /// Typecode of the IBTP device.
        /// </summary>
        public int Typecode { get; set; }

        /// <summary>
        /// Firmware Version of the IBTP device.
        /// </summary>
        public uint FwVersion { get; set; }  // Version is 32 bit

        public Version FwVersionAsVersion 
        { 
            get 
            { 
                // The bytes are reversed so the most significant byte becomes Major. For example,
                // 0x01020304 gives 1.2.3.4.
                var version = BitConverter.GetBytes(FwVersion).Reverse().ToArray(); 
                return new Version(version[0], version[1], version[2], version[3]); 
            } 
        }

        /// <summary>
        /// Capabilities supported by the IBTP device.
        /// Capabilities are a bit field where a 1 indicated support for a specific capability.
        /// </summary>
        public byte[] Capabilities { get; set; } = new byte[4];

        /// <summary>
        /// DeviceName is the friendly user configurable name for the IBTP device.
        /// </summary>
        public byte[] DeviceName { get; set; } = new byte[65];

        /// <summary>
        /// Identification of the gateway that recieved the frame.
        /// If not coming from a gateway, the value is 0.
        /// </summary>
        public uint GatewayId { get; set; }

        /// <summary>
        /// Manufacturer ID of the IBTP device.
        /// </summary>
        public ushort ManufacturerId { get; set; }

        /// <summary>
        /// HostID of the client using the GOM
        /// </summary>
        public byte[] Hostid { get; set; } = new byte[33];

        /// <summary>
        /// Spare space in the IBTP frame
        /// </summary>
        public byte[] Spare { get; set; } = new byte[117];

        /// <summary>
        /// GOM instance identifier.
        /// </summary>
        public short GomInstance { get; set; }

        /// <summary>
        /// GOM instance length in bytes.
        /// This includes 4 bytes for the UID.
        /// </summary>
        public short GomSize { get; set; }

        /// <summary>
        /// GOM instance unique identifier.
        /// </summary>
        public byte[] GomUid { get; set; } = new byte[4];

        /// <summary>
        /// GOM instance data value.
        /// </summary>
        public byte[] GomData { get; set; } = new byte[64];

        /// <summary>
        /// The date and time the frame was received by the host.
        /// </summary>
        public DateTime ReceivedDateTime { get; set; }

        /// <summary>
        /// Key shared by a GOM request and its reply: device MAC, GOM uid and instance.
        /// </summary>
        public string GetFrameId()
        {
            return $"{MacPhysicalAddress}-{BitConverter.ToString(GomUid)}-{GomInstance}";
        }
    }
}
