using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// A response state message to inform the host about DTM state changes.
	/// This messafe is send from the dtm to its host
	/// </summary>
	[DataContract]
	public sealed class DtmResponseStateMessage : DtmResponseMessage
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
		/// A response state message to inform the host about DTM state changes.		
		/// </summary>
        /// <param name="dtmState">The current DTM state</param>
        /// <param name="dtmOnlineState">True if the DTM is online</param>
		public DtmResponseStateMessage(int dtmState, int dtmOnlineState) 
		{
			// Both values are ints passed through unchanged. This class neither checks nor
			// interprets them, so their meaning lies with sender and receiver.
			DtmState = dtmState;
			DtmOnlineState = dtmOnlineState;
		}
	}
}
