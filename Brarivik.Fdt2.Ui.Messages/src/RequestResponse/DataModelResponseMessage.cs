using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Fdt.Dtm;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// Response of the multicast message to get a current data model from a dtm
	/// to the host to store it and its related data items in the data management.
	/// The current channel data model of a dtm is requested to fill up the data items with it.
	/// </summary>
	[DataContract]
	public sealed class DataModelResponseMessage : DtmEventMessage 
	{
		[DataMember]
		public IndexedDictionary<string> mData 
		{ 
			get;
			private set;
		}
		
		[DataMember]
		public int Kind 
		{ 
			get;
			private set;
		}
		
		[DataMember]
		public string Status 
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
		
		[DataMember]
		public bool DoWrite 
		{ 
			get;
			private set;
		}
		
		[DataMember]
		public string ErrorDescription
		{
			get;
			set;
		}


        public DataModelResponseMessage(object dataModel, eParameterKind kind, bool doWrite, string status, string invokeId)
        {
            // Channel is tested before module, so an object matching both is read as a channel. A
            // string dictionary is kept as the same instance, not copied. With no match, null
            // included, mData stays null.
            if (dataModel is CBase_Channel)
                mData = ((IBase_SpecChannel)dataModel).GetModelData(kind);
            else if (dataModel is CBase_Module)
                mData = ((IBase_SpecModule)dataModel).GetModelData(kind);
            else if (dataModel is IndexedDictionary<string>)
                mData = dataModel as IndexedDictionary<string>;
            else if (dataModel is IndexedDictionary<IBase_SpecParameter>)
            {
                mData = new IndexedDictionary<string>();
                var p = dataModel as IndexedDictionary<IBase_SpecParameter>;
                foreach (var Value in (IEnumerable<IBase_SpecParameter>)p)
                {
                    // Add takes the value first and the key second, so each storage value is filed
                    // under the parameter's full path.
                    mData.Add(Value.realvalueForStorage, Value.GetFullPath());
                }
            }
            // Stored as int, and LoadModel casts it back to eParameterKind.
            Kind = (int)kind;
            InvokeId = invokeId;
            Status = status;
            DoWrite = doWrite;
        }
        
		public void LoadModel(object dataModel, bool bNotModified = false) 
		{
			// Writes mData into the model using the stored Kind; each parameter of a dictionary
			// takes the value under its full path. A model matching no branch is left untouched.
			if (dataModel is CBase_Channel)
				((IBase_SpecChannel)dataModel).SetModuleData((eParameterKind)Kind, mData, bNotModified);
			else if (dataModel is CBase_Module)
				((IBase_SpecModule)dataModel).SetModuleData((eParameterKind)Kind, mData, bNotModified);
			else if (dataModel is IndexedDictionary<IBase_SpecParameter>)
				foreach (var Value in (IndexedDictionary<IBase_SpecParameter>)dataModel)
					if (mData.ContainsKey(Value.GetFullPath()) && !(bNotModified && Value.Gui.modified))
						Value.realvalueForStorage = mData[Value.GetFullPath()];
		}
	}
}
