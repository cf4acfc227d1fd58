using System.Net;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// Announces a device: its type, model, description, firmware, serial number, host name, product
	/// id, services, and the MAC, IP address and settings of the interface it is sent on. The IP
	/// address is overrideIpAddress when one is given (e.g. the address behind a NAT router).
	/// </summary>
	public class HelloPacket : CogNamerPacket
	{
		public HelloPacket(int cogNamerDeviceType, string modelNumber, string description, string firmwareVersion,
		                   string serialNumber, string hostName, int multicastPort, int productId,
		                   NetworkInterfaceInfo networkInterface, ServicesList services, IPAddress overrideIpAddress = null)
			: this(CommandType.Hello, cogNamerDeviceType, modelNumber, description, firmwareVersion, serialNumber, hostName,
			       multicastPort, productId, networkInterface, services, overrideIpAddress)
		{
		}

		protected HelloPacket(CommandType command, int cogNamerDeviceType, string modelNumber, string description, string firmwareVersion,
		                      string serialNumber, string hostName, int multicastPort, int productId,
		                      NetworkInterfaceInfo networkInterface, ServicesList services, IPAddress overrideIpAddress)
			: base(command, FlagType.None, ErrorCode.Success)
		{
			MulticastPort = multicastPort;

			AddRecord(new MacAddressRecord(networkInterface.MacAddress));
			AddRecord(new CogNamerRecord(RecordType.DeviceType, cogNamerDeviceType));
			AddRecord(new HostNameRecord(hostName));
			AddRecord(new IPAddressRecord(overrideIpAddress ?? networkInterface.IpAddress));
			AddRecord(new NetworkSettingsRecord(networkInterface.IsDhcpEnabled, false, networkInterface.SubnetMask,
			                                    networkInterface.Gateway, networkInterface.DnsServer, networkInterface.Domain));
			AddRecord(new CogNamerRecord(RecordType.ModelNumber, modelNumber));
			AddRecord(new CogNamerRecord(RecordType.SerialNumber, serialNumber));
			AddRecord(new CogNamerRecord(RecordType.FirmwareVersion, firmwareVersion));
			AddRecord(new CogNamerRecord(RecordType.Description, description));
			AddRecord(new CogNamerRecord(RecordType.ProductId, productId));
			AddRecord(new CogNamerRecord(RecordType.Services, string.Join(",", services)));
		}

		/// <summary>
		/// Kept with the packet only; the record set has no place for it.
		/// </summary>
		public int MulticastPort { get; private set; }
	}
}
