/*
 * Request that holds a Fdt.Communication ConnectRequest and TransactionRequest for the DTM.
 */
using Fdt.Communication;
using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
    /// <summary>
    /// This class defines a transaction message.
    /// </summary>
    [DataContract]
    public sealed class TransactionRequestMessage : DtmRequestMessage
    {
        /// <summary>
        /// Neither property has [DataMember], so the data contract serializer leaves both out of
        /// the message.
        /// </summary>
        public ConnectRequest ConnectRequest
        {
            get;
            set;
        }

        public TransactionRequest TransactionRequest
        {
            get;
            set;
        }
    }
}
