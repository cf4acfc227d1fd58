using System.Net;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// IPv4 helpers shared by the server and the configuration file managers.
	/// </summary>
	public static class CogNamerUtils
	{
		/// <summary>
		/// True for 169.254.0.0/16 addresses.
		/// </summary>
		public static bool IsLinkLocal(IPAddress address)
		{
			var bytes = address.GetAddressBytes();
			return bytes.Length == 4 && bytes[0] == 169 && bytes[1] == 254;
		}

		/// <summary>
		/// 24 gives 255.255.255.0.
		/// </summary>
		public static IPAddress CIDRToSubnetMask(int cidr)
		{
			uint mask = cidr <= 0 ? 0 : cidr >= 32 ? uint.MaxValue : uint.MaxValue << (32 - cidr);
			return new IPAddress(new[] { (byte)(mask >> 24), (byte)(mask >> 16), (byte)(mask >> 8), (byte)mask });
		}

		/// <summary>
		/// Counts the leading one bits, so 255.255.255.0 gives 24.
		/// </summary>
		public static int SubnetMaskToCIDR(IPAddress subnetMask)
		{
			var bytes = subnetMask.GetAddressBytes();
			uint mask = (uint)(bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
			int cidr = 0;
			while (cidr < 32 && (mask & (0x80000000u >> cidr)) != 0)
			{
				cidr++;
			}
			return cidr;
		}
	}
}
