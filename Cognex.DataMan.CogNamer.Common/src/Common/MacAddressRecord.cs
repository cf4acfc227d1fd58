using System.Net.NetworkInformation;

namespace Cognex.DataMan.CogNamer.Common
{
	public class MacAddressRecord : CogNamerRecord
	{
		public MacAddressRecord(PhysicalAddress address)
			: base(RecordType.MACAddress, address.GetAddressBytes())
		{
		}

		internal MacAddressRecord(byte[] data)
			: base(RecordType.MACAddress, data)
		{
		}

		public PhysicalAddress Address => new PhysicalAddress(Data);
	}
}
