using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.Event
{
	/// <summary>
	/// The communication log message to transmit the header information from the dtm to its host and the service middleware.
	/// </summary>
	[DataContract]
	public sealed class CommunicationLogEventHeaderMessage : DtmEventMessage 
	{
		/// <summary>
		/// Constructor
		/// </summary>
        /// <param name="header">Array of header information</param>
		public CommunicationLogEventHeaderMessage(string[] header)
		{
			// The array is kept by reference, so changes the caller makes before the message is
			// serialized appear in it.
			Header = header;
		}
		
		/// <summary>
		/// Array of header information.
		/// </summary>
		[DataMember]
		public string[] Header
		{
			get;
			set;
		}
	}
}
