/*
 * Byte frame kinds, with only the values 4 and 5 defined here.
 */
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

public enum CANFrameType : byte
{
	[Display(Name = "CAN(/FD)")]
	CANFD = 4,
	[Display(Name = "CAN(/FD) Error")]
	CANFDError = 5
}
