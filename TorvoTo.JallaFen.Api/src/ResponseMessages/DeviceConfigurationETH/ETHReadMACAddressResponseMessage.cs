using System.Linq;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Response message class that forms the response to get MAC address.
    /// </summary>
    public class ETHReadMACAddressResponseMessage : ResponseMessage
    {
        /// <summary>
        /// Gets the devices's MAC address.
        /// </summary>
        public byte[] MACAddress { get; private set; }

        /// <inheritdoc cref="ExtractValues"/>
        protected override void ExtractValues()
		{
            base.ExtractValues();
            // The MAC address is the first six bytes; a shorter Data gives a shorter array and no
            // exception.
            this.MACAddress = Data.Take(6).ToArray();
        }
	}
}
