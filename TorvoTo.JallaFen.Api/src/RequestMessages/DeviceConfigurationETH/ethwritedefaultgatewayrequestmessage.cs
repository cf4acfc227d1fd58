/*
 * Sends the default gateway as exactly four bytes, padding or truncating whatever array was set,
 * and stores the normalised array back in the property.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using TorvoTo.InterfaceDrivers.Common.ComponentModel;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Writes the Ethernet default gateway.
    /// </summary>
    public class ETHWriteDefaultGatewayRequestMessage : RequestMessage
    {
        /// <inheritdoc/>
        public override MessageId Id => MessageId.ETHWriteDefaultGW;
        /// <summary>
        /// Default gateway address.
        /// </summary>
        public byte[] DefaultGateway { get; set; }

        /// <inheritdoc/>
        protected override byte[] GetBytes()
        {
            // With no gateway set, four zero bytes are sent.
            if(DefaultGateway == null)
            {
                DefaultGateway = new byte[4];
            }
            else
            {             
                if (DefaultGateway.Length < 4) DefaultGateway = DefaultGateway.Concat(Enumerable.Repeat((byte)0, 4 - DefaultGateway.Length)).ToArray();
                // Longer input keeps its first four bytes, e.g. {10,0,0,1,9} sends {10,0,0,1}.
                if (DefaultGateway.Length > 4) DefaultGateway = DefaultGateway.Take(4).ToArray();
            }
            // An array that is already four bytes long is returned as it is.
            return DefaultGateway;
        }
    }
}
