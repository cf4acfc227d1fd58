using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.Event
{
	/// <summary>
	/// The communication log message to transmit a log entry from the dtm to its host and the service middleware.
	/// </summary>
	[DataContract]
	public sealed class CommunicationLogEventDataMessage : DtmEventMessage 
	{
		/// <summary>
		/// Constructor
		/// </summary>
        /// <param name="data">Array of log entry</param>
        public CommunicationLogEventDataMessage(string[] data)
		{
			// Stored by reference, not copied, so later edits to the caller's array show up until
			// the message is serialized.
			Data = data;
		}
		
		/// <summary>
		/// Array of log entry.
		/// </summary>
		[DataMember]
		public string[] Data
		{
			get;
			set;
		}
	}
}
