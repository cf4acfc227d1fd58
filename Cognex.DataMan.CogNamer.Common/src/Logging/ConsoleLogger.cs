using System;

namespace Cognex.DataMan.CogNamer.Logging
{
	/// <summary>
	/// Writes "time level source: message" lines to standard error, dropping those below MinimumLevel.
	/// </summary>
	public class ConsoleLogger : ILogger
	{
		private readonly string _source;

		public ConsoleLogger(LogLevel minimumLevel, string source = null)
		{
			MinimumLevel = minimumLevel;
			_source = source;
		}

		public LogLevel MinimumLevel { get; set; }

		public ILogger ForType<T>() => new ConsoleLogger(MinimumLevel, typeof(T).Name);

		public void Debug(string message) => Write(LogLevel.Debug, message);
		public void Debug(string format, params object[] formatArgs) => Write(LogLevel.Debug, string.Format(format, formatArgs));

		public void Info(string message) => Write(LogLevel.Information, message);
		public void Info(string format, params object[] formatArgs) => Write(LogLevel.Information, string.Format(format, formatArgs));

		public void Warning(string message) => Write(LogLevel.Warning, message);
		public void Warning(string format, params object[] formatArgs) => Write(LogLevel.Warning, string.Format(format, formatArgs));
		public void Warning(Exception exception, string message) => Write(LogLevel.Warning, message + " " + exception);

		public void Error(string message) => Write(LogLevel.Error, message);
		public void Error(string format, params object[] formatArgs) => Write(LogLevel.Error, string.Format(format, formatArgs));
		public void Error(Exception exception, string message) => Write(LogLevel.Error, message + " " + exception);

		private void Write(LogLevel level, string message)
		{
			if (level >= MinimumLevel)
			{
				Console.Error.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level} {_source}: {message}");
			}
		}
	}
}
