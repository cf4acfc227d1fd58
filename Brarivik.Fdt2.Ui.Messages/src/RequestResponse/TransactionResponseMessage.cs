using Fdt.Communication;
using Fdt.Dtm;
using System.Runtime.Serialization;

namespace Brarivik.Fdt2.Ui.Messages.RequestResponse
{
    /// <summary>
    /// This class defines a transaction message.
    /// </summary>
    [DataContract]
    public sealed class TransactionResponseMessage : DtmResponseMessage
    {
        public TransactionResponse TransactionResponse
        {
            // Lacks [DataMember], so the data contract serializer does not include it.
            get;
            set;
        }
    }

   
}
