using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// A request state message to inform the host about DTM write state changes (SwichOn, SwitchOff).
	/// This message is send from the dtm to its host.
	/// </summary>
	[DataContract]
	public sealed class ResponseStateMessage : DtmResponseMessage 
	{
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

		public ResponseStateMessage(string status, string invokeId, bool doWrite) 
		{
			// InvokeId is not generated here. Whatever the caller passes, null included, is sent
			// as is.
			InvokeId = invokeId;
			Status = status;
			DoWrite = doWrite;
		}
	}
}
