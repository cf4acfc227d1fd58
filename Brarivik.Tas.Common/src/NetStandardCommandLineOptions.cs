using CommandLine;
using Multilanguage;

namespace Brarivik.Tas.Common
{
    /// <summary>
    /// Command line options used for NetCore on Linux
    /// </summary>
    public class NetStandardCommandLineOptions : BaseCommandLineOptions
    {
        /// <summary>
        /// Kestel needs a different parameter for the serverUrl: "urls"
        /// </summary>
        [Option("urls", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextServerUrl")]
        public string KestrelUrls
        {
            get
            {
                return ServerUrl;
            }
            set
            {
                // A missing or empty value leaves ServerUrl at its own default, so AppUrl still
                // has an address to work with.
                if (!string.IsNullOrEmpty(value))
                {
                    ServerUrl = value;
                }
            }
        }
    }
}
