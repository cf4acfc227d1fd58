using System;
using Brarivik.Common.Logging;
using Brarivik.DeviceService.Base.Model;
using Multilanguage;

namespace Brarivik.DeviceService.Base
{
    /// <summary>
    /// Base of the device services: the language of the session that uses it, its texts and its log.
    /// </summary>
    public class BaseService
    {
        /// <summary>
        /// Set by the program start from --dhcp.
        /// </summary>
        public static bool IsDhcpEnabled { get; set; }

        public LanguageType CurrentLanguage { get; set; } = LanguageType.English;

        public string LocalizeMessage(string key, params object[] args)
        {
            return Localized.Message(CurrentLanguage, key, args);
        }

        public void LogString(string message, LogLevel level = LogLevel.Info)
        {
            var log = LogManager.GetLogger(GetType());
            switch (level)
            {
                case LogLevel.Trace: log.Trace(message); break;
                case LogLevel.Debug: log.Debug(message); break;
                case LogLevel.Info: log.Info(message); break;
                case LogLevel.Warning: log.Warn(message); break;
                case LogLevel.Error: log.Error(message); break;
                case LogLevel.Fatal: log.Fatal(message); break;
            }
        }

        public void LogException(Exception ex)
        {
            LogManager.GetLogger(GetType()).Error(ex.Message, ex);
        }
    }
}
