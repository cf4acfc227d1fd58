using System;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Response message class that forms the response to get timestamp.
    /// </summary>
    public class RTCReadTimestampResponseMessage : ResponseMessage
    {
        /// <summary>
        /// Gets the timestamp.
        /// </summary>
        public DateTime Timestamp { get; private set; }

        /// <inheritdoc cref="ExtractValues"/>
        protected override void ExtractValues()
        {
            base.ExtractValues();
            // The first four bytes are an unsigned count of seconds, widened to double for the
            // conversion that follows.
            double epocTime = BitConverter.ToUInt32(this.Data, 0);
            this.Timestamp = epocTime.FromUnixTimestampToDateTime();
        }
    }
}
