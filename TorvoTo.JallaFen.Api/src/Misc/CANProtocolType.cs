/*
 * Values are implicit, CAN = 0 and CANFD = 1, and CAN is the declared default.
 */
using System.ComponentModel;

namespace TorvoTo.JallaFen.Api.Misc;

[DefaultValue(CANProtocolType.CAN)]
public enum CANProtocolType : byte
{
	CAN,
	CANFD
}
