using System;
using System.Runtime.InteropServices;

namespace Brarivik.Protocols.Ibtp
{
	public static class NativeMethods
	{
		/// <summary>Success</summary>
		internal const int NoError = 0;
		/// <summary>The network path was not found</summary>
		internal const int ErrorBadNetName = 67;
		/// <summary>The buffer is too small</summary>
		internal const int ErrorBufferOverflow = 111;
		/// <summary>A device attached to the system is not functioning</summary>
		internal const int ErrorGenFailure = 31;
		/// <summary>The parameter is incorrect</summary>
		internal const int ErrorInvalidParameter = 87;
		/// <summary>The compartment specified in the compartment identifier is invalid</summary>
		internal const int ErrorInvalidUserBuffer = 1784;
		/// <summary>The system cannot find the file specified</summary>
		internal const int ErrorNotFound = 1168;
		/// <summary>The request is not supported</summary>
		internal const int ErrorNotSupported = 50;

		/// <summary>The SendARP function sends an Address Resolution Protocol (ARP) request to obtain the physical address that corresponds to the specified destination IPv4 address. </summary>
		/// <param name="destIp">The IPv4 address of the destination.</param>
		/// <param name="srcIp">The IPv4 address of the sender. This parameter can be an IP_ADDRESS structure. If the caller specifies INADDR_ANY or does not specify an IP address, the operating system chooses one IP address from those assigned to the local computer. (Use NULL value to call)</param>
		/// <param name="pMacAddr">The buffer that receives the physical address, in network byte order, that corresponds to the specified IPv4 address. You can cast a pointer to a MAC address structure such as ETHERNET_ADDRESS or a byte array to a pointer of type PULONG without generating errors.</param>
		/// <param name="phyAddrLen">On input, specifies the maximum size, in bytes, of the buffer pointed to by the pMacAddr parameter. On output, specifies the number of bytes written to pMacAddr. This value must be 6 for Ethernet.</param>
		/// <returns>NO_ERROR (0) or a Win32 error code</returns>
		/// <remarks><para>The SendARP function attempts to retrieve the physical address of the specified destination by broadcasting an ARP request from a specified source.</para>
		/// <para>On multihomed computers, the caller can specify a value for the srcIp parameter to indicate from which of its interfaces the ARP request should be sent. On input, the pMacAddr buffer should include enough space to hold the expected physical address; otherwise, the function returns ERROR_INSUFFICIENT_BUFFER. If successful, the function returns NO_ERROR, the valid hardware address is in the pMacAddr buffer, and the phyAddrLen parameter has been updated to reflect the number of bytes written to pMacAddr.</para></remarks>
		[DllImport("iphlpapi.dll", SetLastError = true)]
		internal static extern uint SendARP(uint destIp, uint srcIp, byte[] pMacAddr, ref Int32 phyAddrLen);

		/// <summary>GetBestInterface function</summary>
		/// <param name="destAddr">The destination IPv4 address.</param>
		/// <param name="bestIfIndex">Receives the index of the interface with the best route to the destination.</param>
		/// <returns>The function returns zero if it was successful or a nonzero value if it was not</returns>
		/// <remarks>http://msdn.microsoft.com/en-us/library/aa365920(VS.85).aspx</remarks>
		[DllImport("iphlpapi.dll", CharSet = CharSet.Auto)]
		public static extern int GetBestInterface(uint destAddr, out uint bestIfIndex);
	}
}
