/*
 * Record type codes: None is zero, KnownSystems and Credentials are 1 and 2, DeviceType through
 * MinimumFirmwareVersion run from 32 to 49, and DeviceSpecificInformation is 64.
 */
namespace Cognex.DataMan.CogNamer.Common
{
	public enum RecordType
	{
		None = 0,
		KnownSystems = 1,
		Credentials = 2,
		DeviceType = 32,
		MACAddress = 33,
		HostName = 34,
		IPAddress = 35,
		NetworkSettings = 36,
		ModelNumber = 37,
		SerialNumber = 38,
		FirmwareVersion = 39,
		Description = 40,
		GroupName = 41,
		OrderingNumber = 42,
		Services = 43,
		LanguageId = 44,
		Comments = 45,
		ApplicationId = 46,
		DefaultName = 47,
		ProductId = 48,
		MinimumFirmwareVersion = 49,
		DeviceSpecificInformation = 64
	}
}
