/*
 * Defines error codes, each carrying a readable text in a Description attribute that callers can
 * look up by reflection; the using directive supplies that attribute.
 */
using System.ComponentModel;

namespace Brarivik.Protocols.Mtxp.Debus.Model {
	public enum Error {
		/// <summary>
		/// NoError has no Description, and its value of -1 lies below the codes listed after it, so
		/// it marks the absence of an error rather than a reported code.
		/// </summary>
		NoError = -1,
		/// <summary>
		/// Reported codes start at 0x20, and the attribute placed above each member gives the text
		/// shown for that code.
		/// </summary>
		[Description("The command is not implemented in this device")]
		BadCommand = 0x20,
		[Description("The error reason is none of the specified errors")]
		UnknownError = 0x21,
		[Description("A valid password is expected before the command is accepted")]
		PasswordRequired = 0x22,
		[Description("No data could be read")]
		ReadError = 0x22,
		[Description("Write operation not possible e.g. transponder is read only")]
		ReadOnlyError = 0x22,
		[Description("Verify after write operation failed")]
		VerifyError = 0x22,
		[Description("Access to unknown address or any other kind of index out of range")]
		InvalidAddress = 0x22,
		[Description("The data that should be sent is not valid")]
		InvalidData = 0x22,
		[Description("Sent on commands that need a rather long time to execute")]
		CommandStarted = 0x22,
		[Description("The requested configuration memory has no volatile memory field")]
		VolatileMemoryOnly = 0x22,
		[Description("The requested configuration memory has no persistent memory field")]
		PersistentMemoryOnly = 0x22,
		[Description("The command is temporary not allowed")]
		CommandRefused = 0x22,
		[Description("The opcode is not valid for this type of configuration memory")]
		InvalidFunction = 0x22,
		[Description("No transponder in field")]
		NoTransponder = 0x22,
		[Description("The serial number of the command does not fit with the serial number in the field")]
		InvalidSerialNumber = 0x22,
		[Description("Wrong transponder type in the command")]
		WrongTransponderType = 0x22,
		[Description("No success of writing on a block")]
		WritingFailed = 0x22
	}
}
