using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
	/// <summary>
	/// Response to connect request.
	/// The message is send from the dtm to its host.
	/// </summary>
	[DataContract]
	public sealed class ConnectResponseMessage : DtmResponseMessage 
	{
        [DataMember]
        public bool ErrorOccured { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="errorOccured">Defines if an error occured while connecting the dtm</param>
        /// <param name="errorMessage">More details about the error occured while connecting the dtm</param>
        public ConnectResponseMessage(bool errorOccured = false, string errorMessage = null)
        {
            // With no arguments this reports success, with ErrorOccured false and ErrorMessage
            // null, not empty. An error flag with a null message is also stored unchanged.
            ErrorOccured = errorOccured;
            ErrorMessage = errorMessage;
        }
    }
}
