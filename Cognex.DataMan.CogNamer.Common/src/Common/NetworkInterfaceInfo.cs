/*
 * Builds an IPv4 snapshot of a host network interface: index, name, first IPv4 address and mask,
 * MAC, first IPv4 DNS server and gateway, and DHCP state. GetSupportedInterfaces enumerates the
 * host's adapters. It keeps those that are up, Ethernet or Wi-Fi, IPv4-capable, holding an IPv4
 * address and connected. It pairs each with the saved definition of the same name, which supplies
 * the DHCP flag only when the platform cannot report it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Cognex.DataMan.CogNamer.Common
{
	public class NetworkInterfaceInfo
	{
		public NetworkInterfaceInfo(NetworkInterface networkInterface, NetworkInterfaceDefinition networkInterfaceDefinition)
		{
			var ipProperties = networkInterface.GetIPProperties();
			var ipv4IpProperties = ipProperties.GetIPv4Properties();

			// First throws if the adapter has no IPv4 unicast address; GetSupportedInterfaces
			// filters such adapters out before calling here.
			var addressInformation = ipProperties.UnicastAddresses.First(p => p.Address.AddressFamily == AddressFamily.InterNetwork);

			Index = ipv4IpProperties.Index;
			Id = networkInterface.Id;
			Name = networkInterface.Name;
			IpAddress = addressInformation.Address;
			SubnetMask = addressInformation.IPv4Mask;
			MacAddress = networkInterface.GetPhysicalAddress();
			DnsServer = ipProperties.DnsAddresses.FirstOrDefault(p => p.AddressFamily == AddressFamily.InterNetwork) ?? IPAddress.Any;
			Gateway = ipProperties.GatewayAddresses.FirstOrDefault(p => p.Address.AddressFamily == AddressFamily.InterNetwork)?.Address ?? IPAddress.Any;
			Domain = IPGlobalProperties.GetIPGlobalProperties().DomainName;

			// Where reading the DHCP flag throws PlatformNotSupportedException, the saved
			// definition's value is used, or false when there is no definition.
			try
			{
				IsDhcpEnabled = ipv4IpProperties.IsDhcpEnabled;
			}
			catch (PlatformNotSupportedException)
			{
				if (networkInterfaceDefinition != null)
				{
					IsDhcpEnabled = networkInterfaceDefinition.IsDhcpEnabled;
				}
				else
				{
					IsDhcpEnabled = false;
				}
			}

			if (IPAddress.None.Equals(DnsServer) || IPAddress.Broadcast.Equals(DnsServer))
			{
				DnsServer = IPAddress.Any;
			}

			if (IPAddress.None.Equals(Gateway) || IPAddress.Broadcast.Equals(Gateway))
			{
				Gateway = IPAddress.Any;
			}
		}

		/// <summary>
		/// Stores the values as given, with none of the normalization done by the other
		/// constructor.
		/// </summary>
		public NetworkInterfaceInfo(
			int index, string id, string name, IPAddress ipAddress, IPAddress subnetMask, PhysicalAddress macAddress, bool isDhcpEnabled,
			IPAddress dnsServer, IPAddress gateway, string domain)
		{
			Index = index;
			Id = id;
			Name = name;
			IpAddress = ipAddress;
			SubnetMask = subnetMask;
			MacAddress = macAddress;
			IsDhcpEnabled = isDhcpEnabled;
			DnsServer = dnsServer;
			Gateway = gateway;
			Domain = domain;
		}

		public int Index { get; private set; }
		public string Id { get; private set; }
		public string Name { get; private set; }
		public IPAddress IpAddress { get; private set; }
		public IPAddress SubnetMask { get; private set; }
		public PhysicalAddress MacAddress { get; private set; }
		public bool IsDhcpEnabled { get; private set; }
		public IPAddress DnsServer { get; private set; }
		public IPAddress Gateway { get; private set; }
		public string Domain { get; private set; }

		public IPAddress GetSubnetBroadcastAddress()
		{
			var ipBytes = IpAddress.GetAddressBytes();
			var subnetMaskBytes = SubnetMask.GetAddressBytes();
			var broadcastAddressBytes = new byte[4];

			for (var i = 0; i < 4; i++)
			{
				broadcastAddressBytes[i] = (byte)((ipBytes[i] & subnetMaskBytes[i]) | ((byte)255 & ~subnetMaskBytes[i]));
			}

			return new IPAddress(broadcastAddressBytes);
		}

		public static List<NetworkInterfaceInfo> GetSupportedInterfaces(IEnumerable<NetworkInterfaceDefinition> networkInterfaceDefinitions)
		{
			var foundInterfaces = new List<NetworkInterfaceInfo>();

			foreach (var iface in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (iface.OperationalStatus != OperationalStatus.Up) continue;
				if (!IsInterfaceSupported(iface.NetworkInterfaceType)) continue;
				if (!iface.Supports(NetworkInterfaceComponent.IPv4)) continue;

				var properties = iface.GetIPProperties();
				if (properties == null) continue;

				var ipv4Addresses =
					properties.UnicastAddresses
					          .Where(p => p.Address.AddressFamily == AddressFamily.InterNetwork);
				if (!ipv4Addresses.Any()) continue;

				if (!IsConnected(iface)) continue;

				// Definitions may be null; matching is by exact interface name, and no match
				// passes null.
				var networkInterfaceDefinition = networkInterfaceDefinitions?
					.FirstOrDefault(x => x.Name == iface.Name);
				var networkInterface = new NetworkInterfaceInfo(iface, networkInterfaceDefinition);

				foundInterfaces.Add(networkInterface);
			}

			return foundInterfaces;
		}

		/// <summary>
		/// On Linux the native check by interface name decides; elsewhere it repeats the Up check
		/// that GetSupportedInterfaces makes first.
		/// </summary>
		public static bool IsConnected(NetworkInterface networkInterface)
		{
			if (CogNamerEnvironment.RunningOnLinux)
			{
				return NativeMethods.IsInterfaceOnline(networkInterface.Name);
			}

			return networkInterface.OperationalStatus == OperationalStatus.Up;
		}

		/// <summary>
		/// Only Ethernet, Gigabit Ethernet and 802.11 wireless adapters qualify.
		/// </summary>
		private static bool IsInterfaceSupported(NetworkInterfaceType type)
		{
			return type == NetworkInterfaceType.Ethernet
				|| type == NetworkInterfaceType.GigabitEthernet
				|| type == NetworkInterfaceType.Wireless80211;
		}
	}
}
