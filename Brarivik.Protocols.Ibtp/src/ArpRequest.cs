using System;
using System.Net;
using System.Net.NetworkInformation;
using System.ComponentModel;

namespace Brarivik.Protocols.Ibtp
{
    /// <summary>
    /// Resolves the hardware address of one IPv4 host on the local segment through the Windows
    /// SendARP call. Only IPv4 works, since the address bytes are read as a 32-bit value.
    /// </summary>
    public class ArpRequest
    {
        private IPAddress _address;

        public ArpRequest(IPAddress address)
        {
            _address = address;
        }

        public PhysicalAddress GetResponse()
        {
            // Constructs the 'out' parameters for the SendARP function call 
            // and initalizes the variables to their default values. 
            uint destinationAddress = BitConverter.ToUInt32(_address.GetAddressBytes(), 0);
            byte[] responseBytes = new byte[6];
            // SendARP reads this as the buffer size in bytes and writes back how many bytes it
            // filled. Six is the length of an Ethernet MAC.
            int addressLength = responseBytes.Length;

            // Uses the Iphlpapi.dll class actual send the ARP broadcast.
            int error = Convert.ToInt32(NativeMethods.SendARP(destinationAddress, 0, responseBytes, ref addressLength));
            if (error == 0)
            {
                return new PhysicalAddress(responseBytes);
            }

            // Any nonzero result is raised as a Win32Exception carrying that error code. Callers
            // that must not throw should use TryGetPhysicalAddress.
            throw new Win32Exception(error);
        }

        /// <summary>
        /// This ignores the address given to the constructor and resolves the ipAddress argument
        /// instead. It returns false with a null macAddress on any SendARP error.
        /// </summary>
        public bool TryGetPhysicalAddress(IPAddress ipAddress, out PhysicalAddress macAddress)
        {
            bool found = false;

            // Constructs the 'out' parameters for the SendARP function call 
            // and initalizes the variables to their default values. 
            uint destinationAddress = BitConverter.ToUInt32(ipAddress.GetAddressBytes(), 0);
            byte[] responseBytes = new byte[6];
            int addressLength = responseBytes.Length;

            // Uses the Iphlpapi.dll class actual send the ARP broadcast.
            int error = Convert.ToInt32(NativeMethods.SendARP(destinationAddress, 0, responseBytes, ref addressLength));
            if (error == 0)
            {
                found = true;
                macAddress = new PhysicalAddress(responseBytes);
            }
            else
            {
                macAddress = null;
            }
            return found;
        }
    }
}
