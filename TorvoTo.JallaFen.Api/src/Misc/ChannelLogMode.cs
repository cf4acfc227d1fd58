/*
 * Byte setting choosing whether the fast channel, the slow channel or both are logged.
 */
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc;

public enum ChannelLogMode : byte
{
	[Display(Name = "Fast Channel Only")]
	FastOnly = 0,
	[Display(Name = "Slow Channel Only")]
	SlowOnly = 1,
	[Display(Name = "Both Channels")]
	Both = 2
}
