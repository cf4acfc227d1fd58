/*
 * Keeps one ArgeeCommunication per IP address, each built from an IbtpCommunication supplied by
 * the caller. The constructor creates an empty map and fills it through the same merge used for
 * later updates. Construction and later calls therefore follow one rule: an address already
 * present keeps its existing entry.
 */
using System.Collections.Generic;
using System.Net;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Ibtp;

namespace Brarivik.Argee
{
    public class ArgeeCommunicationManager
    {
        #region PublicMethods

        /// <summary>
        /// Call this function to add an ibtp communication list.
        /// </summary>
        /// <param name="ibtpCommunications">List of ibtp communications that should be added.</param>
        public void UpdateArgeeCommunicationList(Dictionary<IPAddress, IbtpCommunication> ibtpCommunications)
        {
            foreach (KeyValuePair<IPAddress, IbtpCommunication> entry in ibtpCommunications)
            {
                IPAddress ip = entry.Key;
                IbtpCommunication ibtpCommunication = entry.Value;

                // An address already stored is only logged, and the newer IbtpCommunication for it
                // is dropped. For example, passing {A, B} when A exists adds only B, and the count
                // rises by one.
                if (ArgeeCommunications.ContainsKey(ip))
                {
                    log.Info("There is already an argeeCommunication for ip address" + ip);
                }
                else
                {
                    ArgeeCommunication argeeCommunication = new ArgeeCommunication(ibtpCommunication);
                    ArgeeCommunications.Add(ip, argeeCommunication);
                    log.Debug("Adapter with IP = " + ip + " added to argeeCommunication by ArgeeCommunicationManager.");
                }
            }
        }

        #endregion PublicMethods

        #region PrivateMethods

        private void Initialize(Dictionary<IPAddress, IbtpCommunication> ibtpCommunications)
        {
            // Must be created before the merge, which reads from and adds to this dictionary.
            ArgeeCommunications = new Dictionary<IPAddress, ArgeeCommunication>();
            UpdateArgeeCommunicationList(ibtpCommunications);
        }

        #endregion PrivateMethods

        #region Properties

        /// <summary>
        /// The setter is public, so assigning another dictionary makes later updates merge into
        /// that one.
        /// </summary>
        public Dictionary<IPAddress, ArgeeCommunication> ArgeeCommunications { get; set; }

        public int NumberOfArgeeCommunications
        {
            // Counts the entries currently in the map.
            get { return ArgeeCommunications.Count; }
        }

        #endregion Properties

        #region Constructors

        public ArgeeCommunicationManager(Dictionary<IPAddress, IbtpCommunication> ibtpCommunications)
        {
            Initialize(ibtpCommunications);
        }

        #endregion Constructors

        #region Fields

        private static ILog log = LogManager.GetLogger(typeof(ArgeeCommunicationManager));

        #endregion Fields
    }
}
