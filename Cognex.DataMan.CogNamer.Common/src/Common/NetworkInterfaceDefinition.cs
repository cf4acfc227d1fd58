/*
 * Settings of one network interface, filled by the file managers' parsers and written back by
 * Save; address fields may be null under DHCP.
 */
namespace Cognex.DataMan.CogNamer.Common
{
    using System.Net;

    public class NetworkInterfaceDefinition
    {
        public string Name { get; set; }

        public bool IsDhcpEnabled { get; set; }

        public IPAddress IpAddress { get; set; }

        public IPAddress SubnetMask { get; set; }

        public IPAddress DefaultGateway { get; set; }

        public IPAddress NameServer { get; set; }
    }
}
