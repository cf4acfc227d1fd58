using System;
using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// Some information about the progress state of the DTM to display it in the user interface on Fdt.
	/// The host sends this message to Fdt to display it.
	/// This message is send from the dtm to its host.
	/// </summary>
	[DataContract]
	public sealed class DtmProgressStateMessage : DtmRequestMessage 
	{
		/// <summary>
		/// Unique id of the DTM of the node.
		/// </summary>
		[DataMember]
        public Guid DtmId
		{
			// Each of these properties carries [DataMember], so the data contract serializer
			// puts them into the message.
			get;
			set;
		}

		/// <summary>
		/// Name of the DTM to show in the progress bar.
		/// </summary>
		[DataMember]
		public string DtmName
		{
			get;
			set;
		}

		/// <summary>
		/// Progress state to show in the progress bar
		/// </summary>
		[DataMember]
		public int ProgressState
		{
			get;
			set;
		}
        
		/// <summary>
        /// Message to show why the progress happend
		/// </summary>
		[DataMember]
		public string ProgressMessage
		{
			get;
			set;
		}

		/// <summary>
		/// ToString() of instances.
		/// </summary>
        /// <returns>String of DTM information.</returns>
		public override string ToString()
		{
			// E.g. DtmName "Pump", ProgressMessage "Loading" and ProgressState 40 give "Pump:
			// Loading: 40". Null parts print as empty.
			return string.Format("{0}: {1}: {2}", DtmName, ProgressMessage, ProgressState);
		}
	}
}
