using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// MAC addresses of the systems the sender of an Identify already knows.
	/// </summary>
	public class KnownSystemsList : List<PhysicalAddress>
	{
	}
}
