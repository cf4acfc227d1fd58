namespace Cognex.DataMan.CogNamer.Common
{
    using Logging;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;

    /// <summary>
    /// Keeps the static interface settings of /etc/dhcpcd.conf. The interface list is read once, in
    /// the constructor, and Save rewrites the file from that list.
    /// </summary>
    public class DhcpcdpConfigurationFileManager : INetworkConfigurationFileManager
    {
        /// <summary>
        /// Gets or sets the configuration file for network interfaces
        /// </summary>
        private readonly string _interfacesFileName = CogNamerEnvironment.SystemRoot + "/etc/dhcpcd.conf";

        /// <summary>
        /// Gets or sets the temporary file (swap file) for the
        /// configuration file for network interfaces
        /// </summary>
        private readonly string _interfacesTempFileName = CogNamerEnvironment.SystemRoot + "/etc/dhcpcd.conf.tmp";

        /// <summary>
        /// Logger
        /// </summary>
        private readonly ILogger _logger = CogNamerEnvironment.Logger.ForType<DhcpcdpConfigurationFileManager>();

        /// <summary>
        /// Gets the parsed interface definitions from the specified 
        /// interfaces file
        /// </summary>
        private readonly List<NetworkInterfaceDefinition> _interfaces = new List<NetworkInterfaceDefinition>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DhcpcdpConfigurationFileManager"/> class.
        /// </summary>
        public DhcpcdpConfigurationFileManager()
        {
            // Reads the file as soon as the object is built, so a missing or unreadable
            // /etc/dhcpcd.conf makes construction throw.
            _interfaces = GetInterfaces();
        }

        public IEnumerable<NetworkInterfaceDefinition> InterfaceDefinitions => _interfaces;

        /// <summary>
        /// Saves the InterfaceDefinitions to the native text file.
        /// </summary>
        public void Save()
        {
            // The file is read again on every save so that the lines outside the static eth
            // sections are kept.
            string[] lines = File.ReadAllLines(_interfacesFileName);

            StringBuilder content = new StringBuilder();
            bool inEthSection = false;

            foreach (string line in lines)
            {
                // Sections starting with "interface eth", up to and including their closing empty
                // line, are skipped and rebuilt from _interfaces. All other lines are copied.
                if (line.StartsWith("interface eth"))
                {
                    // skip the interface settings
                    inEthSection = true;
                    continue;
                }
                if (inEthSection)
                {
                    inEthSection = !string.IsNullOrEmpty(line);
                    continue;
                }
                content.AppendLine(line);
            }

            // DHCP interfaces are written with no section at all. Dhcpcd falls back to automatic
            // addressing for an interface that has no static block.
            foreach (var iface in _interfaces)
            {
                // Need to write static settings always
                if (!iface.IsDhcpEnabled)
                {
                    content.AppendLine("interface " + iface.Name);
                    content.AppendLine(string.Format("static ip_address={0}/{1}", iface.IpAddress, CogNamerUtils.SubnetMaskToCIDR(iface.SubnetMask)));

                    // A gateway of Any or None means no gateway, so no routers line is written for
                    // it.
                    if (!IPAddress.Any.Equals(iface.DefaultGateway) && !IPAddress.None.Equals(iface.DefaultGateway))
                    {
                        content.AppendLine(string.Format("static routers={0}", iface.DefaultGateway));
                    }

                    // Only this format writes a name server. NameServer can be null on interfaces
                    // created elsewhere, so it is checked before comparing.
                    if (iface.NameServer != null &&
                        !IPAddress.Any.Equals(iface.NameServer) && !IPAddress.None.Equals(iface.NameServer))
                    {
                        content.AppendLine(string.Format("static domain_name_servers={0}", iface.NameServer));
                    }
                    content.AppendLine();
                }
            }

            _logger.Debug($"Save: Writing {_interfacesFileName} to disk");
            try
            {
                // The lock only serialises saves made through this one instance.
                lock (this)
                {
                    // The content goes to a temporary file first, then is copied over the real
                    // file, so the real file is replaced in one step.
                    File.WriteAllText(_interfacesTempFileName, content.ToString());
                    File.Copy(_interfacesTempFileName, _interfacesFileName, true);
                    File.Delete(_interfacesTempFileName);
                }
            }
            catch (System.Exception ex)
            {
                // Write failures are logged and not thrown, so the caller cannot tell that the
                // save failed.
                _logger.Error($"Save: Error saving {_interfacesFileName}: " + ex.Message);
            }
        }

        /// <summary>
        /// Parses the native network configuration file, returing an in memory list of the
        /// network configuration
        /// </summary>
        /// <returns>A list of network interface definitions</returns>
        /// <remarks>
        /// This method will read the file specied in NetworkConfigurationFileManager.InterfacesFileName
        /// and return a list of the objects describing the network interfaces that are configured there.
        /// </remarks>
        private List<NetworkInterfaceDefinition> GetInterfaces()
        {
            List<NetworkInterfaceDefinition> parsedInterfaces = new List<NetworkInterfaceDefinition>();

            _logger.Debug($"GetInterfaces: Parsing {_interfacesFileName}...");

            string line;
            using (StreamReader f = new StreamReader(_interfacesFileName))
            {
                while ((line = f.ReadLine()) != null)
                {
                    // Only sections for "eth" interfaces are parsed. Other interface sections are
                    // ignored here, and Save keeps them as they are.
                    if (line.StartsWith("interface eth"))
                    {
                        NetworkInterfaceDefinition nic = ParseInterfaceSection(line, f);
                        if (nic != null)
                        {
                            parsedInterfaces.Add(nic);
                        }
                    }
                }
            }

            // Go through the list of interfaces and look for ethernet
            // interfaces that weren't in the dhcpcd.conf file. So
            // eth0 and eth1 should need to be in the file for Linux to
            // manage them, but we've seen an eth1 go missing, which 
            // prevented you to be able to switch back to Auto/DHCP
            // on the reader.
            var interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            // An eth interface missing from the file is added as DHCP, so it can still be switched
            // between automatic and static addressing.
            for (int i = 0; i < interfaces.Length; i++)
            {
                var iface = interfaces[i];
                // If we don't find it, add it to the list as a DHCP enabled
                // interface to manage
                bool isInList = parsedInterfaces.Any(p => p.Name == iface.Name);

                if (!isInList)
                {
                    if (iface.Name.StartsWith("eth"))
                    {
                        _logger.Debug($"GetInterfaces: Adding interface {iface.Name} to list as a DHCP-enabled interface, because it is not in {_interfacesFileName}");
                        parsedInterfaces.Add(
                            new NetworkInterfaceDefinition()
                            {
                                Name = iface.Name,
                                IsDhcpEnabled = true,
                            });
                    }
                }
            }

            _logger.Debug($"{nameof(GetInterfaces)}: Parsed {parsedInterfaces.Count} sections from {_interfacesFileName}.");
            return parsedInterfaces;
        }

        /// <summary>
        /// Parses the specified interface and treats it as an interface from a dhcpcd.conf file
        /// </summary>
        /// <param name="line">The line that identifies the interface section</param>
        /// <param name="reader">The file reader that is reading the section</param>
        /// <returns>Returns an InterfaceDefinition or null if the data is not valid</returns>
        private NetworkInterfaceDefinition ParseInterfaceSection(string line, StreamReader reader)
        {
            // This is the length of "interface " including the trailing space, so "interface eth0"
            // gives "eth0".
            const int Offset = 10; // "interface" + trailing space

            // interface eth0
            string ifaceName = line.Substring(Offset).Trim();

            Dictionary<string, string> settings = new Dictionary<string, string>();
            // The section ends at the first empty line or at the end of the file. The header line
            // itself is not empty, so the loop always runs at least once.
            while (!string.IsNullOrEmpty(line))
            {
                line = reader.ReadLine();
                if (line != null)
                {
                    if (line.StartsWith("static "))
                    {
                        //static ip_address = 172.30.146.71 / 24
                        var splitLine = line.Split(new[] { ' ' }, 2);
                        if (splitLine.Length == 2)
                        {
                            var keyValue = splitLine[1].Split(new[] { '=' }, 2);
                            if (keyValue.Length == 2)
                            {
                                // Dictionary.Add throws if the same key appears twice in one
                                // section.
                                settings.Add(keyValue[0], keyValue[1]);
                            }
                        }
                    }
                }
            }

            // Parse the settings that are known
            if (!settings.Any(p => p.Key == "ip_address"))
            {
                _logger.Error("ParseInterfaceSection: Mandatory setting (ip_address) was not provided for " + ifaceName + " (" + ifaceName + ")! Skipping section.");
                return null;
            }

            var cidrAddress = settings["ip_address"].Split(new[] { '/' });
            if (cidrAddress.Length < 2 ||
                !IPAddress.TryParse(cidrAddress[0], out IPAddress ipAddress) ||
                !int.TryParse(cidrAddress[1], out int subnetCidr))
            {
                _logger.Error("ParseInterfaceSection: ip_address setting has invalid format (" + settings["ip_address"] + ") for " + ifaceName + " (" + ifaceName + ")! Skipping section.");
                return null;
            }

            // A missing routers or domain_name_servers setting leaves the value as Any, which Save
            // treats as not set.
            IPAddress gateway = IPAddress.Any;
            if (settings.Any(p => p.Key == "routers") &&
                !IPAddress.TryParse(settings["routers"], out gateway))
            {
                _logger.Error("ParseInterfaceSection: Optional setting 'routers' for " + ifaceName + " is not parsable (" + settings["routers"] + ")! Skipping section.");
                return null;
            }

            IPAddress nameServer = IPAddress.Any;
            if (settings.Any(p => p.Key == "domain_name_servers") &&
                !IPAddress.TryParse(settings["domain_name_servers"], out nameServer))
            {
                _logger.Error("ParseInterfaceSection: Optional setting 'domain_name_servers' for " + ifaceName + " is not parsable (" + settings["domain_name_servers"] + ")! Skipping section.");
                return null;
            }

            var subnetMask = CogNamerUtils.CIDRToSubnetMask(subnetCidr);

            _logger.Debug($"{nameof(ParseInterfaceSection)}: Successfully parsed STATIC section for {ifaceName} ({ipAddress}; {subnetMask}; {gateway}).");
            return new NetworkInterfaceDefinition()
            {
                Name = ifaceName,
                IsDhcpEnabled = false,
                IpAddress = ipAddress,
                SubnetMask = subnetMask,
                DefaultGateway = gateway,
                NameServer = nameServer,
            };
        }
    }
}
