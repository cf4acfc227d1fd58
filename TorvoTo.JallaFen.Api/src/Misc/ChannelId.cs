using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
	//
	// Zusammenfassung:
	//     SENT channel id
	public enum ChannelId : byte
	{
		/// <summary>
		/// Inexistent (255) and Any (254) sit above the real channels so SENT1 to SENT4 keep wire
		/// indexes 0 to 3.
		/// </summary>
		[InternalUsage]
		Inexistent = byte.MaxValue,
		//
		// Zusammenfassung:
		//     Internal use only. Any channel depending on how it was configured.
		[InternalUsage]
		[Display(Name = "Any")]
		Any = 254,
		//
		// Zusammenfassung:
		//     Channel 1 (SENT1)
		[Display(Name = "SENT1")]
		Channel1 = 0,
		//
		// Zusammenfassung:
		//     Channel 2 (SENT2)
		[Display(Name = "SENT2")]
		Channel2 = 1,
		//
		// Zusammenfassung:
		//     Channel 3 (SENT3)
		[Display(Name = "SENT3")]
		Channel3 = 2,
		//
		// Zusammenfassung:
		//     Channel 4 (SENT4)
		[Display(Name = "SENT4")]
		Channel4 = 3
	}
}
