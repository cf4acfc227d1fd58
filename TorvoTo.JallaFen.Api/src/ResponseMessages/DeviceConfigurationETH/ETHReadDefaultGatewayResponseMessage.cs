using System.Linq;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Response message class that forms the response to get default gateway.
    /// </summary>
    public class ETHReadDefaultGatewayResponseMessage : ResponseMessage
    {
        /// <summary>
        /// Gets the devices's default gateway address.
        /// </summary>
        public byte[] DefaultGateway { get; private set; }

        /// <inheritdoc cref="ExtractValues"/>
        protected override void ExtractValues()
		{
            base.ExtractValues();
			// The gateway is the first four bytes; Take returns fewer without error when Data is
			// shorter.
			this.DefaultGateway = this.Data.Take(4).ToArray();
		}
	}
}
