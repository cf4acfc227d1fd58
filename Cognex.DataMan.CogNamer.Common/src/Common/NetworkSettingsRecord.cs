using System.Linq;
using System.Net;
using System.Text;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// Data: option bits (1 = DHCP, 2 = link-local fallback), subnet mask, gateway and DNS server
	/// (4 bytes each; a missing address is 0.0.0.0), then the domain as UTF-8.
	/// </summary>
	public class NetworkSettingsRecord : CogNamerRecord
	{
		private const int DomainOffset = 13;

		public NetworkSettingsRecord(bool isDhcpEnabled, bool isLinkLocalEnabled, IPAddress subnetMask, IPAddress gateway, IPAddress dnsServer, string domain)
			: base(RecordType.NetworkSettings,
				new[] { (byte)((isDhcpEnabled ? 1 : 0) | (isLinkLocalEnabled ? 2 : 0)) }
					.Concat((subnetMask ?? IPAddress.Any).GetAddressBytes())
					.Concat((gateway ?? IPAddress.Any).GetAddressBytes())
					.Concat((dnsServer ?? IPAddress.Any).GetAddressBytes())
					.Concat(Encoding.UTF8.GetBytes(domain ?? string.Empty)).ToArray())
		{
		}

		internal NetworkSettingsRecord(byte[] data)
			: base(RecordType.NetworkSettings, data)
		{
		}

		public bool IsDhcpEnabled => Data.Length > 0 && (Data[0] & 1) != 0;

		public bool IsLinkLocalEnabled => Data.Length > 0 && (Data[0] & 2) != 0;

		public IPAddress SubnetMask => AddressAt(1);

		public IPAddress Gateway => AddressAt(5);

		public IPAddress DnsServer => AddressAt(9);

		public string Domain => Data.Length > DomainOffset ? Encoding.UTF8.GetString(Data, DomainOffset, Data.Length - DomainOffset) : string.Empty;

		private IPAddress AddressAt(int offset)
		{
			return Data.Length >= offset + 4 ? new IPAddress(Data.Skip(offset).Take(4).ToArray()) : IPAddress.Any;
		}
	}
}
