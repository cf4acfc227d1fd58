/*
 * Holds a device's dataset as a data contract: address info, database location, module and type
 * identifiers, and a model data dictionary. The serializer reads and writes modelData only through
 * the private entry list, which copies the dictionary out as key/value pairs on save and rebuilds
 * it on load.
 */
using Fdt.Dtm.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Model.DataModel.Resources;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    [DataContract]
    public abstract class DeviceDataset
    {
        public DeviceDataset()
        {
            // The data contract serializer does not run constructors, so a loaded dataset keeps
            // its stored Version rather than CurrentVersion.
            Version = CurrentVersion;
        }

        private const int CurrentVersion = 1;
        public const string PersistencyKey = "BrarivikDataset";

        [DataMember]
        public int Version { private set; get; }

        [DataMember]
        public AddressInfo DeviceAddresses { get; set; }

        [DataMember]
        public String databasePath { get; set; }

        [DataMember]
        public String databaseFile { get; set; }

        [DataMember]
        public String moduleType { get; set; }

        [DataMember]
        public String datasetId { get; set; }

        [DataMember]
        public int deviceTypeId { get; set; }

        [DataMember]
        public int subDeviceType { get; set; }


        /// <summary>
        /// Without DataMember, this is persisted only through ModelDataEntries.
        /// </summary>
        public IndexedDictionary<String> modelData { get; set; }

        /// <summary>
        /// modelData as the data contract serializer stores it: the entries in their order. The
        /// serializer cannot take IndexedDictionary itself (it has no Add method of one argument).
        /// </summary>
        [DataMember(Name = "modelData")]
        private List<KeyValuePair<string, string>> ModelDataEntries
        {
            // A null modelData yields a null list, so null round-trips as null.
            get { return modelData?.Kvp.ToList(); }
            set
            {
                modelData = null;
                if (value != null)
                {
                    modelData = new IndexedDictionary<String>();
                    // Builds a fresh dictionary, adding the stored entries one by one in list
                    // order.
                    foreach (var entry in value)
                    {
                        modelData.Add(entry.Value, entry.Key);
                    }
                }
            }
        }


    }
}
