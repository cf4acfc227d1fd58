using System;
using System.ComponentModel.DataAnnotations;
using TorvoTo.InterfaceDrivers.Common.ComponentModel;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Writes the Ethernet Port Settings.
    /// </summary>
    public class ETHWritePortRequestMessage : RequestMessage
    {
        /// <inheritdoc/>
        public override MessageId Id => MessageId.ETHWritePort;
        /// <summary>
        /// Ethernet port.
        /// </summary>
        public ushort EthernetPort { get; set; }

        /// <inheritdoc/>
        protected override byte[] GetBytes() => BitConverter.GetBytes(EthernetPort);
    }
}
