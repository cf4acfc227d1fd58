using System.Linq;
using System.Net.NetworkInformation;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// Data: the MAC addresses of the known systems, six bytes each.
	/// </summary>
	public class KnownSystemsRecord : CogNamerRecord
	{
		private const int MacLength = 6;

		public KnownSystemsRecord(KnownSystemsList knownSystems)
			: base(RecordType.KnownSystems, knownSystems.SelectMany(mac => mac.GetAddressBytes()).ToArray())
		{
		}

		internal KnownSystemsRecord(byte[] data)
			: base(RecordType.KnownSystems, data)
		{
		}

		public KnownSystemsList KnownSystems
		{
			get
			{
				var list = new KnownSystemsList();
				for (var offset = 0; offset + MacLength <= Data.Length; offset += MacLength)
				{
					list.Add(new PhysicalAddress(Data.Skip(offset).Take(MacLength).ToArray()));
				}
				return list;
			}
		}
	}
}
