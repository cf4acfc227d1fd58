namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using System.Runtime.Serialization;

    /// <summary>
    /// Response data for the Disconnect() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDDisconnectResponse : DisconnectResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDDisconnectResponse"/> class.
        /// </summary>
        public TRFIDDisconnectResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDDisconnectResponse"/> class.
        /// </summary>
        /// <param name="communicationRef">Reference to communication channel.</param>
        public TRFIDDisconnectResponse(System.Guid communicationRef)
        {
            // Only the channel reference is carried; a response built with the parameterless
            // constructor keeps Guid.Empty until the serializer fills it.
            this.CommunicationReference = communicationRef;
        }
    }
}
