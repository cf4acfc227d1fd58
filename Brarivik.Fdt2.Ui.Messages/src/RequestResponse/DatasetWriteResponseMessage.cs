using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// Response of the DatasetWriteRequestMessage to load the data in Fdt from the DTM by the host.
	/// </summary>
	[DataContract]
	public sealed class DatasetWriteResponseMessage : DtmResponseMessage 
	{

	}
}
