namespace Cognex.DataMan.CogNamer.Common
{
    using Logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;

    /// <summary>
    /// Reads and writes the ifupdown file /etc/network/interfaces. Save rewrites the whole file
    /// from the interface list.
    /// </summary>
    public class IfupdownNetworkConfigurationFileManager : INetworkConfigurationFileManager
    {
        /// <summary>
        /// Gets or sets the configuration file for network interfaces
        /// </summary>
        private readonly string _interfacesFileName = CogNamerEnvironment.SystemRoot + "/etc/network/interfaces";

        /// <summary>
        /// Gets or sets the temporary file (swap file) for the
        /// configuration file for network interfaces
        /// </summary>
        private readonly string _interfacesTempFileName = CogNamerEnvironment.SystemRoot + "/etc/network/interfaces.tmp";

        /// <summary>
        /// Logger
        /// </summary>
        private readonly ILogger _logger = CogNamerEnvironment.Logger.ForType<IfupdownNetworkConfigurationFileManager>();

        /// <summary>
        /// Gets the parsed interface definitions from the specified 
        /// interfaces file
        /// </summary>
        private readonly List<NetworkInterfaceDefinition> _interfaces = new List<NetworkInterfaceDefinition>();

        /// <summary>
        /// Initializes a new instance of the <see cref="IfupdownNetworkConfigurationFileManager"/> class.
        /// </summary>
        public IfupdownNetworkConfigurationFileManager()
        {
            // Reads the file as soon as the object is built, so a missing file makes construction
            // throw.
            _interfaces = GetInterfaces();
        }

        /// <summary>
        /// Gets or sets the interfaces from the native text file
        /// </summary>
        public IEnumerable<NetworkInterfaceDefinition> InterfaceDefinitions => _interfaces;

        /// <summary>
        /// Saves the InterfaceDefinitions to the native text file.
        /// </summary>
        public void Save()
        {
            // The file is rebuilt entirely. Loopback is always written back, and any other content
            // in the original file is lost.
            StringBuilder content = new StringBuilder();

            // Loopback is always written
            content.AppendLine("# The loopback interface");
            content.AppendLine("auto lo");
            content.AppendLine("iface lo inet loopback");
            content.AppendLine(""); // Space between for readability
            content.AppendLine("# Ethernet interfaces");

            foreach (NetworkInterfaceDefinition nic in _interfaces)
            {
                // If any one interface fails the subnet check, the whole save is abandoned and the
                // file is left untouched. The failure is only logged.
                if (!IsGatewayAddressValid(nic))
                {
                    _logger.Error($"Interface {nic.Name} is not valid. IP address or gateway are may not match the netmask.");
                    return;
                }

                content.AppendLine("auto " + nic.Name);

                if (nic.IsDhcpEnabled)
                {
                    content.AppendLine("iface " + nic.Name + " inet dhcp");
                    // The pre-up check fails when the kernel command line contains a fixed "ip="
                    // address, which stops DHCP from starting on this interface in that case.
                    content.AppendLine("\tpre-up /bin/grep -v -e \"ip=[0-9]\\+\\.[0-9]\\+\\.[0-9]\\+\\.[0-9]\\+\" /proc/cmdline > /dev/null");
                    content.AppendLine("\thostname 'hostname'");
                }
                else
                {
                    content.AppendLine("iface " + nic.Name + " inet static");
                    content.AppendLine($"\taddress {nic.IpAddress}");
                    content.AppendLine($"\tnetmask {nic.SubnetMask}");
                    // A gateway of Any or None is not written. No name server is written in this
                    // format.
                    if (!IPAddress.Any.Equals(nic.DefaultGateway) && !IPAddress.None.Equals(nic.DefaultGateway))
                    {
                        content.AppendLine($"\tgateway {nic.DefaultGateway}");
                    }
                }

                content.AppendLine();
            }

            _logger.Debug($"Save: Writing {_interfacesFileName} to disk");
            try
            {
                lock (this)
                {
                    // The temporary file is copied over the real file and is left behind
                    // afterwards.
                    File.WriteAllText(_interfacesTempFileName, content.ToString());
                    File.Copy(_interfacesTempFileName, _interfacesFileName, true);
                }
            }
            catch (Exception ex)
            {
                // Write failures are only logged and are not thrown to the caller.
                _logger.Error($"Save: Error saving {_interfacesFileName}: " + ex.Message);
            }
        }

        /// <summary>
        /// Determines if the the IP address and gateway are consistent with the net mask (in the same domain)
        /// </summary>
        /// <param name="nic">Network interface</param>
        /// <returns>True if the addresses are valid, false if they are not</returns>
        private bool IsGatewayAddressValid(NetworkInterfaceDefinition nic)
        {
            // DHCP interfaces and interfaces with no gateway (Any or None) always pass. A null gateway
            // here would throw.
            if (nic.IsDhcpEnabled || nic.DefaultGateway.Equals(IPAddress.Any) || nic.DefaultGateway.Equals(IPAddress.None))
            {
                return true;
            }

            var ipBytes = BitConverter.ToUInt32(nic.IpAddress.GetAddressBytes(), 0);
            var gatewayBytes = BitConverter.ToUInt32(nic.DefaultGateway.GetAddressBytes(), 0);
            var maskBytes = BitConverter.ToUInt32(nic.SubnetMask.GetAddressBytes(), 0);

            return (ipBytes & maskBytes) == (gatewayBytes & maskBytes);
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

            _logger.Debug("GetInterfaces: Parsing /etc/network/interfaces...");

            using (StreamReader f = new StreamReader(_interfacesFileName))
            {
                string line;
                while ((line = f.ReadLine()) != null)
                {
                    // Only "iface eth…" lines start a section. Lines such as "auto" are skipped.
                    if (line.StartsWith("iface eth"))
                    {
                        NetworkInterfaceDefinition nic = ParseInterfaceSection(line, f);
                        if (nic != null)
                        {
                            parsedInterfaces.Add(nic);
                        }
                    }
                }
            }

            _logger.Debug($"GetInterfaces: Parsed {parsedInterfaces.Count} sections from {_interfacesFileName}.");
            return parsedInterfaces;
        }

