using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Indicates SENT frame error type
    /// </summary>
    public enum SENTFrameErrorType : byte
    {
        /// <summary>
        /// The frame has been checked for CRC value, but an error was detected.
        /// </summary>
        [Display(Name = "CRC Value Mismatch")]
        CRC = 0,

        /// <summary>
        /// Frame integrity error of length or message, as defined in the SAE J2716 « SENT SAE standard. Not valid for ECU with fast channel only.
        /// This also occurs when the bus is under reset.
        /// </summary>
        [Display(Name = "Framing Error")]
        Framing = 1,

        /// <summary>
        /// The distance between synchronization pulses of adjacent frames does not respect the SAE J2716 « SENT SAE tolerance.
        /// This issue indicates that the SENT transmitter has likely failed. The last captured value is then discarded.
        /// Not valid for ECU with fast channel only.
        /// This also occurs when the bus is under reset.
        /// </summary>
        [Display(Name = "Adjacent Sync Error")]
        AdjacentSync = 2,

        /// <summary>
        /// Reported for bus-level faults rather than a single frame's content; its value 3 follows
        /// the three frame checks in order.
        /// </summary>
        [Display(Name = "SENT Bus Error")]
        BusError = 3,
    }
}
