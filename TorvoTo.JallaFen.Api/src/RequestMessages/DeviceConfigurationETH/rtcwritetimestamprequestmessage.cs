using System.ComponentModel.DataAnnotations;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Writes the timestamp of the real-time clock.
    /// </summary>
    public class RTCWriteTimestampRequestMessage : RequestMessage
    {
        /// <inheritdoc/>
        public override MessageId Id => MessageId.RTCWriteTimestamp;
        /// <summary>
        /// Timestamp to write.
        /// </summary>
        public System.DateTime Timestamp { get; set; }

        /// <inheritdoc/>
        protected override byte[] GetBytes()
        {
            // The Unix time is cast to 32 bits, so a value that does not fit in a uint wraps
            // instead of throwing. The four bytes follow the platform's byte order.
            var uTimeStamp = (uint)Timestamp.ToUnixTimestamp();
            return System.BitConverter.GetBytes(uTimeStamp);
        }
    }
}
