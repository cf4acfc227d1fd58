using System.ComponentModel.DataAnnotations;
using TorvoTo.InterfaceDrivers.Common.ComponentModel;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Toggles between an unlocked baud rate and a locked state of the CAN channel.
    /// </summary>
    public class CANWriteLockToggleRequestMessage : RequestMessage
    {
        /// <inheritdoc/>
        public override MessageId Id => MessageId.CANWriteLockToggle;
        /// <summary>
        /// If true, unlock the baud rate and start receiving CAN messages.
        /// If false, receive CAN messages only on an agreed baud rate. This is the standard mode of operation for CAN.
        /// </summary>
        public bool Unlock { get; set; }

        /// <inheritdoc/>
        protected override byte[] GetBytes()
        {
            // The payload is a single byte: 1 unlocks the baud rate, and 0 selects the locked,
            // agreed-rate mode.
            byte b = Unlock ? (byte)1 : (byte)0;
            return new[] { b };
        }
    }
}
