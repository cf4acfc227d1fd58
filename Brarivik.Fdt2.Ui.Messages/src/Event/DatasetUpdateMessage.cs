using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.Event
{
	/// <summary>
	/// This message is sent from the DTM to the host if the data should be reloaded in Fdt3Conf.
	/// </summary>
	[DataContract]
	public sealed class DatasetUpdateMessage : DtmEventMessage 
	{
		[DataMember]
		public VariableContainer VarialbleContainer 
		{ 
			get;
			private set;
		}
		
		public DatasetUpdateMessage(VariableContainer container)
		{
			// Holds the caller's container itself, so its ModelData dictionary is shared, not
			// copied.
			VarialbleContainer = container;
		}
	}
}
