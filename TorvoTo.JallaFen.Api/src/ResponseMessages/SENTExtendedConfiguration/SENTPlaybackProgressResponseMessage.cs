/*
 * Reports log playback progress: byte 0 is taken as the percentage as-is, and byte 1 is cast
 * straight to LogPlaybackStatus with no range check.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    public class SENTPlaybackProgressResponseMessage : ResponseMessage
    {
        public byte Percentage { get; private set; }
        public LogPlaybackStatus Status { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            Percentage = Data[0];
            Status = (LogPlaybackStatus)Data[1];
        }
    }

}
