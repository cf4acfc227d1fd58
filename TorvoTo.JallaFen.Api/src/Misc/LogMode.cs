using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
	//
	// Zusammenfassung:
	//     Log mode setting.
	public enum LogMode : byte
	{
		//
		// Zusammenfassung:
		//     Record received data as fast as possible.
		[Display(Name = "As fast as possible")]
		FastAsPossible = 0,
		//
		// Zusammenfassung:
		//     Log received data with timestamps at a fixed 10 ms frequency.
		[Display(Name = "Fixed 10 ms")]
		Fixed10 = 1,
		//
		// Zusammenfassung:
		//     Log received data with timestamps at a fixed 100 ms frequency.
		[Display(Name = "Fixed 100 ms")]
		Fixed100 = 2,
		//
		// Zusammenfassung:
		//     Log only when change in data occurs + 1 second.
		[Display(Name = "On change + 1 s")]
		OnChange = 3
	}
}
