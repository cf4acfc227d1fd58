/*
 * Builds and keeps a map from IP address to BeepCommunication, with one entry for each
 * IbtpCommunication passed in. The constructor starts with an empty map and then runs the same
 * update method that callers can use later. Because of this, repeated updates only add addresses
 * that are not yet present. Existing entries are never replaced or removed.
 */
using System.Collections.Generic;
using System.Net;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Ibtp;

namespace Brarivik.Features.BEEP.Communication
{
    public class BeepCommunicationManager
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(BeepCommunicationManager));
        public Dictionary<IPAddress, BeepCommunication> BeepCommunications { get; set; }

        public BeepCommunicationManager(Dictionary<IPAddress, IbtpCommunication> ibtpCommunications)
        {
            Initialize(ibtpCommunications);
        }

        private void Initialize(Dictionary<IPAddress, IbtpCommunication> ibtpCommunications)
        {
            this.BeepCommunications = new Dictionary<IPAddress, BeepCommunication>();

            UpdateBeepCommunicationList(ibtpCommunications);
        }

        public void UpdateBeepCommunicationList(Dictionary<IPAddress, IbtpCommunication> ibtpCommunications)
        {
            // Each entry from the input is handled on its own, so a map that already holds some of
            // these addresses gets only the missing ones added.
            foreach (KeyValuePair<IPAddress, IbtpCommunication> entry in ibtpCommunications)
            {
                var ip = entry.Key;
                var ibtpCommunication = entry.Value;

                // When an IP is already mapped, its existing BeepCommunication is kept, even if
                // the passed IbtpCommunication is different. The only effect is an info log line.
                if (this.BeepCommunications.ContainsKey(ip))
                {
                    _log.Info("There is already an beepCommunication for ip address" + ip.ToString());
                   
                }
                else
                {
                    // Each new address gets its own BeepCommunication, which wraps that address's
                    // IbtpCommunication.
                    var beepCommunication = new BeepCommunication(ibtpCommunication);

                    this.BeepCommunications.Add(ip, beepCommunication);

                    _log.Debug("Adapter with IP = " + ip.ToString() + " added to beepCommunication by BeepCommunicationManager.");

                }
            }
        }
    }
}
