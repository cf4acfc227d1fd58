namespace TorvoTo.JallaFen.Api.Misc;

//
// Zusammenfassung:
//     Byte order to serial data frame bit order.
public enum NibbleOrder : byte
{
	//
	// Zusammenfassung:
	//     Data nibbles LSB nibble sent first to SPI.
	BigEndian,
	//
	// Zusammenfassung:
	//     Data nibble MSB nibble sent first to SPI.
	LittleEndian
}
