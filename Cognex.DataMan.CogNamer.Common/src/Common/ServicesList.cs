using System.Collections.Generic;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// Names of the services a device announces in Hello and Bootup, sent as one Services record
	/// with the names separated by commas.
	/// </summary>
	public class ServicesList : List<string>
	{
		public ServicesList()
		{
		}

		public ServicesList(IEnumerable<string> services)
			: base(services)
		{
		}
	}
}
