using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

//
// Zusammenfassung:
//     ADC Config Operations
public enum ADCConfigOperation
{
	//
	// Zusammenfassung:
	//     Configuration Registers (0x01, 0x02) and Offset
	[Display(Name = "Configuration Registers and Offset")]
	ConfigurationRegistersAndOffset = 0,
	//
	// Zusammenfassung:
	//     Multiplier
	[Display(Name = "Multiplier")]
	Multiplier = 1
}
