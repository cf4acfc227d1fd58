/*
 * Severity levels ordered from Verbose at zero to Fatal at five.
 */
namespace Cognex.DataMan.CogNamer.Logging
{
	public enum LogLevel
	{
		Verbose = 0,
		Debug = 1,
		Information = 2,
		Warning = 3,
		Error = 4,
		Fatal = 5
	}
}
