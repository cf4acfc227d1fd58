using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

/// <summary>
/// Inexistent sits at byte.MaxValue so the real channels keep protocol indexes 0 to 3; it is the
/// default for an unset channel.
/// </summary>
[DefaultValue(AnalogueOutputChannelId.Inexistent)]
public enum AnalogueOutputChannelId : byte
{
	[InternalUsage]
	Inexistent = byte.MaxValue,
	//
	// Zusammenfassung:
	//     Channel 1 (AO1)
	[Display(Name = "AO1")]
	AnalogueChannel1 = 0,
	//
	// Zusammenfassung:
	//     Channel 2 (AO2)
	[Display(Name = "AO2")]
	AnalogueChannel2 = 1,
	//
	// Zusammenfassung:
	//     Channel 3 (AO3)
	[Display(Name = "AO3")]
	AnalogueChannel3 = 2,
	//
	// Zusammenfassung:
	//     Channel 4 (AO4)
	[Display(Name = "AO4")]
	AnalogueChannel4 = 3
}
