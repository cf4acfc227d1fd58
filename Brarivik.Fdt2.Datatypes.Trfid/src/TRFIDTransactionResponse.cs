namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using System.Runtime.Serialization;

    /// <summary>
    /// Response data for the Transaction() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDTransactionResponse : TransactionResponse
    {
        /// <summary>
        /// Gets or sets the command number of the transaction.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte CommandNumber { get; set; }

        /// <summary>
        /// Gets or sets whether transaction was initiated in burst mode.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool BurstFrame { get; set; }

        /// <summary>
        /// Gets or sets the most recently updated device status.
        /// </summary>
        [DataMember(IsRequired = true)]
        public TRFIDStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        [DataMember(IsRequired = true)]
        public byte ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the optional response data.
        /// </summary>
        [DataMember(IsRequired = false)]
        public byte[] CommunicationData { get; set; }

        /// <summary>
        /// Gets or sets the number of messages in burst mode.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int NumberOfMessages { get; set; }

        /// <summary>
        /// Gets or sets the source address of the slave.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int SourceAddress { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDTransactionResponse"/> class.
        /// </summary>
        public TRFIDTransactionResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDTransactionResponse"/> class.
        /// </summary>
        /// <param name="communicationRef">Reference to communication channel.</param>
        /// <param name="commandNumber">Command number of the transaction.</param>
        /// <param name="burstFrame">True if transaction was initiated in burst mode.</param>
        /// <param name="status">Most recently updated device status.</param>
        /// <param name="errorCode">Error code.</param>
        /// <param name="numberOfMessages">Number of messages in burst mode.</param>
        /// <param name="sourceAddress">Source address of slave.</param>
        public TRFIDTransactionResponse(System.Guid communicationRef, byte commandNumber, bool burstFrame, TRFIDStatus status, byte errorCode, int numberOfMessages, int sourceAddress)
        {
            // CommunicationData is not taken by this constructor and stays null; callers that have
            // payload bytes set it afterwards.
            this.CommunicationReference = communicationRef;
            this.CommandNumber = commandNumber;
            this.BurstFrame = burstFrame;
            // Status is required on the wire, so a null passed here is still stored as null and is
            // not checked in this constructor.
            this.Status = status;
            // NumberOfMessages and SourceAddress are optional on the wire but are ints, not
            // nullable, so a missing value reads back as 0, not as absent.
            this.NumberOfMessages = numberOfMessages;
            // The assignment order does not matter; each line sets its own member.
            this.ErrorCode = errorCode;
            this.SourceAddress = sourceAddress;
        }
    }
}
