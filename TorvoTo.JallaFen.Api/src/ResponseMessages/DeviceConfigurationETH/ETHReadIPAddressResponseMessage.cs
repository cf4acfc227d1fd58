using System.Linq;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Response message class that forms the response to get IP address configuration.
    /// </summary>
    public class ETHReadIPAddressResponseMessage : ResponseMessage
    {
        /// <summary>
        /// Gets the current devices's IP address.
        /// </summary>
        public byte[] IPAddress { get; private set; }

        /// <summary>
        /// Gets the network 'netmask' value.
        /// </summary>
        public byte Mask { get; private set; }

        /// <inheritdoc cref="ExtractValues"/>
        protected override void ExtractValues()
		{
            base.ExtractValues();
            // The IP address is the first four bytes, and byte 4 is the netmask, so Data must hold
            // at least 5 bytes.
            this.IPAddress = Data.Take(4).ToArray();
            this.Mask = Data[4];
        }
	}
}
