namespace Cognex.DataMan.CogNamer.Common
{
	public class HostNameRecord : CogNamerRecord
	{
		public HostNameRecord(string hostName)
			: base(RecordType.HostName, hostName)
		{
		}

		internal HostNameRecord(byte[] data)
			: base(RecordType.HostName, data)
		{
		}

		public string HostName => Text;
	}
}
