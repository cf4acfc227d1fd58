/*
 * Byte codes naming which part of a fast frame failed, from the status nibble at 1 through the CRC
 * nibble at 10.
 */
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

public enum FastFrameFramingErrorCode : byte
{
	[Display(Name = "Status Nibble Error")]
	StatusNibble = 1,
	/// <summary>
	/// Data nibble n maps to n + 2, so DataNibble5 is 7, and no member has the value 0.
	/// </summary>
	[Display(Name = "Data Nibble 0 Error")]
	DataNibble0 = 2,
	[Display(Name = "Data Nibble 1 Error")]
	DataNibble1 = 3,
	[Display(Name = "Data Nibble 2 Error")]
	DataNibble2 = 4,
	[Display(Name = "Data Nibble 3 Error")]
	DataNibble3 = 5,
	[Display(Name = "Data Nibble 4 Error")]
	DataNibble4 = 6,
	[Display(Name = "Data Nibble 5 Error")]
	DataNibble5 = 7,
	[Display(Name = "Data Nibble 6 Error")]
	DataNibble6 = 8,
	[Display(Name = "Data Nibble 7 Error")]
	DataNibble7 = 9,
	[Display(Name = "CRC Nibble Error")]
	CrcNibble = 10
}
