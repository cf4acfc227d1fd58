namespace Brarivik.Common.Logging
{
    using System;

    /// <summary>
    /// The logger used until a program sets <see cref="LogManager.InstantiateLoggerFunc"/>: it drops every message.
    /// </summary>
    public class NullLogger : ILog
    {
        public void Trace(string message) { }

        public void Trace(string message, Exception exception) { }

        public void Debug(string message) { }

        public void Debug(string message, Exception exception) { }

        public void Info(string message) { }

        public void Info(string message, Exception exception) { }

        public void Warn(string message) { }

        public void Warn(string message, Exception exception) { }

        public void Error(string message) { }

        public void Error(string message, Exception exception) { }

        public void Fatal(string message) { }

        public void Fatal(string message, Exception exception) { }
    }
}
