/*
 * Extends the shared options with a firewall switch and settings for a simulated IO-Link USB
 * master for the console host. Its LogDebugString override puts the adapter and simulation details
 * after the base summary.
 */
using System;
using System.Text;
using Multilanguage;
using CommandLine;
using System.Net.NetworkInformation;

namespace Brarivik.Tas.Common
{
    /// <summary>
    /// Command line options used for console applications with ASP.NET core webserver
    /// </summary>
    public class CommandLineOptions : BaseCommandLineOptions
    {
        [Option("configureFirewall", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextConfigureFirewall", Default = false)]
        public bool ConfigureFirewall { get; set; }

        [Option('s', "enable-simulation", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextEnableSimulation")]
        public bool EnableSimulation { get; set; }

        /// <summary>
        /// The simulated device, vendor and IO-Link version values are only reported when
        /// EnableSimulation is set.
        /// </summary>
        [Option("sim-devid", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextSimDeviceId", Default = 65550)]
        public long SimDeviceId { get; set; }

        [Option("sim-vendor", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextSimVendorId", Default = 317)]
        public int SimVendorId { get; set; }

        [Option("sim-iolink-version", Required = false, ResourceType = typeof(Messages), HelpText = "HelptextSimIolinkVersion", Default = 17)]
        public int SimIolinkVersion { get; set; }


        public override string LogDebugString
        {
            get
            {
                var sb = new StringBuilder();
                // The base text already ends in a newline, so AppendLine leaves an empty line
                // before the lines added here.
                sb.AppendLine(base.LogDebugString);
                if (!string.IsNullOrEmpty(Adapters))
                {
                    sb.AppendLine("  Adapter: " + Adapters);
                }
                // The simulation block is written only when simulation is switched on; otherwise
                // the summary ends after the adapter line.
                if (EnableSimulation)
                {
                    sb.AppendLine("  IOLink USB-Master Simulation enabled");
                    sb.AppendLine(string.Format("    Simulated Device Id:{0}, Vendor: {1}, IOLink Version {2}", this.SimDeviceId, this.SimVendorId, SimIolinkVersion));
                }
                return sb.ToString();
            }
        }
    }
}
