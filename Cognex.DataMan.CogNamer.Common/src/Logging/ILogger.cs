/*
 * Logging contract with Debug, Info, Warning and Error methods, each taking a plain message or a
 * format string with arguments; Warning and Error also take an exception, and ForType returns a
 * logger for a given type.
 */
namespace Cognex.DataMan.CogNamer.Logging
{
	public interface ILogger
	{
		ILogger ForType<T>();

		void Debug(string message);
		void Debug(string format, params object[] formatArgs);

		void Info(string message);
		void Info(string format, params object[] formatArgs);

		void Warning(string message);
		void Warning(string format, params object[] formatArgs);
		void Warning(System.Exception exception, string message);

		void Error(string message);
		void Error(string format, params object[] formatArgs);
		void Error(System.Exception exception, string message);
	}
}
