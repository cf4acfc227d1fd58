using System;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
	/// <summary>
	/// Response message class that forms the response to get Ethernet port.
	/// </summary>
	public class ETHReadPortResponseMessage : ResponseMessage
	{
		/// <summary>
		/// Gets the current devices's Ethernet communication's port.
		/// </summary>
		public ushort EthernetPort { get; private set; }

        /// <inheritdoc cref="ExtractValues"/>
        protected override void ExtractValues()
        {
            base.ExtractValues();
            // Bytes 0 and 1 are the port, read in machine byte order; Data needs at least two
            // bytes.
            EthernetPort = BitConverter.ToUInt16(Data, 0);
        }
	}
}
