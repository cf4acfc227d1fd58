/*
 * Adds logging helpers to any class marked with IBrarivikCommonLogging. LogString gets a logger
 * keyed by a type and writes the message at the requested level. LogException writes an
 * exception's message together with the exception itself at error level. By default both use the
 * runtime type of the calling object, so subclasses log under their own type and not under the
 * base class.
 */
using System;
using Brarivik.Common.Logging;

namespace RestService.Extensions
{
    using M = System.Reflection;

    /// <summary>
    /// Marks a class that logs through LogExtensions under its own type.
    /// </summary>
    public interface IBrarivikCommonLogging
    {
    }

    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }

    public static class LogExtensions
    {
        /// <summary>
        /// Passes me.GetType(), so a derived instance logs under the derived type's logger.
        /// </summary>
        public static void LogString(this IBrarivikCommonLogging me, string aString, LogLevel aLevel = LogLevel.Info)
        {
            LogString(me, aString, me.GetType(), aLevel);
        }
        public static void LogString(this IBrarivikCommonLogging me, string aString, Type fromClass, LogLevel aLevel = LogLevel.Info)
        {

            // Any failure in logger lookup or in writing is swallowed, so a call to LogString
            // never throws to its caller; LogException has no such guard.
            try
            {
                ILog log = LogManager.GetLogger(fromClass);

                switch (aLevel)
                {
                    case LogLevel.Trace:
                        log.Trace(aString);
                        break;
                    case LogLevel.Debug:
                        log.Debug(aString);
                        break;
                    case LogLevel.Info:
                        log.Info(aString);
                        break;
                    case LogLevel.Warning:
                        log.Warn(aString);
                        break;
                    case LogLevel.Error:
                        log.Error(aString);
                        break;
                    case LogLevel.Fatal:
                        log.Fatal(aString);
                        break;
                    // Reached only by integer values cast to LogLevel outside the six names; such
                    // messages are dropped silently.
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }

        }
        public static void LogException(this IBrarivikCommonLogging me, Exception ex)
        {
            LogException(me, ex, me.GetType());
        }
        public static void LogException(this IBrarivikCommonLogging me, Exception ex, Type fromClass)
        {
            ILog log = LogManager.GetLogger(fromClass);
            // ex is dereferenced for its Message, so a null exception throws here.
            log.Error(ex.Message, ex);
        }

    }

}
