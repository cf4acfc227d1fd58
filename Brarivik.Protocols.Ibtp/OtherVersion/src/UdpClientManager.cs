/*
 * Opens one UdpClient for each usable IPv4 unicast address on interfaces that are up, binds it to
 * that address on an OS-chosen port and keys it by that address. The constructor and
 * CreateNewUdpClientList start from an empty dictionary. UpdateUdpClientList adds clients only for
 * addresses not yet present and never removes any, so a client opened earlier stays in use. The
 * resulting dictionary has the shape IbtpCommunicationManager takes.
 */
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
      private static readonly ILog log = LogManager.GetLogger(typeof(UdpClientManager));

      public Dictionary<IPAddress, UdpClient> UdpClients { get; set; } = new Dictionary<IPAddress, UdpClient>();

      /// <summary>
      ///    Gets the number of UDP clients.
      /// </summary>
      /// <value>
      ///    The number of UDP clients.
      /// </value>
      public int NumberOfUdpClients
      {
         get { return UdpClients.Count; }
      }

      /// <summary>
      ///    Initializes a new instance of the <see cref="UdpClientManager" /> class.
      /// </summary>
      /// <param name="networkInterfaces">The network interfaces.</param>
      public UdpClientManager(NetworkInterface[] networkInterfaces)
      {
         CreateNewUdpClientList(networkInterfaces);
      }

      /// <summary>
      ///    Terminal hat eine neue Interfaceliste geschickt und es wird versucht jedes wirklich neue Interface für die Kommunikation vorzubereiten.
      /// </summary>
      public void UpdateUdpClientList(NetworkInterface[] networkInterfaces)
      {
         CreateUdpClientList(networkInterfaces, false);
      }

      public void CreateNewUdpClientList(NetworkInterface[] networkInterfaces)
      {
         CreateUdpClientList(networkInterfaces, true);
      }

      /// <summary>
      ///    Creates or updates the udp client list.
      /// </summary>
      /// <param name="networkInterfaces">The network interfaces.</param>
      private void CreateUdpClientList(NetworkInterface[] networkInterfaces, bool createNewList)
      {
         if (createNewList)
         {
            UdpClients = new Dictionary<IPAddress, UdpClient>();
         }

         // A null array throws at the foreach, while an empty one just leads to the warning at the
         // end.
         foreach (NetworkInterface currentNetworkAdapter in networkInterfaces)
         {
            log.Debug("currentNetworkAdapter = " + currentNetworkAdapter.Description);
            NetworkInterface networkInterface = currentNetworkAdapter;
            IPInterfaceProperties ipProperties = networkInterface.GetIPProperties();

            // Every unicast address of an interface is tried, so an adapter with several IPv4
            // addresses yields several clients.
            for (var j = 0; j <= ipProperties.UnicastAddresses.Count - 1; j++)
            {
               IPAddress currentAdapterIP;

               if (IPAddress.TryParse(ipProperties.UnicastAddresses[j].Address.ToString(), out currentAdapterIP))
               {
                  // The operational status is checked for each address, so all addresses of a down
                  // interface are skipped and logged as unusable.
                  if (networkInterface.OperationalStatus == OperationalStatus.Up &&
                      !string.IsNullOrEmpty(currentAdapterIP.ToString()) && //IP-Adresse des Adapters wurde bestimmt
                      currentAdapterIP.AddressFamily != AddressFamily.InterNetworkV6)
                  {
                     log.Debug("currentAdapterIP = " + currentAdapterIP + " can be used.");
                     try
                     {
                        try
                        {
                           // An address already in the dictionary is only logged, which is what
                           // lets an update keep existing clients.
                           if (UdpClients.ContainsKey(currentAdapterIP))
                           {
                              log.Info("There is already an UdpClient for ip address " + currentAdapterIP);
                           }
                           else
                           {
                              // Port 0 lets the operating system pick a free port, and binding to
                              // the adapter address ties the socket to that adapter.
                              var localIpEndPoint = new IPEndPoint(currentAdapterIP, 0);

                              // ExclusiveAddressUse has to be set before Bind, because the option
                              // can't change once the socket is bound.
                              var udpClient = new UdpClient {ExclusiveAddressUse = false};
                              
                              udpClient.Client.Bind(localIpEndPoint);

                              //needed start
                              const int sioUdpConnreset = -1744830452; // see http://msdn.microsoft.com/en-us/library/system.net.sockets.socket.ioctl.aspx
                              var optionInValue = new byte[] { 00, 00, 00, 01 };
                              udpClient.Client.IOControl(sioUdpConnreset, optionInValue, null);
                              udpClient.EnableBroadcast = true;
                              udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, true);
                              udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                              // 262144 bytes is a 256 KiB receive buffer, set after the socket
                              // options above.
                              udpClient.Client.ReceiveBufferSize = 262144;
                              //needed end

                              UdpClients.Add(currentAdapterIP, udpClient);
                              log.Debug("Adapter with IP = " + currentAdapterIP + " added to udpClients by UdpClientManager.");
                           }
                        }
                        catch (Exception ex2)
                        {
                           // A failure while binding or configuring is logged and only this
                           // address is skipped. The loop goes on with the next address, and a
                           // client that failed part-way is not added.
                           log.Warn("Adding new udpClient to dictionary failed.");
                           log.Warn(ex2.ToString());
                        }
                     }
                     catch (Exception ex1)
                     {
                        log.Warn("Adding new udpClient for IP " + currentAdapterIP + " failed.");
                        log.Warn(ex1.ToString());
                     }
                  }
                  else
                  {
                     log.Debug("currentAdapterIP = " + currentAdapterIP + " can NOT be used.");
                  }
               }
            }
         }

         // An empty result only logs a warning: UdpClients stays empty and no exception is thrown.
         if (UdpClients.Count == 0)
         {
            log.Warn("No usable udpClients found!");
         }
      }

      /// <summary>
      /// Closes each client but leaves the entries in UdpClients.
      /// </summary>
      private void CloseUdpClients()
      {
         foreach (KeyValuePair<IPAddress, UdpClient> kvp in UdpClients)
         {
            kvp.Value.Close();
         }
      }
   }
}
