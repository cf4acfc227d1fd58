/*
 * Builds the seven-byte Ethernet configuration payload: the IP address forced to four bytes, the
 * subnet mask byte, then the two port bytes, so that the mask and the port always sit at fixed
 * offsets.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using TorvoTo.InterfaceDrivers.Common.ComponentModel;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Writes the Ethernet Configuration Settings.
    /// </summary>
    public class ETHWriteConfigurationRequestMessage : RequestMessage
    {
        /// <inheritdoc/>
        public override MessageId Id => MessageId.ETHWriteConfiguration;
        /// <summary>
        /// IP address.
        /// </summary>
        public byte[] IPAddress { get; set; }
        /// <summary>
        /// Subnet mask.
        /// </summary>
        public byte SubnetMask { get; set; }
        /// <summary>
        /// Ethernet port.
        /// </summary>
        public ushort EthernetPort { get; set; }

        /// <inheritdoc/>
        protected override byte[] GetBytes()
        {
            if(IPAddress == null)
            {
                IPAddress = new byte[4];
            }
            else
            {
                // Short addresses are zero-padded at the end, e.g. {10,0,1} becomes {10,0,1,0},
                // and the normalised array is stored back into the property.
                if (IPAddress.Length < 4) IPAddress = IPAddress.Concat(Enumerable.Repeat((byte)0, 4 - IPAddress.Length)).ToArray();
                if (IPAddress.Length > 4) IPAddress = IPAddress.Take(4).ToArray();
            }

            // The port bytes follow the platform's byte order, as BitConverter gives them.
            return IPAddress.Append(SubnetMask).Concat(BitConverter.GetBytes(EthernetPort)).ToArray();
        }
    }
}
