namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using System.Runtime.Serialization;

    /// <summary>
    /// Request data for the Unsubscribe() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDUnsubscribeRequest : UnsubscribeRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDUnsubscribeRequest"/> class.
        /// </summary>
        public TRFIDUnsubscribeRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDUnsubscribeRequest"/> class.
        /// </summary>
        /// <param name="communicationRef">Reference to communication channel.</param>
        public TRFIDUnsubscribeRequest(System.Guid communicationRef)
        {
            // Only the channel reference identifies which subscription to end; Guid.Empty stays
            // unless it is set.
            this.CommunicationReference = communicationRef;
        }
    }
}
