using System.IO;

namespace Brarivik.Common.Logging.Log4Net
{
    /// <summary>
    /// Sets log4net up from its XML configuration file.
    /// </summary>
    public class Log4NetLogger
    {
        /// <summary>
        /// Configures log4net from the file; false when the file does not exist.
        /// </summary>
        public static bool SetupLog4Net(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return false;
            }

            log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(filePath));
            return true;
        }
    }
}
