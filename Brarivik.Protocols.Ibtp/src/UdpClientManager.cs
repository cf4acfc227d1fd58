using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Brarivik.Common.Logging;

namespace Brarivik.Protocols.Ibtp
{
    public class UdpClientManager
    {
        private static ILog log = LogManager.GetLogger(typeof(UdpClientManager));

        public Dictionary<IPAddress, UdpClient> UdpClients { get; set; } = new Dictionary<IPAddress, UdpClient>();

        /// <summary>
        /// The count reads whichever dictionary is current, so it changes after a rebuild or an
        /// update.
        /// </summary>
        public int NumberOfUdpClients => UdpClients.Count;

        public UdpClientManager(NetworkInterface[] networkInterfaces)
        {
            CreateNewUdpClientList(networkInterfaces);
        }

        public void UpdateUdpClientList(NetworkInterface[] networkInterfaces)
        {
            // Passing false keeps existing sockets. Addresses already present are skipped with an
            // info log, and entries for addresses that are no longer found are not removed.
            CreateUdpClientList(networkInterfaces, false);
        }

        public void CreateNewUdpClientList(NetworkInterface[] networkInterfaces)
        {
            // Passing true puts a new empty dictionary in place before scanning, so the result
            // holds only addresses found in this call.
            CreateUdpClientList(networkInterfaces, true);
        }

        private void CreateUdpClientList(NetworkInterface[] networkInterfaces, bool createNewList)
        {
            if (createNewList)
            {
                UdpClients = new Dictionary<IPAddress, UdpClient>();
            }

            foreach (var currentNetworkAdapter in networkInterfaces)
            {
                log.Debug($"currentNetworkAdapter = {currentNetworkAdapter.Description}");
                var networkAdapter = currentNetworkAdapter;
                var properties = networkAdapter.GetIPProperties();
                // Every unicast address of the adapter is tried, so an adapter with two IPv4
                // addresses yields two sockets.
                for (int i = 0; i <= properties.UnicastAddresses.Count - 1; i++)
                {
                    IPAddress currentAdapterIpAddress;
                    if (IPAddress.TryParse(properties.UnicastAddresses[i].Address.ToString(), out currentAdapterIpAddress))
                    {
                        // The adapter status is checked for each address, so every address of an
                        // adapter that is not Up is skipped. Any address family other than IPv6
                        // passes.
                        if ((networkAdapter.OperationalStatus == OperationalStatus.Up) && (!String.IsNullOrEmpty(currentAdapterIpAddress.ToString())) && (currentAdapterIpAddress.AddressFamily != AddressFamily.InterNetworkV6))
                        {
                            log.Debug($"currentAdapterIP = {currentAdapterIpAddress} can be used.");
                            try
                            {
                                try
                                {
                                    // The key is the address itself, so an address seen again, in
                                    // this scan or an earlier one, keeps its existing socket.
                                    if (UdpClients.ContainsKey(currentAdapterIpAddress))
                                    {
                                        log.Info($"There is already an UdpClient for adapterIp address {currentAdapterIpAddress.ToString()}");
                                    }
                                    else
                                    {
                                        // Port 0 lets the operating system choose a free port. The
                                        // socket is tied to this adapter's local address.
                                        var endPoint = new IPEndPoint(currentAdapterIpAddress, 0);
                                        // ExclusiveAddressUse can only be changed before Bind,
                                        // which is why it is set in the initializer.
                                        var udpClient = new UdpClient
                                        {
                                            ExclusiveAddressUse = false
                                        };
                                        udpClient.Client.Bind(endPoint);

                                        try
                                        {
                                            // Builds the Windows control code SIO_UDP_CONNRESET,
                                            // 0x80000000 | 0x18000000 | 12 = 0x9800000C. This code
                                            // sets whether an ICMP port-unreachable reply shows up
                                            // as a connection reset on later receives, and its
                                            // option value is a four-byte buffer.
                                            const int IOC_IN = unchecked((int)0x80000000);
                                            const int IOC_VENDOR = 0x18000000;
                                            const int SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
                                            byte[] optionInValue = { 0, 0, 0, 0 };
                                            optionInValue[optionInValue.Length-1] = 1;
                                            udpClient.Client.IOControl(SIO_UDP_CONNRESET, optionInValue, null);
                                        }
                                        catch (Exception e)
                                        {
                                            // If the platform rejects the control code, the error
                                            // is only logged, and the socket is still configured
                                            // and added.
                                            log.Error(e.Message);
                                        }

                                        udpClient.EnableBroadcast = true;
                                        // The bool overload sets the receive buffer option to 1.
                                        // The ReceiveBufferSize assignment two lines below
                                        // replaces it with 262144 bytes (1024 * 256), so that
                                        // later line sets the final size.
                                        udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, true);
                                        udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                                        udpClient.Client.ReceiveBufferSize = 1024 * 256;
                                        // Only a fully configured socket is added. An exception
                                        // before this point leaves the address out of the map, so
                                        // the next UpdateUdpClientList call tries it again.
                                        UdpClients.Add(currentAdapterIpAddress, udpClient);
                                        log.Debug($"Adapter with IP = {currentAdapterIpAddress} added to udpClients by UdpClientManager.");
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Failures are logged for each address, and the loop continues
                                    // with the next address.
                                    log.Warn("Adding new udpClient to dictionary failed.");
                                    log.Warn(e.ToString());
                                }
                            }
                            catch (Exception e)
                            {
                                log.Warn($"Adding new udpClient for IP {currentAdapterIpAddress} failed.");
                                log.Warn(e.ToString());
                            }
                        }
                        else
                        {
                            log.Debug($"currentAdapterIP = {currentAdapterIpAddress} can NOT be used.");
                        }
                    }
                }
            }

            // An empty result is only logged, not thrown, so an empty dictionary is a possible
            // outcome of every rebuild.
            if (UdpClients.Count == 0)
            {
                log.Warn("No usable udpClients found!");
            }
        }

