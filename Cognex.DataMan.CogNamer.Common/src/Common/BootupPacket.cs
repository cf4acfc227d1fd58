using System.Net;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// Sent once when a device starts; it carries the same records as Hello.
	/// </summary>
	public class BootupPacket : HelloPacket
	{
		public BootupPacket(int cogNamerDeviceType, string modelNumber, string description, string firmwareVersion,
		                    string serialNumber, string hostName, int multicastPort, int productId,
		                    NetworkInterfaceInfo networkInterface, ServicesList services, IPAddress overrideIpAddress = null)
			: base(CommandType.Bootup, cogNamerDeviceType, modelNumber, description, firmwareVersion, serialNumber, hostName,
			       multicastPort, productId, networkInterface, services, overrideIpAddress)
		{
		}
	}
}
