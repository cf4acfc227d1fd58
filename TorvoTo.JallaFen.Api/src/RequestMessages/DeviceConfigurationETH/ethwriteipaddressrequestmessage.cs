/*
 * Builds the five-byte payload for the IP address write: four address bytes followed by the mask
 * byte, with the address array first normalised to exactly four bytes and written back to the
 * property.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using TorvoTo.InterfaceDrivers.Common.ComponentModel;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Writes the Ethernet IP address and subnet mask.
    /// </summary>
    public class ETHWriteIPAddressRequestMessage : RequestMessage
    {
        /// <inheritdoc/>
        public override MessageId Id => MessageId.ETHWriteIPAddress;
        /// <summary>
        /// IP address.
        /// </summary>
        public byte[] IPAddress { get; set; }
        /// <summary>
        /// Subnet mask.
        /// </summary>
        public byte Mask { get; set; }

        /// <inheritdoc/>
        protected override byte[] GetBytes()
        {
            // A null address becomes four zeros.
            if(IPAddress == null)
            {
                IPAddress = new byte[4];
            }
            else
            {
                // Pads at the end with zeros, e.g. {192,168} becomes {192,168,0,0}, so the mask
                // always lands at offset four.
                if (IPAddress.Length < 4) IPAddress = IPAddress.Concat(Enumerable.Repeat((byte)0, 4 - IPAddress.Length)).ToArray();
                if (IPAddress.Length > 4) IPAddress = IPAddress.Take(4).ToArray();
            }
            

            return IPAddress.Append(Mask).ToArray();
        }
    }
}
