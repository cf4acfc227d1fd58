using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
    /// <summary>
    /// The multicast message to read or write a part of a data model (eParameterKind) to to the dtm.
    /// </summary>
    [DataContract]
    public sealed class DataModelRequestMessage : DtmRequestMessage
    {
        /// <summary>
        /// The current data model
        /// </summary>
        [DataMember]
        public IndexedDictionary<string> mData
        {
            get;
            private set;
        }

        /// <summary>
        /// The kind of parameter which have to be read or write.
        /// </summary>
        [DataMember]
        public eParameterKind Kind
        {
            get;
            private set;
        }

        /// <summary>
        /// False if the data should be read.
        /// True if the data given in this message inside mData varaible should be write into the dtm
        /// </summary>
        [DataMember]
        public bool DoWrite
        {
            get;
            private set;
        }

        [DataMember]
        public string InvokeId
        {
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataModel">set current data model in dataModel parameter</param>
        /// <param name="kind">The kind of parameters which have to be read or write. If the kind is eParameterKind.All all parameters will be read from or write to the dtm</param>
        /// <param name="doWrite">False if the data should be read. True if the data given in the current data model should be write into the dtm</param>
        public DataModelRequestMessage(object dataModel, eParameterKind kind, bool doWrite)
        {

            // Each request gets a fresh id. The four-argument constructor then overwrites it with
            // the caller's id, even a null one.
            InvokeId = Guid.NewGuid().ToString();
            // Set before the dispatch so the channel and module paths keep the caller's kind. Both
            // dictionary paths overwrite it with Default.
            Kind = kind;

            // Channel is tested before module. If nothing matches, null included, mData stays null
            // and Kind keeps the caller's value.
            if (dataModel is CBase_Channel)
                mData = ((IBase_SpecChannel)dataModel).GetModelData(kind);
            else if (dataModel is CBase_Module)
            {
                mData = ((IBase_SpecModule)dataModel).GetModelData(kind);
            }
            else
            {
                //für DownloadParameters
                IndexedDictionary<IBase_SpecParameter> downloadparameters = dataModel as IndexedDictionary<IBase_SpecParameter>;
                if (downloadparameters != null)
                {
                    mData = new IndexedDictionary<string>();
                    // Iterates the dictionary values and skips null entries, so the copy can hold
                    // fewer entries than the input.
                    foreach (var Value in ((Dictionary<string, IBase_SpecParameter>)downloadparameters).Values)
                    {
                        if (Value != null)
                        {
                            // Stored under the parameter's full path as key.
                            mData.Add(Value.realvalueForStorage, Value.GetFullPath());
                        }
                    }

                    Kind = eParameterKind.Default;

                }
                else
                {
                    IndexedDictionary<string> downloadDictionary = dataModel as IndexedDictionary<string>;

                    if (downloadDictionary != null)
                    {
                        mData = new IndexedDictionary<string>();
                        // Entries are copied into a new dictionary, so later changes to the
                        // caller's dictionary do not reach the message.
                        foreach (var kvp in downloadDictionary.Kvp)
                        {
                            // Value first and key second, as Add expects, so the copy keeps each
                            // key's value.
                            mData.Add(kvp.Value, kvp.Key);
                        }
                        Kind = eParameterKind.Default;
                    }
                }

            }
            DoWrite = doWrite;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataModel">set current data model in dataModel parameter</param>
        /// <param name="kind">The kind of parameters which have to be read or write.</param>
        /// <param name="doWrite">False if the data should be read. True if the data given in the current data model should be write into the dtm</param>
        public DataModelRequestMessage(object dataModel, eParameterKind kind, bool doWrite, string invokeId)
           : this(dataModel, kind, doWrite)
        {
            InvokeId = invokeId;
        }

        /// <summary>
        /// Call this method to load the current data mode to the given dataModel.
        /// </summary>
        /// <param name="dataModel"></param>
        public void LoadModel(object dataModel)
        {
            // Applies mData back onto the model with the received Kind and bNotModified false;
            // each download parameter takes the value under its full path. A model matching no
            // branch is left as is.
            if (dataModel is CBase_Channel)
                ((IBase_SpecChannel)dataModel).SetModuleData(Kind, mData, false);
            else if (dataModel is CBase_Module)
                ((IBase_SpecModule)dataModel).SetModuleData(Kind, mData, false);
            else if (dataModel is IndexedDictionary<IBase_SpecParameter>)
                foreach (var Value in (IndexedDictionary<IBase_SpecParameter>)dataModel)
                    if (Value != null && mData.ContainsKey(Value.GetFullPath()))
                        Value.realvalueForStorage = mData[Value.GetFullPath()];
        }
    }
}
