using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// Load request message to instruct the dtm to load the data from Fdt to the DTM.
	/// </summary>
	[DataContract]
	public sealed class DatasetLoadRequestMessage : DtmRequestMessage 
	{
	}
}
