/*
 * Holds one log record with a level, a message and an optional exception, and stamps each record
 * with a number from a counter shared by all instances.
 */
namespace Brarivik.Common.Logging
{
    using System;

    public class LogEntry
    {
        public LogEntry()
        {
            // The post-increment gives the first entry 0, the next 1, and so on.
            this.Id = _idx++;
        }

        public LogEntry(Exception ex)
            : this()
        {
            this.Exception = ex;
            // ex is dereferenced here, so a null exception throws. Otherwise its text becomes the
            // message and the level is set to Error.
            this.Message = ex.Message;
            this.LogLevel = ELogResult.Error;
        }


        private static int _idx = 0;

        public int Id { get; }

        public ELogResult LogLevel { get; set; }

        public string Message { get; set; }

        public Exception Exception { get; set; }

        public override string ToString()
        {
            // Returns an empty string instead of null when no message is set.
            if (!string.IsNullOrEmpty(Message)) return Message;
            return string.Empty;
        }
    }
}
