/*
 * Serializable bundle of a database file, module type, dataset id and model data.
 * DatasetUpdateMessage, DatasetLoadResponseMessage and DatasetWriteRequestMessage all carry it.
 */
using System.Runtime.Serialization;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Model.DataModel;

namespace Brarivik.Fdt2.Ui.Messages
{
    /// <summary>
    /// packs up the variables of the dtm to use it in fdt3conf
    /// </summary>
    [DataContract]
    public class VariableContainer
	{
        [DataMember]
        public string DatabaseFile { get; set; }
        [DataMember]
        public string ModuleType { get; set; }
        [DataMember]
        public string DatasetId { get; set; }
        [DataMember]
        public IndexedDictionary<string> ModelData { get; set; }

        /// <summary>
        /// Stores each argument as given, with no null checks. The dictionary is kept by reference
        /// and not copied.
        /// </summary>
        public VariableContainer(string databaseFile, string moduleType, string datasetId, IndexedDictionary<string> modelData)
        {
            DatabaseFile = databaseFile;
            ModuleType = moduleType;
            DatasetId = datasetId;
            ModelData = modelData; 
        }       
    }
}
