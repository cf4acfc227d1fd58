/*
 * Byte codes 0 to 4 naming the kind of a CAN frame error.
 */
namespace TorvoTo.JallaFen.Api.Misc;

public enum CANFrameErrorType : byte
{
	BitStuffError = 0,
	FormError = 1,
	AcknowledgeError = 2,
	BitError = 3,
	CRCError = 4
}
