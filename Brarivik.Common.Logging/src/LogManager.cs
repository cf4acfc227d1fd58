/*
 * Hands out one ILog per Type and caches it in a static dictionary, so later requests return the
 * same instance.
 */
namespace Brarivik.Common.Logging
{
    using System;
    using System.Collections.Generic;

    public class LogManager
    {
        private static readonly Dictionary<Type, ILog> loggerCache = new Dictionary<Type, ILog>();


        /// <summary>
        /// Replacing the factory changes only types that have not yet been requested, because
        /// cached loggers are kept.
        /// </summary>
        public static Func<Type, ILog> InstantiateLoggerFunc = type => new NullLogger();


        public static ILog GetLogger(Type aType)
        {
            if (loggerCache.ContainsKey(aType)) return loggerCache[aType];

            var logger = InstantiateLoggerFunc.Invoke(aType);

            loggerCache[aType] = logger;

            return loggerCache[aType];
        }
    }
}
