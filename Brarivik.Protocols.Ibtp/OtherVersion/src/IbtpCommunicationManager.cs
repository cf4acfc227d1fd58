/*
 * Prepares one IbtpCommunication per network adapter address from a dictionary of bound
 * UdpClients, such as the one UdpClientManager builds, and keeps them keyed by that address. The
 * constructor starts from a fresh dictionary. UpdateIbtpCommunicationList adds entries only for
 * addresses not yet present, so repeated updates never drop or rebuild an existing communication.
 * Each client joins the multicast group on its own adapter address before it is wrapped.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

using Brarivik.Common.Logging;

namespace Brarivik.Protocols.Ibtp
{
   public class IbtpCommunicationManager
   {
      private static readonly ILog log = LogManager.GetLogger(typeof(IbtpCommunicationManager));

      public Dictionary<IPAddress, IbtpCommunication> IbtpCommunications { get; set; } = new Dictionary<IPAddress, IbtpCommunication>();

      /// <summary>
      ///    Gets the number of ibtp communications.
      /// </summary>
      /// <value>
      ///    The number of ibtp communications.
      /// </value>
      public int NumberOfIbtpCommunications
      {
         get { return IbtpCommunications.Count; }
      }

      /// <summary>
      ///    Initializes a new instance of the <see cref="IbtpCommunicationManager" /> class.
      /// </summary>
      /// <param name="udpClients">The udp clients.</param>
      public IbtpCommunicationManager(Dictionary<IPAddress, UdpClient> udpClients)
      {
         CreateNewIbtpCommunicationList(udpClients);
      }

      private void CreateNewIbtpCommunicationList(Dictionary<IPAddress, UdpClient> udpClients)
      {
         CreateIbtpCommunicationList(udpClients, true);
      }

      public void UpdateIbtpCommunicationList(Dictionary<IPAddress, UdpClient> udpClients)
      {
         CreateIbtpCommunicationList(udpClients, false);
      }

      /// <summary>
      /// Nothing here catches a failure in JoinMulticastGroup or the IbtpCommunication constructor,
      /// so one failing adapter leaves the entries added so far in place and skips the remaining
      /// adapters.
      /// </summary>
      private void CreateIbtpCommunicationList(Dictionary<IPAddress, UdpClient> udpClients, bool createNewList)
      {
         if (createNewList)
         {
            IbtpCommunications = new Dictionary<IPAddress, IbtpCommunication>();
         }

         foreach (KeyValuePair<IPAddress, UdpClient> kvp in udpClients)
         {
            IPAddress networkAdapterIpAddress = kvp.Key;
            UdpClient udpClient = kvp.Value;

            // For a known address the passed UdpClient is neither joined nor stored, and the
            // earlier communication stays.
            if (IbtpCommunications.ContainsKey(networkAdapterIpAddress))
            {
               log.Info("There is already an ibtpCommunication for ip address " + networkAdapterIpAddress);
            }
            else
            {
               udpClient.JoinMulticastGroup(IPAddress.Parse("224.0.5.128"), networkAdapterIpAddress);

               var ibtpCommunication = new IbtpCommunication(udpClient, networkAdapterIpAddress);

               IbtpCommunications.Add(networkAdapterIpAddress, ibtpCommunication);

               log.Debug("Adapter with IP = " + networkAdapterIpAddress + " added to ibtpCommunications by IbtpCommunicationManager.");
            }
         }
      }
   }
}
