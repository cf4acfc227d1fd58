using System.Net;

namespace Cognex.DataMan.CogNamer.Common
{
	public class IPAddressRecord : CogNamerRecord
	{
		public IPAddressRecord(IPAddress address)
			: base(RecordType.IPAddress, (address ?? IPAddress.Any).GetAddressBytes())
		{
		}

		internal IPAddressRecord(byte[] data)
			: base(RecordType.IPAddress, data)
		{
		}

		/// <summary>
		/// IPAddress.None when the data is not four bytes long.
		/// </summary>
		public IPAddress Address => Data.Length == 4 ? new IPAddress(Data) : IPAddress.None;
	}
}
