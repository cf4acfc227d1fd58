/*
 * Declares the command line options shared by the hosts; the CommandLine parser fills them from
 * their Option attributes, and each HelpText is a resource key looked up in Messages. A few
 * read-only properties derive values from the parsed options: a concrete log path from LogFile,
 * browser URLs from ServerUrl, and a multi-line summary for the log. Derived option classes add
 * their own switches and extend that summary by overriding LogDebugString and calling the base
 * version first.
 */
using System;
using System.Text;
using CommandLine;
using Multilanguage;
using Brarivik.Common.Logging.SimpleLogger;

namespace Brarivik.Tas.Common
{
    /// <summary>
    /// Base class for command line options shared for the different execution environments
    /// -ConsoleApp (uses ASP.NET core webserver)
    /// -.NETCore app (uses Kestrel)
    /// </summary>
    public class BaseCommandLineOptions
    {
        [Option('h', "help", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextDisplayHelp", Default = false, Hidden = true)]//Hidden helptext: Do not display no message : "HelptextDisplayHelp"
        public bool DisplayHelp { get; set; }

        [Option('p', "path", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextWebRoot")]
        public string WebRoot { get; set; }

        [Option("serverUrl", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextServerUrl", Default = "http://localhost:8088/")]
        public string ServerUrl { get; set; }

        [Option('t', "timeout", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextNetworkTimeout", Default = 4000)]
        public int NetworkTimeout { get; set; }

        [Option("devices", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextDeviceList", Default = false)]
        public bool DeviceList { get; set; }

        [Option("numberOfThreads", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextNumberOfThreadsInIBTPScan", Default = 8)]
        public int NumberOfThreadsInIBTPScan { get; set; }

        [Option("logFile", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextLogFile", Default = "%temp%\\tas-log.txt")]
        public string LogFile { get; set; }
        /// <summary>
        /// LogFile with environment variables expanded and separators fitted to the platform;
        /// expansion leaves undefined variables as written, so on Linux the default becomes
        /// "/tmp/tas-log.txt" once backslashes turn into '/' and the literal "%temp%" is replaced,
        /// which only matches that exact lower-case spelling.
        /// </summary>
        public string LogFileExpanded
        {
            get
            {
                //expland variables on Windows but keep them on Linux systems (where %temp% is not defined)
                return Environment.ExpandEnvironmentVariables(LogFile).Replace('\\', System.IO.Path.DirectorySeparatorChar).Replace("%temp%", "/tmp");
            }
        }

        [Option("logLevel", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextLogLevel", Default = LogLevel.Info)]
        public LogLevel LogLevel { get; set; }

        [Option("logSize", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextLogSize", Default = 50000)]
        public int LogSize { get; set; }

        [Option("ibtpScanTimeout", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextIBTPScanTimeout", Default = 1500)]
        public int IBTPScanTimeout { get; set; }

        /// <summary>
        /// Nullable with a null default, so a null value means no locale was given on the command
        /// line.
        /// </summary>
        [Option("locale", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextLocale", Default = null)]
        public LanguageType? locale { get; set; }

        [Option("dhcp", Required = false, ResourceType = typeof(Messages), HelpText = "HelpTextDhcpEnabled", Default = false)]
        public bool DhcpEnabled { get; set; }

        /// <summary>
        /// Has no default, so it stays null when the option is absent; callers test it with
        /// IsNullOrEmpty.
        /// </summary>
        [Option("adapterIps", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextAdapters")]
        public string Adapters
        {
            get;set;
        }


        /// <summary>
        /// Server URL as string with replaced * for localhost
        /// </summary>
        public string AppUrl
        {
            get
            {
                return this.ServerUrl.Replace("*", "localhost");
            }
        }

        /// <summary>
        /// Start URL
        /// </summary>
        public string StartIndexUrl
        {
            get
            {
                return AppUrl.TrimEnd('/') + string.Format("/Devices/Device/index.html?v={0}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version); 
            }
        }

        /// <summary>
        /// Virtual so derived option classes can append their own lines after this shared block.
        /// </summary>
        public virtual string LogDebugString
        {
            get
            {
                var sb = new StringBuilder();
                sb.AppendLine("Command line options");
                // Shows LogFile as given, not the expanded path from LogFileExpanded.
                sb.AppendLine(string.Format("  Log to {0} up to level {1} with max size {2}", LogFile, LogLevel, LogSize));
                // The web root line is left out entirely when no path was passed.
                if (!string.IsNullOrEmpty(WebRoot))
                {
                    sb.AppendLine("  Path to webclient:" + WebRoot);
                }
                sb.AppendLine("  ServerUrl:" + ServerUrl);
                sb.AppendLine(string.Format("  Timeout:{0}", NetworkTimeout));
                sb.AppendLine(string.Format("  IbtpScanTimeout:{0}", IBTPScanTimeout));
                sb.AppendLine(string.Format("  NumberOfThreadsInIBTPScan:{0}", NumberOfThreadsInIBTPScan));

                return sb.ToString();
            }
        }
    }
}
