/*
 * Reads a netplan YAML file into a list of interface definitions when the object is constructed,
 * and writes that list back as netplan YAML on Save. Parsing goes through YamlDotNet and three
 * nested private classes that mirror the file's network/ethernets layout. Save rebuilds the whole
 * file from the in-memory list, so changes to the definition objects reach the disk only when Save
 * is called. Keys that are not modelled are lost, and version, renderer and dhcp6 are always
 * written with fixed values. Read errors are logged and leave an empty or partial list rather than
 * throwing.
 */
namespace Cognex.DataMan.CogNamer.Common
{
    using Logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using YamlDotNet.Serialization;
    using YamlDotNet.Serialization.NamingConventions;

    public class NetplanNetworkConfigurationFileManager : INetworkConfigurationFileManager
    {
        /// <summary>
        /// Gets or sets the configuration file for network interfaces
        /// </summary>
        private readonly string _interfacesFileName = CogNamerEnvironment.SystemRoot + "/etc/netplan/01-netcfg.yaml";

        /// <summary>
        /// Gets the collection of interface definitions for this instance of the constructor
        /// </summary>
        public IEnumerable<NetworkInterfaceDefinition> InterfaceDefinitions => _interfaces;

        /// <summary>
        /// Logger
        /// </summary>
        private readonly ILogger _logger = CogNamerEnvironment.Logger.ForType<NetplanNetworkConfigurationFileManager>();

        /// <summary>
        /// Gets the parsed interface definitions from the specified 
        /// interfaces file
        /// </summary>
        private readonly List<NetworkInterfaceDefinition> _interfaces = new List<NetworkInterfaceDefinition>();

        public NetplanNetworkConfigurationFileManager()
        {
            // GetInterfaces catches every exception itself, so a missing or malformed file gives
            // an empty list here instead of a failed construction.
            _interfaces = GetInterfaces();

            foreach (NetworkInterfaceDefinition iface in _interfaces)
            {
                string settings = "";

                if (!iface.IsDhcpEnabled)
                {
                    // Only static interfaces have addresses worth logging; DHCP entries log an
                    // empty settings string.
                    settings = $"[{iface.IpAddress} {iface.SubnetMask} {iface.DefaultGateway}]";
                }

                _logger.Debug(string.Format("{0}: DHCP={1} {2}",
                                    iface.Name,
                                    iface.IsDhcpEnabled,
                                    settings));
            }
        }