        public static List<UdpClientInfo> CreateUdpAllIP4(NetworkInterface adapter)
        {
            // Uses the same filter as CreateUdpClientList and returns one UdpClientInfo for each
            // usable address. Addresses whose socket creation returns null are left out, so an
            // adapter that is down yields an empty list.
            var properties = adapter.GetIPProperties();
            var udpClients = new List<UdpClientInfo>();
            for (int i = 0; i <= properties.UnicastAddresses.Count - 1; i++)
            {
                IPAddress currentAdapterIpAddress;
                if (IPAddress.TryParse(properties.UnicastAddresses[i].Address.ToString(), out currentAdapterIpAddress))
                {
                    if ((adapter.OperationalStatus == OperationalStatus.Up) && (!String.IsNullOrEmpty(currentAdapterIpAddress.ToString())) && (currentAdapterIpAddress.AddressFamily != AddressFamily.InterNetworkV6))
                    {
                        var udp = CreateUdp(currentAdapterIpAddress);
                        if (udp != null)
                        {
                            udpClients.Add(udp);
                        }
                    }
                }
            }
            return udpClients;
        }

        public static UdpClientInfo CreateUdp(NetworkInterface adapter)
        {
            // Only the first usable address is used. If creating its socket fails, null is
            // returned at once without trying later addresses, and an adapter with no usable
            // address also gives null.
            var properties = adapter.GetIPProperties();
            for (int i = 0; i <= properties.UnicastAddresses.Count - 1; i++)
            {
                IPAddress currentAdapterIpAddress;
                if (IPAddress.TryParse(properties.UnicastAddresses[i].Address.ToString(), out currentAdapterIpAddress))
                {
                    if ((adapter.OperationalStatus == OperationalStatus.Up) && (!String.IsNullOrEmpty(currentAdapterIpAddress.ToString())) && (currentAdapterIpAddress.AddressFamily != AddressFamily.InterNetworkV6))
                    {
                        return CreateUdp(currentAdapterIpAddress);
                    }
                }
            }
            return null;
        }

        public static UdpClientInfo CreateUdp(IPAddress adapterIp)
        {
            try
            {
                // Unlike the instance path, broadcast is enabled before binding, the socket joins
                // a multicast group, and an IOControl failure below is ignored without logging.
                var udpClient = new UdpClient
                {
                    ExclusiveAddressUse = false,
                    EnableBroadcast = true
                };

                var endPoint = new IPEndPoint(adapterIp, 0);
                udpClient.Client.Bind(endPoint);

                try
                {
                    const int IOC_IN = unchecked((int)0x80000000);
                    const int IOC_VENDOR = 0x18000000;
                    const int SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
                    byte[] optionInValue = { 0, 0, 0, 0 };
                    optionInValue[optionInValue.Length - 1] = 1;
                    udpClient.Client.IOControl(SIO_UDP_CONNRESET, optionInValue, null);
                }
                catch (Exception)
                {
                }

                // As in CreateUdpClientList, the ReceiveBufferSize line two below sets the final
                // 262144-byte buffer.
                udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, true);
                udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udpClient.Client.ReceiveBufferSize = 1024 * 256;
                IPAddress multicastGroup = IPAddress.Parse("224.0.5.128");
                // Joining with the adapter address as the local interface delivers this group's
                // traffic to this adapter's socket.
                udpClient.JoinMulticastGroup(multicastGroup, adapterIp);
                return new UdpClientInfo() { Udp = udpClient, AdapterIp = adapterIp };

            }
            catch (Exception ex)
            {
                // Any failure, including Bind or the group join, is logged and returns null
                // instead of a partly configured socket.
                log.Error($"Error in CreateUDP on IP {adapterIp}", ex);
            }
        
            return null;
        }

        private void CloseUdpClients()
        {
            foreach (var currentUdpClient in UdpClients)
            {
                currentUdpClient.Value.DropMulticastGroup(IPAddress.Parse("224.0.5.128"));
                currentUdpClient.Value.Close();
            }
        }
    }
}
