namespace TorvoTo.JallaFen.Api.Misc;

//
// Zusammenfassung:
//     Demangling method. Note that this is for the conversion to SENT only. Received
//     sensor is the same as received from the serial device.
public enum Encoding
{
	//
	// Zusammenfassung:
	//     Little endian, as it natually comes out of the device.
	Intel,
	//
	// Zusammenfassung:
	//     Swap bytes.
	Motorola
}
