namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using System.Runtime.Serialization;

    /// <summary>
    /// Request data for the Transaction() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDTransactionRequest : TransactionRequest
    {
        /// <summary>
        /// Gets or sets the command number of the transaction.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte CommandNumber { get; set; }

        /// <summary>
        /// Gets or sets the optional request data.
        /// </summary>
        [DataMember(IsRequired = false)]
        public byte[] CommunicationData { get; set; }

        /// <summary>
        /// Gets or sets the source address of the master.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int SourceAddress { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDTransactionRequest"/> class.
        /// </summary>
        public TRFIDTransactionRequest()
        {
            // -1 is the value used when no source address has been given. Without it an unset
            // request would carry 0, which looks like a real address.
            this.SourceAddress = -1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDTransactionRequest"/> class.
        /// </summary>
        /// <param name="commandNumber">Command number of the transaction.</param>
        public TRFIDTransactionRequest(byte commandNumber)
        {
            // CommunicationData stays null, which is allowed because it is optional on the wire.
            this.CommandNumber = commandNumber;
            // This repeats the default from the parameterless constructor, since constructors here
            // do not chain.
            this.SourceAddress = -1;
        }
    }
}
