namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using System.Runtime.Serialization;

    /// <summary>
    /// Request data for the Disconnect() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDDisconnectRequest : DisconnectRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDDisconnectRequest"/> class.
        /// </summary>
        public TRFIDDisconnectRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDDisconnectRequest"/> class.
        /// </summary>
        /// <param name="communicationRef">Reference to communication channel.</param>
        public TRFIDDisconnectRequest(System.Guid communicationRef)
        {
            // Only the channel reference is carried; the parameterless constructor serves
            // deserialization and leaves it at Guid.Empty.
            this.CommunicationReference = communicationRef;
        }
    }
}
