using System;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Config;
using log4net.Core;

namespace Brarivik.Model.Common.ExtensionLib
{
    /// <summary>
    /// Configures log4net for a DTM from its configuration file.
    /// </summary>
    public class Log4NetSetup
    {
        private readonly string _configFile;
        private readonly bool _besideAssembly;

        /// <param name="configFile">Name or path of the log4net XML configuration.</param>
        /// <param name="besideAssembly">True: a relative name is looked up in the folder of this assembly.</param>
        public Log4NetSetup(string configFile, bool besideAssembly)
        {
            _configFile = configFile;
            _besideAssembly = besideAssembly;
        }

        /// <summary>
        /// Reads the configuration into the repository of the calling assembly.
        /// </summary>
        /// <param name="watch">True: the file is watched and read again when it changes.</param>
        /// <returns>False if the configuration file does not exist.</returns>
        public bool DoSetup(bool watch)
        {
            string path = _configFile;
            if (_besideAssembly && !Path.IsPathRooted(path))
            {
                path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "", path);
            }

            var file = new FileInfo(path);
            if (!file.Exists)
            {
                return false;
            }

            var repository = LogManager.GetRepository(Assembly.GetCallingAssembly());
            if (watch)
            {
                XmlConfigurator.ConfigureAndWatch(repository, file);
            }
            else
            {
                XmlConfigurator.Configure(repository, file);
            }

            return true;
        }
    }

    /// <summary>
    /// Log levels log4net's ILog has no method for.
    /// </summary>
    public static class Log4NetExtensions
    {
        public static void Trace(this ILog log, object message)
        {
            log.Logger.Log(typeof(Log4NetExtensions), Level.Trace, message, null);
        }
    }
}
