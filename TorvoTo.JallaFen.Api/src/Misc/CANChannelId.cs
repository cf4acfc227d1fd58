/*
 * Lists a single usable CAN channel at value zero, while the internal Inexistent member sits at
 * the byte maximum, 255.
 */
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

public enum CANChannelId : byte
{
	[InternalUsage]
	Inexistent = byte.MaxValue,
	//
	// Zusammenfassung:
	//     Channel 1 (CAN1)
	[Display(Name = "CAN1")]
	CANChannel1 = 0
}