        /// <summary>
        /// Parses the specified interface and treats it based on a DHCP or STATIC 
        /// configuration file section.
        /// </summary>
        /// <param name="line">The line that identifies the interface section</param>
        /// <param name="reader">The file reader that is reading the section</param>
        /// <returns>Returns an InterfaceDefinition or null if the data is not valid</returns>
        private NetworkInterfaceDefinition ParseInterfaceSection(string line, StreamReader reader)
        {
            // The addressing method is taken from the end of the header line. Any other method
            // makes the section be skipped, and its lines are then read as unrelated lines.
            if (line.EndsWith("dhcp"))
            {
                return ParseDhcpInterfaceSection(line, reader);
            }
            else if (line.EndsWith("static"))
            {
                return ParseStaticInterfaceSection(line, reader);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the section as a DHCP enabled section and returns a NetworkInterfaceDefinition object
        /// </summary>
        /// <param name="line">The line that identifies the interface section</param>
        /// <param name="reader">The file reader that is reading the section</param>
        /// <returns>Returns an InterfaceDefinition or null if the data is not valid</returns>
        private NetworkInterfaceDefinition ParseDhcpInterfaceSection(string line, StreamReader reader)
        {
            const int Offset = 6; // "iface" + trailing space

            // Exactly four characters are taken after "iface ", which suits names like "eth0". A
            // name such as "eth10" would be cut short, and a line shorter than ten characters
            // throws.
            string ifaceName = line.Substring(Offset, 4);

            // Skip through everything and find an empty line, return the
            // interface using defaults
            while (!string.IsNullOrEmpty(line))
            {
                line = reader.ReadLine();
            }

            _logger.Debug($"ParseDhcpInterfaceSection: Successfully parsed DHCP section for {ifaceName}.");
            return new NetworkInterfaceDefinition()
            {
                Name = ifaceName,
                IsDhcpEnabled = true,
            };
        }

        /// <summary>
        /// Parses the specified interface and treats it as an interface with static network settings
        /// </summary>
        /// <param name="line">The line that identifies the interface section</param>
        /// <param name="reader">The file reader that is reading the section</param>
        /// <returns>Returns an InterfaceDefinition or null if the data is not valid</returns>
        private NetworkInterfaceDefinition ParseStaticInterfaceSection(string line, StreamReader reader)
        {
            const int Offset = 6; // "iface" + trailing space

            string ifaceName = line.Substring(Offset, 4);

            Dictionary<string, string> settings = new Dictionary<string, string>();
            while (!string.IsNullOrEmpty(line))
            {
                line = reader.ReadLine();
                if (line != null)
                {
                    line = line.Replace("\t", "")
                        .Trim();

                    int space;
                    if ((space = line.IndexOf(' ')) == -1)
                    {
                        continue;
                    }

                    string key = line.Substring(0, space)
                        .Trim();

                    string value = line.Substring(space)
                        .Trim();

                    // A key repeated within a section rejects the whole section rather than
                    // letting one value win.
                    if (settings.Any(p => p.Key == key))
                    {
                        _logger.Error("ParseStaticInterfaceSection: Duplicate key under section " + ifaceName + " (" + key + ")! Skipping section.");
                        return null;
                    }

                    settings.Add(key, value);
                }
            }

            if (!settings.Any(p => p.Key == "address") || !settings.Any(p => p.Key == "netmask"))
            {
                _logger.Error("ParseStaticInterfaceSection: Mandatory setting (address, netmask) were not provided for " + ifaceName + " (" + ifaceName + ")! Skipping section.");
                return null;
            }

            if (!IPAddress.TryParse(settings["address"], out IPAddress ipAddress))
            {
                _logger.Error("ParseStaticInterfaceSection: Mandatory setting 'address' for " + ifaceName + " is not parsable (" + settings["address"] + ")! Skipping section.");
                return null;
            }

            if (!IPAddress.TryParse(settings["netmask"], out IPAddress subnetMask))
            {
                _logger.Error("ParseStaticInterfaceSection: Mandatory setting 'netmask' for " + ifaceName + " is not parsable (" + settings["netmask"] + ")! Skipping section.");
                return null;
            }

            // A missing gateway leaves the value as Any, which Save treats as no gateway.
            IPAddress gateway = IPAddress.Any;
            if (settings.Any(p => p.Key == "gateway") &&
                !IPAddress.TryParse(settings["gateway"], out gateway))
            {
                _logger.Error("ParseStaticInterfaceSection: Optional setting 'gateway' for " + ifaceName + " is not parsable (" + settings["gateway"] + ")! Skipping section.");
                return null;
            }

            _logger.Debug($"ParseStaticInterfaceSection: Successfully parsed STATIC section for {ifaceName} ({ipAddress}; {subnetMask}; {gateway}).");
            return new NetworkInterfaceDefinition()
            {
                Name = ifaceName,
                IsDhcpEnabled = false,
                IpAddress = ipAddress,
                SubnetMask = subnetMask,
                DefaultGateway = gateway,
            };
        }
    }
}
