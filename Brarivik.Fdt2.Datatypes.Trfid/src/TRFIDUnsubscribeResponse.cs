namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using System.Runtime.Serialization;

    /// <summary>
    /// Response data for the Unsubscribe() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDUnsubscribeResponse : UnsubscribeResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDUnsubscribeResponse"/> class.
        /// </summary>
        public TRFIDUnsubscribeResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDUnsubscribeResponse"/> class.
        /// </summary>
        /// <param name="communicationRef">Reference to communication channel.</param>
        public TRFIDUnsubscribeResponse(System.Guid communicationRef)
        {
            // Only the channel reference is carried; the parameterless constructor leaves
            // Guid.Empty for the serializer to fill.
            this.CommunicationReference = communicationRef;
        }
    }
}
