/*
 * Marks a SENT frame as fast or slow channel, each with an error variant, stored in one byte.
 */
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Indicates SENT frame type.
    /// </summary>
    public enum SENTFrameType : byte
    {
        [Display(Name = "SENT Fast")]
        Fast = 0,
        /// <summary>
        /// Odd values are the error variant of the channel just before.
        /// </summary>
        [Display(Name = "SENT Fast Error")]
        FastError = 1,
        [Display(Name = "SENT Slow")]
        Slow = 2,
        [Display(Name = "SENT Slow Error")]
        SlowError = 3
    }
}
