using System;
using System.Linq;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Response message class that forms the response to get Ethernet configuration.
    /// </summary>
    public class ETHReadConfigurationResponseMessage : ResponseMessage
    {
        /// <summary>
        /// Gets the current devices's IP address.
        /// </summary>
        public byte[] IPAddress { get; private set; }

        /// <summary>
        /// Gets the network 'netmask' value.
        /// </summary>
        public byte SubnetMask { get; private set; }

        /// <summary>
        /// Gets the current devices's Ethernet communication's port.
        /// </summary>
        public ushort EthernetPort { get; private set; }

        /// <summary>
        /// Gets the devices's MAC address.
        /// </summary>
        public byte[] MACAddress { get; private set; }

		/// <inheritdoc cref="ExtractValues"/>
		protected override void ExtractValues()
		{
            base.ExtractValues();
            // Bytes 0 to 3 are the IP address and byte 4 is the netmask, so at least 5 bytes are
            // needed.
            this.IPAddress = Data.Take(4).ToArray();
            this.SubnetMask = Data[4];
            // Bytes 5 and 6 hold the port, decoded in the machine's byte order by BitConverter.
            this.EthernetPort = BitConverter.ToUInt16(Data, 5);
            // Shorter replies carry no MAC address, so six bytes of 255 are used in its place.
            this.MACAddress = Data.Length >= 13
                ? Data.Skip(7).Take(6).ToArray()
                : Enumerable.Repeat<byte>(255, 6).ToArray();
        }
	}
}
