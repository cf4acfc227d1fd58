/*
 * Carries the interfaces that appeared and disappeared in one detected change;
 * NetworkInterfaceManager raises it only when at least one of the two lists is non-empty.
 */
using System;
using System.Collections.Generic;

namespace Cognex.DataMan.CogNamer.Common
{
	public class NetworkInterfacesChangedEventArgs : EventArgs
	{
		public NetworkInterfacesChangedEventArgs(
			IEnumerable<NetworkInterfaceInfo> newInterfaces, IEnumerable<NetworkInterfaceInfo> removedInterfaces)
		{
			NewInterfaces = newInterfaces;
			RemovedInterfaces = removedInterfaces;
		}

		public IEnumerable<NetworkInterfaceInfo> NewInterfaces { get; private set; }

		public IEnumerable<NetworkInterfaceInfo> RemovedInterfaces { get; private set; }
	}
}
