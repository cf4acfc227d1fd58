using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Defines how the data are transported over SENT protocol.
    /// </summary>
    public enum SlowChannelMode
    {
        /// <summary>
        /// Channel is not used.
        /// </summary>
        [Display(Name = "Fast Channel Only")]
        FastOnly = 0,

        /// <summary>
        /// Shorter version.
        /// </summary>
        [Display(Name = "Short Serial")]
        ShortSerial = 1,

        /// <summary>
        /// Larger version, 12 bit message.
        /// </summary>
        [Display(Name = "Enhanced Serial")]
        EnhancedSerial = 2,
    }
}
