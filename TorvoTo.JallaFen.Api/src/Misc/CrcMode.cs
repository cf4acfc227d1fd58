/*
 * Byte CRC modes 0 to 3, where only Faulty carries a minimum-firmware attribute, with arguments 1
 * and 2.
 */
namespace TorvoTo.JallaFen.Api.Misc;

public enum CrcMode : byte
{
	Off = 0,
	HwCrc = 1,
	SwCrc = 2,
	[MinFirmwareVersionRequired(1, 2)]
	Faulty = 3
}
