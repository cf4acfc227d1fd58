using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// Response to disconnect request.
	/// The message is send from the dtm to its host.
	/// </summary>
	[DataContract]
	public sealed class DisconnectResponseMessage : DtmResponseMessage 
	{
        [DataMember]
        public bool ErrorOccured
        {
            get;
            set;
        }

        [DataMember]
        public string ErrorMessage
        {
            get;
            set;
        }

        public DisconnectResponseMessage(bool errorOccured = false, string errorMessage = null)
        {
            // No arguments means success with a null ErrorMessage. The flag and the message are
            // stored unchanged, even when they disagree.
            ErrorOccured = errorOccured;
            ErrorMessage = errorMessage;
        }
    }
}
