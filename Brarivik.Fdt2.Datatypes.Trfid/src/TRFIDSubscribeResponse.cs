namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using System.Runtime.Serialization;

    /// <summary>
    /// Response data for the Subscribe() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDSubscribeResponse : SubscribeResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether burst mode has been detected.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool BurstModeDetected { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDSubscribeResponse"/> class.
        /// </summary>
        public TRFIDSubscribeResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDSubscribeResponse"/> class.
        /// </summary>
        /// <param name="communicationRef">Reference to communication channel.</param>
        /// <param name="burstModeDetected">Indicates whether burst mode has been detected or not.</param>
        public TRFIDSubscribeResponse(System.Guid communicationRef, bool burstModeDetected)
        {
            // Both values are set together because BurstModeDetected is a required member and
            // would otherwise go out as false.
            this.CommunicationReference = communicationRef;
            // False here means no burst mode was found, not that the flag was left out.
            this.BurstModeDetected = burstModeDetected;
        }
    }
}
