namespace TorvoTo.JallaFen.Api.Misc;

//
// Zusammenfassung:
//     Values in received SENT data frame tree views
public enum Format
{
	//
	// Zusammenfassung:
	//     Decimal
	Dec,
	//
	// Zusammenfassung:
	//     Hexadecimal with 0x prefix
	Hex
}
