using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// A request state message to inform the dtm about state changes.
	/// This message is send from the host to the dtm.
	/// </summary>
	[DataContract]
	public sealed class DtmRequestStateMessage : DtmRequestMessage 
	{
		/// <summary>
		/// The current DTM state.
		/// </summary>
		[DataMember]
		public int DtmState 
		{ 
			get;
			private set;
		}
		
		/// <summary>
		/// The current DTM online state
		/// </summary>
		[DataMember]
		public int DtmOnlineState 
		{ 
			get;
			private set;
		}
		
		/// <summary>
		/// A request state message to inform the dtm about state changes.		
		/// </summary>
       /// <param name="dtmState">The current DTM state</param>
       /// <param name="dtmOnlineState">True if the DTM is online</param>
		public DtmRequestStateMessage(int dtmState, int dtmOnlineState) 
		{
			// Stored exactly as given. No range is checked, so any int value reaches the receiver
			// and must be understood there.
			DtmState = dtmState;
			DtmOnlineState = dtmOnlineState;
		}
	}
}