        /// <summary>
        /// Saves the InterfaceDefinitions to the native text file.
        /// </summary>
        public void Save()
        {
            StringBuilder content = new StringBuilder();

            // The header is fixed text, and any other top-level content of the existing file is
            // not carried over, because the file is regenerated from scratch.
            content.AppendLine("network:");
            content.AppendLine("  version: 2");
            content.AppendLine("  renderer: networkd");
            content.AppendLine("  ethernets:");

            foreach (NetworkInterfaceDefinition nic in _interfaces)
            {
                // A single static interface whose gateway lies outside its subnet aborts the whole
                // save before anything is written, so no interface is saved.
                if (!IsGatewayAddressValid(nic))
                {
                    _logger.Error($"Interface {nic.Name} is not valid. IP address or gateway are may not match the netmask.");
                    return;
                }

                // Four spaces of indentation put the interface under "ethernets" and six put its
                // keys under the interface; YAML nesting depends on this.
                content.AppendLine("    " + nic.Name + ":");
                if (nic.IsDhcpEnabled)
                {
                    content.AppendLine($"      dhcp4: yes");
                    content.AppendLine($"      dhcp6: no");
                }
                else
                {
                    content.AppendLine($"      dhcp4: no");
                    content.AppendLine($"      dhcp6: no");
                    content.AppendLine($"      addresses: [{nic.IpAddress}/{SubnetMaskToCIDR(nic.SubnetMask)}]");
                    if (!IPAddress.Any.Equals(nic.DefaultGateway) && !IPAddress.None.Equals(nic.DefaultGateway))
                    {
                        content.AppendLine($"      gateway4: {nic.DefaultGateway}");
                    }
                }
            }

            _logger.Debug($"Save: Writing {_interfacesFileName} to disk");
            try
            {
                lock (this)
                {
                    // The file is written in place. Failures are only logged, so callers cannot
                    // tell from Save whether the file changed.
                    File.WriteAllText(_interfacesFileName, content.ToString());
                }
            }
            catch (Exception ex)
            {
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
            // DHCP interfaces and a gateway of Any skip the check. None is not excluded here, so
            // it is tested against the mask. DefaultGateway must be non-null for static
            // interfaces, because it is dereferenced.
            if (nic.IsDhcpEnabled || nic.DefaultGateway.Equals(IPAddress.Any))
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

            _logger.Debug($"GetInterfaces: Parsing {_interfacesFileName}...");

            try
            {
                // Every modelled member has an alias with naming conventions turned off, so the
                // aliases decide the YAML keys. IgnoreUnmatchedProperties lets keys such as
                // nameservers pass without error.
                var deserializer = new DeserializerBuilder()
                                       .WithNamingConvention(CamelCaseNamingConvention.Instance)
                                       .IgnoreUnmatchedProperties()
                                       .Build();

                string yaml = System.IO.File.ReadAllText(_interfacesFileName);

                YamlNetwork network = deserializer.Deserialize<YamlNetwork>(yaml);
                // If the file has no network or ethernets section, this dereference throws, and
                // the catch below turns that into an empty list.
                foreach (var iface in network.Network.Ethernets)
                {
                    string ifaceName = iface.Key as string;
                    // The strings "yes" and "true" count as DHCP.
                    bool isDhcpEnabled = (iface.Value.Dhcp4 == "yes" || iface.Value.Dhcp4 == "true");
                    NetworkInterfaceDefinition nic;

                    if (isDhcpEnabled)
                    {
                        // DHCP entries get Any for all addresses; Save ignores these fields for
                        // DHCP and skips the gateway check.
                        nic = new NetworkInterfaceDefinition()
                        {
                            Name = ifaceName,
                            IsDhcpEnabled = isDhcpEnabled,
                            IpAddress = IPAddress.Any,
                            SubnetMask = IPAddress.Any,
                            DefaultGateway = IPAddress.Any,
                        };
                    }
                    else
                    {
                        var bits = iface.Value.Addresses.First().Split(new[] { '/' });
                        IPAddress ipAddress = IPAddress.Parse(bits[0]);
                        IPAddress subnetMask = CogNamerUtils.CIDRToSubnetMask(int.Parse(bits[1]));
                        // A missing gateway4 becomes Any, which Save treats as no gateway.
                        IPAddress gateway = iface.Value.Gateway4 != null ? IPAddress.Parse(iface.Value.Gateway4) : IPAddress.Any;

                        nic = new NetworkInterfaceDefinition()
                        {
                            Name = ifaceName,
                            IsDhcpEnabled = isDhcpEnabled,
                            IpAddress = ipAddress,
                            SubnetMask = subnetMask,
                            DefaultGateway = gateway,
                        };
                    }

                    parsedInterfaces.Add(nic);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop at the failing interface, and interfaces added
                // before it stay in the returned list.
                _logger.Error(ex, $"Error reading {_interfacesFileName}: " + ex.Message);
            }

            return parsedInterfaces;
        }

        /// <summary>
        /// Converts a dotted subnet mask to a prefix length by finding the lowest set bit in the
        /// last non-zero octet. The mask needs at least four address bytes. Only that lowest bit
        /// decides the result, so the mask is taken to be contiguous.
        /// </summary>
        private static int SubnetMaskToCIDR(IPAddress subnetMask)
        {
            byte[] bytes = subnetMask.GetAddressBytes();
            byte dot1 = bytes[0];
            byte dot2 = bytes[1];
            byte dot3 = bytes[2];
            byte dot4 = bytes[3];

            return
                (dot4 != 0) ?
                ((dot4 & 1) != 0) ? 32 :
                ((dot4 & 2) != 0) ? 31 :
                ((dot4 & 4) != 0) ? 30 :
                ((dot4 & 8) != 0) ? 29 :
                ((dot4 & 16) != 0) ? 28 :
                ((dot4 & 32) != 0) ? 27 :
                ((dot4 & 64) != 0) ? 26 : 25 :
                (dot3 != 0) ?
                ((dot3 & 1) != 0) ? 24 :
                ((dot3 & 2) != 0) ? 23 :
                ((dot3 & 4) != 0) ? 22 :
                ((dot3 & 8) != 0) ? 21 :
                ((dot3 & 16) != 0) ? 20 :
                ((dot3 & 32) != 0) ? 19 :
                ((dot3 & 64) != 0) ? 18 : 17 :
                (dot2 != 0) ?
                ((dot2 & 1) != 0) ? 16 :
                ((dot2 & 2) != 0) ? 15 :
                ((dot2 & 4) != 0) ? 14 :
                ((dot2 & 8) != 0) ? 13 :
                ((dot2 & 16) != 0) ? 12 :
                ((dot2 & 32) != 0) ? 11 :
                ((dot2 & 64) != 0) ? 10 : 9 :
                (dot1 != 0) ?
                ((dot1 & 1) != 0) ? 8 :
                ((dot1 & 2) != 0) ? 7 :
                ((dot1 & 4) != 0) ? 6 :
                ((dot1 & 8) != 0) ? 5 :
                ((dot1 & 16) != 0) ? 4 :
                ((dot1 & 32) != 0) ? 3 :
                ((dot1 & 64) != 0) ? 2 : 1 : 0;
        }

        /// <summary>
        /// The root object is the top-level "network" key; the other classes follow the file's
        /// nesting below it.
        /// </summary>
        private class YamlNetwork
        {
            [YamlMember(Alias = "network", ApplyNamingConventions = false)]
            public YamlNetworkItem Network { get; set; }
        }

        private class YamlNetworkItem
        {
            [YamlMember(Alias = "version", ApplyNamingConventions = false)]
            public string Version { get; set; }

            [YamlMember(Alias = "renderer", ApplyNamingConventions = false)]
            public string Renderer { get; set; }

            /// <summary>
            /// Maps each interface name, as the mapping key, to its settings.
            /// </summary>
            [YamlMember(Alias = "ethernets", ApplyNamingConventions = false)]
            public Dictionary<object, YamlEthernets> Ethernets { get; set; }
        }

        private class YamlEthernets
        {
            /// <summary>
            /// Kept as a string, so "yes", "true" and "no" all deserialize without a boolean
            /// conversion; GetInterfaces interprets the value.
            /// </summary>
            [YamlMember(Alias = "dhcp4", ApplyNamingConventions = false)]
            public string Dhcp4 { get; set; }

            [YamlMember(Alias = "dhcp6", ApplyNamingConventions = false)]
            public string Dhcp6 { get; set; }

            /// <summary>
            /// Each entry has the form "address/prefix"; GetInterfaces reads only the first one.
            /// </summary>
            [YamlMember(Alias = "addresses", ApplyNamingConventions = false)]
            public IEnumerable<string> Addresses { get; set; }

            [YamlMember(Alias = "gateway4", ApplyNamingConventions = false)]
            public string Gateway4 { get; set; }
        }
    }
}
