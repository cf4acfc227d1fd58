/*
 * Detects IPv4 overlaps between network adapters. Active interfaces, optionally filtered to given
 * IP addresses, are each reduced to their first IPv4 address and mask. Each adapter is then tested
 * against every other adapter's subnet. Every hit is returned as a Conflict pair.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Brarivik.Protocols.Ibtp.Scan;

namespace RestService.Service
{
    public class NetworkDescription
    {
        public IPAddress AdapterAddress { get; set; }
        public IPAddress SubnetMask { get; set; }
        public string AdapterName { get; set; }

        public NetworkDescription(IPAddress adapterAddress, IPAddress subnetMask, string adapterName = null)
        {
            AdapterAddress = adapterAddress;
            SubnetMask = subnetMask;
            AdapterName = adapterName;
        }

    }

    public class Conflict
    {
        public NetworkDescription TestedNetwork { get; set; }
        public NetworkDescription ConflictingNetwork { get; set; }
    }

    public class NetworkCheckService
    {
        //Pass null or an empty list to check all active networks
        public List<Conflict> CheckNetworks(IEnumerable<string> ipList = null)
        {

            var networkInterfaces = GetNetworkInterfacesMatching(ipList);
            var allList = new List<NetworkDescription>();

            foreach (var netInterface in networkInterfaces)
            {
                // Only the first IPv4 address of each interface is considered; interfaces without
                // one are left out.
                var ucAddress = netInterface.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                if (ucAddress != null)
                {
                    var testedNetwork = new NetworkDescription(ucAddress.Address, ucAddress.IPv4Mask, netInterface.Name);
                    allList.Add(testedNetwork);
                }
            }
            return CheckNetworks(allList);
        }
        public List<Conflict> CheckNetworks(List<NetworkDescription> allList)
        {
            var conflictList = new List<Conflict>();

            foreach (var testedNetwork in allList)
            {
                // The tested entry is excluded by comparing AdapterAddress references. The subnet
                // test uses the other adapter's mask, so the check is directional, and a mutual
                // overlap is reported twice, once from each side.
                var isInSameSubnetList = allList.Where(sn => sn.AdapterAddress != testedNetwork.AdapterAddress).Where(sn =>
                       testedNetwork.AdapterAddress.IsInSameSubnet(sn.AdapterAddress, sn.SubnetMask));

                foreach (var snItem in isInSameSubnetList)
                {
                    conflictList.Add(new Conflict { TestedNetwork = testedNetwork, ConflictingNetwork = snItem });
                }
            }
            return conflictList;
        }

        private IEnumerable<NetworkInterface> GetNetworkInterfacesMatching(IEnumerable<string> ipList)
        {
            var netItfs = NetworkInterface.GetAllNetworkInterfaces().Where(itf => itf.OperationalStatus == OperationalStatus.Up);
            // A null or empty list means every interface whose status is Up.
            if (ipList == null || !ipList.Any())
                return netItfs;

            var filteredList = new List<NetworkInterface>();

            foreach (var ip in ipList)
            {
                // IPAddress.Parse throws on a malformed string, and that exception reaches the
                // caller. An interface holding two listed addresses is added twice. A listed
                // address with no matching interface adds nothing.
                var items = netItfs.Where(x => x.GetIPProperties().UnicastAddresses
                    .Where(u => u.Address.AddressFamily == AddressFamily.InterNetwork)
                    .Select(u => u.Address).Any(a => a.Equals(IPAddress.Parse(ip))));
                filteredList.AddRange(items);
            }
            return filteredList.ToArray();
        }

    }
}
