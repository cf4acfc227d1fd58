namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using System.Runtime.Serialization;
    /// <summary>
    /// Request data for the AbortMessage() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDAbortMessage : AbortMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDAbortMessage"/> class.
        /// </summary>
        public TRFIDAbortMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDAbortMessage"/> class.
        /// </summary>
        /// <param name="communicationRef">Reference to communication channel.</param>
        /// <param name="details">Details of aborted operation.</param>
        public TRFIDAbortMessage(System.Guid communicationRef, Fdt.FdtList<AbortDetails> details)
        {
            // The parameterless constructor is there for deserialization; this one fills the
            // members inherited from AbortMessage. The details list is stored as given.
            this.CommunicationReference = communicationRef;
            // The list reference is kept, not copied, so later changes by the caller show up in
            // this message.
            this.Details = details;
        }
    }
}
