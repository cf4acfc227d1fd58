using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// Write request message to instruct the dtm to load the data in Fdt from the DTM.
	/// </summary>
	[DataContract]
	public sealed class DatasetWriteRequestMessage : DtmRequestMessage 
	{
		[DataMember]
		public VariableContainer VarialbleContainer 
		{ 
			get;
			private set;
		}
		
		public DatasetWriteRequestMessage(VariableContainer container)
		{
			// The container is kept by reference, so its ModelData dictionary is shared with the
			// caller, not copied.
			VarialbleContainer = container;
		}
	}
}
