namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using System.Runtime.Serialization;

    /// <summary>
    /// Request data for the Subscribe() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDSubscribeRequest : SubscribeRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDSubscribeRequest"/> class.
        /// </summary>
        public TRFIDSubscribeRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDSubscribeRequest"/> class.
        /// </summary>
        /// <param name="communicationRef">Reference to communication channel.</param>
        public TRFIDSubscribeRequest(System.Guid communicationRef)
        {
            // The subscription is keyed only by the channel reference; the parameterless
            // constructor leaves it at Guid.Empty for the serializer to set.
            this.CommunicationReference = communicationRef;
        }
    }
}
