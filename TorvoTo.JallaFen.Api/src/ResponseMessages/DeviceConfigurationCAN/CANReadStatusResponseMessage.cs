/*
 * Reads the device's CAN status byte at index 0 and exposes the running and logging flags for
 * channel 1.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    public class CANReadStatusResponseMessage : ResponseMessage
    {
        /// <summary>
        /// These are bit positions within Data[0], passed to GetBit; they are public so callers can
        /// refer to the same layout.
        /// </summary>
        public const byte cChannel1RunningBit = 0;
        public const byte cChannel1LoggingBit = 1;

        public bool CANChannel1Running { get; private set; }
        public bool CANChannel1Logging { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            var byteToCheck = Data[0];
            CANChannel1Running = byteToCheck.GetBit(cChannel1RunningBit);
            CANChannel1Logging = byteToCheck.GetBit(cChannel1LoggingBit);
        }
    }
}
