using System;
using System.IO;
using System.Linq;

#if !NETSTANDARD
using System.ComponentModel;

#endif

namespace Brarivik.Common.Logging.SimpleLogger
{
    public enum LogLevel
    {
        Trace = 0,
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
        Fatal = 5
    }

    public class SimpleFileLogger : ILog
    {
        private static readonly object LockOnThis = new object();

        public static LogLevel UptoLevel { get; set; } = LogLevel.Info;
        public static string LogFilename { get; set; } = "";
        public static int MaxLength { get; set; } = 8000;
        public static int ShrunkenLength => MaxLength / 2;

        private Type LogForType;

        public static Func<string> OnHeaderRequested = null;

        public SimpleFileLogger(Type aType)
        {
            LogForType = aType;
        }

        public static void LogInit(String aHeaderstring)
        {
            lock (LockOnThis)
            {
                if (File.Exists(LogFilename))
                {
                    var lines = File.ReadAllLines(LogFilename).ToList();
                    var startLog = lines.FirstOrDefault(line => line.StartsWith("<log "));
                    var skipCount = lines.IndexOf(startLog);
                    File.WriteAllText(LogFilename, aHeaderstring);
                    File.AppendAllText(LogFilename, "\r\n");
                    File.AppendAllText(LogFilename, string.Format("<log continued at {0}>", DateTime.Now));
                    File.AppendAllText(LogFilename, "\r\n");
                    File.AppendAllText(LogFilename, "\r\n");

                    if (skipCount > 0)
                    {
                        File.AppendAllLines(LogFilename, lines.Skip(skipCount + 1).ToList());
                    }
                    return;
                }

                // new full file
                File.WriteAllText(LogFilename, aHeaderstring);
                File.AppendAllText(LogFilename, "\r\n");
                File.AppendAllText(LogFilename, string.Format("<log created at {0}>", DateTime.Now));
                File.AppendAllText(LogFilename, "\r\n");
                File.AppendAllText(LogFilename, "\r\n");
            }
        }

        private void Log(string aMessage, LogLevel aLevel)
        {
            //no log filename given? => so do nothing
            if (string.IsNullOrEmpty(LogFilename))
            {
                return;
            }

            lock (LockOnThis)
            {
                try
                {
                    if (aLevel < UptoLevel)
                    {
                        return;
                    }
                    if (File.Exists(LogFilename))
                    {
                        var currentInfo = new FileInfo(LogFilename);
                        var currentLength = (int)currentInfo.Length;
                        if (currentLength > MaxLength)
                        {
                            var content = File.ReadAllText(LogFilename);
                            if (OnHeaderRequested != null)
                            {
                                File.WriteAllText(LogFilename, OnHeaderRequested());
                            }
                            else
                            {
                                File.WriteAllText(LogFilename, "");
                            }

                            File.AppendAllText(LogFilename, "\r\n");
                            File.AppendAllText(LogFilename, string.Format("<log reduced at {0}>", DateTime.Now));
                            File.AppendAllText(LogFilename, "\r\n");
                            File.AppendAllText(LogFilename, "\r\n");
                            var cut = currentLength - ShrunkenLength;
                            if (cut < 0)
                            {
                                cut = ShrunkenLength;
                            }
                            File.AppendAllText(LogFilename, content.Substring(cut));
                        }
                    }
                    else if (OnHeaderRequested != null)
                    {
                        LogInit(OnHeaderRequested());
                    }
                    else
                    {
                        LogInit("No header");
                    }
                    var curDateTime = DateTime.Now;
                    File.AppendAllText(LogFilename,
                        string.Format("{0:s}.{1:D3} [{2}-{3}]: {4}", curDateTime, curDateTime.Millisecond, aLevel.ToString().Substring(0,4), LogForType.Name, aMessage)
                    );
                    File.AppendAllText(LogFilename, "\r\n");
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                    Console.Error.WriteLine(ex.StackTrace);
                }
            }
        }

        private void LogException(string aMessage, Exception ex, LogLevel aLevel)
        {
            Log(aMessage, aLevel);
            if (aMessage != ex.Message)
            {
                Log(ex.Message, aLevel);
            }
            Log(string.Format("type: {0} source: {1} target: {2}", ex.GetType(), ex.Source, ex.TargetSite), aLevel);
            Log(ex.StackTrace, aLevel);
#if !NETSTANDARD
            if (ex is Win32Exception)
            {
                var win = ex as Win32Exception;
                Log(string.Format("Additional error code {0}", win.ErrorCode), aLevel);
            }
#endif
            if (ex.InnerException != null)
            {
                Log("Inner exception:", aLevel);
                LogException(ex.InnerException.Message, ex.InnerException, aLevel);
            }
        }

        public void Debug(string message)
        {
            Log(message, LogLevel.Debug);
        }

        public void Debug(string message, Exception exception)
        {
            LogException(message, exception, LogLevel.Debug);
        }

        public void Error(string message)
        {
            Log(message, LogLevel.Error);
        }

        public void Error(string message, Exception exception)
        {
            LogException(message, exception, LogLevel.Error);
        }

        public void Fatal(string message)
        {
            Log(message, LogLevel.Fatal);
        }

        public void Fatal(string message, Exception exception)
        {
            LogException(message, exception, LogLevel.Fatal);
        }

        public void Info(string message)
        {
            Log(message, LogLevel.Info);
        }

        public void Info(string message, Exception exception)
        {
            LogException(message, exception, LogLevel.Info);
        }

        public void Trace(string message)
        {
            Log(message, LogLevel.Trace);
        }

        public void Trace(string message, Exception exception)
        {
            LogException(message, exception, LogLevel.Trace);
        }

        public void Warn(string message)
        {
            Log(message, LogLevel.Warning);
        }

        public void Warn(string message, Exception exception)
        {
            LogException(message, exception, LogLevel.Warning);
        }
    }
}
