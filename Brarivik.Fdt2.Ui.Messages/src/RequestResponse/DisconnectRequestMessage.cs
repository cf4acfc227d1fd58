using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
    /// <summary>
    /// Disconnect request message, which will be send from host to the Dtm to proceed with the disconnection of online functionallity
    /// </summary>
    [DataContract]
    public sealed class DisconnectRequestMessage : DtmRequestMessage
    {
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="abortPendingTransactions">Defines if all the currently pending transactions should be aborted</param>
        public DisconnectRequestMessage(bool abortPendingTransactions = false) : base()
        {
            // Defaults to false, so a plain disconnect does not ask for pending transactions to be
            // aborted.
            AbortPendingTransactions = abortPendingTransactions;
        }

        /// <summary>
        /// The setter is private, but the serializer still fills it on receipt.
        /// </summary>
        [DataMember]
        public bool AbortPendingTransactions { get; private set; }
    }
}
