using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Tcp;

namespace Brarivik.Protocols.Mtxp.Scan
{
    /// <summary>
    /// Builds one MtxpScan per unicast address on each interface that is up, keyed by that local
    /// address.
    /// </summary>
    public class MtxpScanManager
    {
        private static ILog _log = LogManager.GetLogger(typeof(MtxpScanManager));
        /// <summary>
        /// Gets or sets the MTXP scans.
        /// </summary>
        /// <value>
        /// The MTXP scans.
        /// </value>
        public Dictionary<IPAddress, MtxpScan> MtxpScans { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="MtxpScanManager"/> class.
        /// </summary>
        public MtxpScanManager()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MtxpScanManager"/> class.
        /// </summary>
        /// <param name="networkInterfaces">The network interfaces.</param>
        public MtxpScanManager(NetworkInterface[] networkInterfaces)
        {
            Initialize();

            CreateMtxpScanList(networkInterfaces);
        }

        /// <summary>
        /// Initializes the class. Sets first needed objects.
        /// </summary>
        private void Initialize()
        {
            MtxpScans = new Dictionary<IPAddress, MtxpScan>();
        }

        /// <summary>
        /// Adds the mtxpScan for an IP address.
        /// </summary>
        /// <param name="ip">The IP.</param>
        /// <param name="mtxpScan">The mtxpScan.</param>
        /// <exception cref="System.FieldAccessException">There is already an mtxpScan for this ip address.</exception>
        private void AddMtxpScan(IPAddress ip, MtxpScan mtxpScan)
        {
            if (MtxpScans.ContainsKey(ip))
            {
                // Duplicate addresses raise this exception, which CreateMtxpScanList catches and
                // logs, so only the first scan for an address is kept.
                throw new System.FieldAccessException("There is already an mtxpScan for this ip address.");
            }

            MtxpScans.Add(ip, mtxpScan);

            _log.Debug("Adapter with IP = " + ip + " added to mtxpScan by MtxpScanManager.");
        }

        /// <summary>
        /// Creates the mtxpScan list for discovery process.
        /// </summary>
        /// <param name="networkInterfaces">All available network interfaces.</param>
        private void CreateMtxpScanList(NetworkInterface[] networkInterfaces)
        {
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                IPInterfaceProperties properties = networkInterface.GetIPProperties();

                for (int i = 0; i <= properties.UnicastAddresses.Count - 1; i++)
                {
                    if (properties.UnicastAddresses[i].Address != null)
                    {
                        IPAddress currentIpAddress = properties.UnicastAddresses[i].Address;

                        // The interface state is checked for each address, so all addresses of an
                        // interface that is down are skipped.
                        if (networkInterface.OperationalStatus == OperationalStatus.Up & !string.IsNullOrEmpty(currentIpAddress.ToString()))
                        {
                            try
                            {
                                try
                                {
                                    // The TcpCommunication is bound to the local adapter address,
                                    // so devices are reached through that adapter.
                                    MtxpScan mtxpScan = new MtxpScan(new TcpCommunication(currentIpAddress));
                                    AddMtxpScan(currentIpAddress, mtxpScan);
                                }
                                catch (System.Exception e)
                                {
                                    _log.Debug("Adding new newMtxpScan to dictionary failed.");
                                    _log.Debug(e.ToString());
                                }
                            }
                            catch (System.Exception e)
                            {
                                _log.Debug("Adding new tcpClient for IP " + currentIpAddress.ToString() + " failed.");
                                _log.Debug(e.ToString());
                            }
                        }
                    }
                }
            }
        }
    }
}
