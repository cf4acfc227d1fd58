/*
 * Byte modes 0 to 3 with the same values and display texts as LogMode.
 */
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

public enum ForwardEchoMode : byte
{
	[Display(Name = "Fast as possible / No echo")]
	NoEcho = 0,
	[Display(Name = "Fixed 10 ms")]
	Fixed10 = 1,
	[Display(Name = "Fixed 100 ms")]
	Fixed100 = 2,
	[Display(Name = "On change + 1 s")]
	OnChange = 3
}
