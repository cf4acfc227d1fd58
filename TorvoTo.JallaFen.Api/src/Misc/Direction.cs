/*
 * Byte direction marked as flags, with TX as zero and RX as one.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

[Flags]
public enum Direction : byte
{
	[Display(Name = "TX")]
	TX = 0,
	[Display(Name = "RX")]
	RX = 1
}
