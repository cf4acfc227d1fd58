using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

/// <summary>
/// Inexistent sits at byte.MaxValue so the real channels keep protocol indexes 0 to 3; it is the
/// default for an unset channel.
/// </summary>
[DefaultValue(AnalogueInputChannelId.Inexistent)]
public enum AnalogueInputChannelId : byte
{
	[InternalUsage]
	Inexistent = byte.MaxValue,
	//
	// Zusammenfassung:
	//     Channel 1 (AI1)
	[Display(Name = "AI1")]
	AnalogueChannel1 = 0,
	//
	// Zusammenfassung:
	//     Channel 2 (AI2)
	[Display(Name = "AI2")]
	AnalogueChannel2 = 1,
	//
	// Zusammenfassung:
	//     Channel 3 (AI3)
	[Display(Name = "AI3")]
	AnalogueChannel3 = 2,
	//
	// Zusammenfassung:
	//     Channel 4 (AI4)
	[Display(Name = "AI4")]
	AnalogueChannel4 = 3
}
