namespace Brarivik.Protocols.Ibtp
{
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;

    using Brarivik.Common.Logging;

    /// <summary>
    /// The ibtp communication manager.
    /// </summary>
    public class IbtpCommunicationManager
    {
        private static ILog log = LogManager.GetLogger(typeof(IbtpCommunicationManager));

        /// <summary>
        /// Initializes a new instance of the <see cref="IbtpCommunicationManager"/> class.
        /// </summary>
        /// <param name="udpClients">
        /// The udp client.
        /// </param>
        public IbtpCommunicationManager(Dictionary<IPAddress, UdpClient> udpClients)
        {
            // The constructor always starts from an empty dictionary; UpdateIbtpCommunicationList
            // only ever adds to the existing one.
            this.CreateNewIbtpCommunicationList(udpClients);
        }

        /// <summary>
        /// Gets or sets the ibtp communications.
        /// </summary>
        public Dictionary<IPAddress, IbtpCommunication> IbtpCommunications { get; set; } =
            new Dictionary<IPAddress, IbtpCommunication>();

        /// <summary>
        /// Gets the number of ibtp communications.
        /// </summary>
        public int NumberOfIbtpCommunications => this.IbtpCommunications.Count;

        private void CreateNewIbtpCommunicationList(Dictionary<IPAddress, UdpClient> udpClients)
        {
            this.CreateIbtpCommunicationList(udpClients, true);
        }

        /// <summary>
        /// The update ibtp communication list.
        /// </summary>
        /// <param name="udpClients">
        /// The udp client.
        /// </param>
        public void UpdateIbtpCommunicationList(Dictionary<IPAddress, UdpClient> udpClients)
        {
            // Existing entries are kept and none are removed here, so an adapter missing from
            // udpClients stays in IbtpCommunications.
            this.CreateIbtpCommunicationList(udpClients, false);
        }

        /// <summary>
        /// The create ibtp communication list.
        /// </summary>
        /// <param name="udpClients">
        /// The udp client.
        /// </param>
        /// <param name="createNewList">
        /// The create ibtp communication list.
        /// </param>
        private void CreateIbtpCommunicationList(Dictionary<IPAddress, UdpClient> udpClients, bool createNewList)
        {
            if (createNewList)
            {
                // Create a new list of IbtpCommunications
                this.IbtpCommunications = new Dictionary<IPAddress, IbtpCommunication>();
            }

            // Create and prepare a new list of IbtpCommunications from the udp client list
            foreach (var udpSocket in udpClients)
            {
                var currentIpAddress = udpSocket.Key;
                var currentUdpClient = udpSocket.Value;

                // For a duplicate address the existing entry wins. The passed UdpClient is neither
                // joined to the group nor stored, and it stays the caller's to dispose.
                if (this.IbtpCommunications.ContainsKey(currentIpAddress))
                {
                    // make sure there is only one udp instance per ip address
                    log.Info("There is already an ibtpCommunication for ip address " + currentIpAddress);
                    continue;
                }

                // Joining with the adapter address limits multicast reception to that interface.
                // If this throws, the loop ends and entries added before it remain.
                currentUdpClient.JoinMulticastGroup(IPAddress.Parse("224.0.5.128"), currentIpAddress);

                IbtpCommunication currentIbtp = new IbtpCommunication(currentUdpClient, currentIpAddress);

                this.IbtpCommunications.Add(currentIpAddress, currentIbtp);
                log.Debug(
                    "Adapter with IP = " + currentIpAddress + " added to ibtpCommunications by IbtpCommunicationManager.");
            }
        }
    }
}
