/*
 * Builds a lookup from local IP addresses to MtxpScan objects, one per unicast address on each
 * network interface that is up, each wrapping a TcpCommunication created for that address. The
 * array constructor creates the dictionary and then fills it, while the parameterless one leaves
 * it empty. Addresses whose setup fails are logged at debug level and skipped, so the dictionary
 * may hold fewer entries than there are addresses.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Tcp;

namespace Brarivik.Protocols.Mtxp.Scan
{
    public class MtxpScanManager
    {
        /// <summary>Key == Ip address of Adapter Value = MtxpScan lies on adapter.</summary>
        public Dictionary<IPAddress, MtxpScan> MtxpScans { get; set; }

        private static ILog _log = LogManager.GetLogger(typeof(MtxpScanManager));

        /// <summary>
        /// Leaves MtxpScans empty; entries can only come from the public setter, since no public
        /// method adds scans.
        /// </summary>
        public MtxpScanManager()
        {
            Initialize();
        }

        public MtxpScanManager(NetworkInterface[] networkInterfaces)
        {
            // Initialize must run first because AddMtxpScan writes into MtxpScans, which is null
            // until then.
            Initialize();
            CreateMtxpScanList(networkInterfaces);
        }

        private void Initialize()
        {
            MtxpScans = new Dictionary<IPAddress, MtxpScan>();
        }

        private void AddMtxpScan(IPAddress ip, MtxpScan mtxpScan)
        {
            // A repeated address throws, and CreateMtxpScanList catches and logs this, so the
            // first scan created for an address is kept.
            if (MtxpScans.ContainsKey(ip))
            {
                throw new System.FieldAccessException("There is already an mtxpScan for this ip address.");
            }
            MtxpScans.Add(ip, mtxpScan);

            _log.Debug("Adapter with IP = " + ip + " added to mtxpScan by MtxpScanManager.");
        }

        private void CreateMtxpScanList(NetworkInterface[] networkInterfaces)
        {
            foreach (NetworkInterface nw in networkInterfaces)
            {
                var ipProperties = nw.GetIPProperties();

                // Walks every unicast address of the interface, IPv4 and IPv6 alike, so one
                // interface can add several entries.
                for (int i = 0; i <= ipProperties.UnicastAddresses.Count - 1; i++)
                {
                    if ((ipProperties.UnicastAddresses[i].Address != null))
                    {
                        IPAddress ip = ipProperties.UnicastAddresses[i].Address;
                        if ((nw.OperationalStatus == OperationalStatus.Up & !string.IsNullOrEmpty(ip.ToString())))
                        {
                            try
                            {
                                // Any exception from building the TcpCommunication or MtxpScan, or
                                // from adding it, is logged here and the loop continues with the
                                // next address.
                                try
                                {
                                    var newTcpClient = new TcpCommunication(ip);
                                    var newMtxpScan = new MtxpScan(newTcpClient);

                                    AddMtxpScan(ip, newMtxpScan);
                                }
                                catch (Exception ex)
                                {
                                    _log.Debug("Adding new newMtxpScan to dictionary failed.");
                                    _log.Debug(ex.ToString());
                                }
                            }
                            catch (Exception ex)
                            {
                                _log.Debug($"Adding new tcpClient for IP {ip.ToString()} failed.");
                                _log.Debug(ex.ToString());
                            }
                        }
                    }
                }
            }
        }
    }
}
