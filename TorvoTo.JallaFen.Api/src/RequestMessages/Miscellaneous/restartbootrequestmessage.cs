using System.ComponentModel.DataAnnotations;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.Miscellaneous
{
    /// <summary>
    /// Restart the device and go into the selected bootloader mode.
    /// </summary>
    public class RestartBootRequestMessage : RequestMessage
    {
        /// <inheritdoc/>
        public override MessageId Id => MessageId.RestartBoot;
        /// <summary>
        /// Bootloader type.
        /// </summary>
        public BootloaderType BootloaderType { get; set; }

        /// <inheritdoc/>
        protected override byte[] GetBytes()
        {
            // The payload is only the bootloader type as a single byte, so an enum value above 255
            // would be truncated.
            return new[] { (byte)BootloaderType };
        }
    }
}
