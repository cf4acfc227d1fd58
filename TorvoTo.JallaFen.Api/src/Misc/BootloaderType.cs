/*
 * Byte-sized choice between two bootloader kinds, with System as zero and Web as one.
 */
namespace TorvoTo.JallaFen.Api.Misc;

public enum BootloaderType : byte
{
	System = 0,
	Web = 1
}
