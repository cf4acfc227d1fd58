/*
 * Numbers the command codes from Noop at zero to ResetPassword at eleven.
 */
namespace Cognex.DataMan.CogNamer.Common
{
	public enum CommandType
	{
		Noop = 0,
		Hello = 1,
		Identify = 2,
		Bootup = 3,
		IPAssign = 4,
		FactoryReset = 5,
		SetAttribute = 6,
		Flash = 7,
		QueryCache = 8,
		Restart = 9,
		GetAttribute = 10,
		ResetPassword = 11
	}
}
