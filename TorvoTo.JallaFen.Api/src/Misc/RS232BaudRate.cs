/*
 * Lists the RS232 baud rates the API accepts, stored as an int whose value is the rate in bits per
 * second; 115200 is the declared default, and each display name is the bare number.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Defines supported RS232 baud rates.
    /// </summary>
    [DefaultValue(RS232BaudRate.RS232_115200)]
    public enum RS232BaudRate : int
    {
        [Display(Name = "19200")]
        RS232_19200 = 19200,

        [Display(Name = "115200")]
        RS232_115200 = 115200,

        [Display(Name = "230400")]
        RS232_230400 = 230400,

        [Display(Name = "460800")]
        RS232_460800 = 460800,

        [Display(Name = "921600")]
        RS232_921600 = 921600,
    }
}
