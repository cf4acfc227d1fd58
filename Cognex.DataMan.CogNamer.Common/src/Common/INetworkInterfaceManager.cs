/*
 * Contract for listing usable network interfaces, applying host name and IP settings to one, and
 * reporting interfaces that appear or disappear through an event between Start and Stop.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Cognex.DataMan.CogNamer.Common
{
	public interface INetworkInterfaceManager
	{
		IEnumerable<NetworkInterfaceInfo> AvailableInterfaces { get; }

		bool SetNetworkSettings(NetworkInterfaceInfo networkInterface, string hostName, bool isDhcpEnabled, IPAddress staticIp, IPAddress subnetMask, IPAddress defaultGateway);

		event EventHandler<NetworkInterfacesChangedEventArgs> NetworkInterfacesChanged;

		bool Start();

		bool Stop();
	}
}
