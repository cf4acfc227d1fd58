/*
 * The flags take bits 128, 64 and 32; UnsupportedMask sets every other bit of the int.
 */
using System;

namespace Cognex.DataMan.CogNamer.Common
{
	[Flags]
	public enum FlagType
	{
		None = 0,
		Response = 128,
		Broadcast = 64,
		SupportedProbe = 32,
		UnsupportedMask = ~(Response | Broadcast | SupportedProbe)
	}
}
