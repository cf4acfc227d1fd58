/*
 * Interface definitions that callers edit in place, then persist by calling Save.
 */
using System.Collections.Generic;

namespace Cognex.DataMan.CogNamer.Common
{
	public interface INetworkConfigurationFileManager
	{
		IEnumerable<NetworkInterfaceDefinition> InterfaceDefinitions { get; }

		void Save();
	}
}
