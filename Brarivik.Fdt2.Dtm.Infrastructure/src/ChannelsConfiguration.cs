/*
 * A data-contract record of a channel count and a map from string keys to sets of Guids; the
 * constructor stamps the format version so each new instance carries it.
 */
namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using log4net;

    [DataContract]
    internal class ChannelsConfiguration
    {
        [DataMember]
        public int Version { get; private set; }

        [DataMember]
        public int NumberOfChannels { get; set; }

        /// <summary>
        /// Nothing here creates this map, so it stays null until a caller or a deserializer assigns
        /// it.
        /// </summary>
        [DataMember]
        public Dictionary<string, HashSet<System.Guid>> ChannelTopology { get; set; }

        public ChannelsConfiguration()
        {
            Version = CurrentVersion;
        }

        private const int CurrentVersion = 1;
        public const string PersistencyKey = "ChannelsConfiguration";

        readonly static ILog log = LogManager.GetLogger(typeof(ChannelsConfiguration));
    }
}
