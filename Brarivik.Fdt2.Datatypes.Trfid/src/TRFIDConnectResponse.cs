namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using Fdt.Dtm.Network;
    using System.Runtime.Serialization;

    /// <summary>
    /// Response data for the Connect() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDConnectResponse : ConnectResponse
    {
        /// <summary>
        /// Gets or sets the count of preambles exchanged with the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int PreambleCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the device is a primary master or secondary master.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool PrimaryMaster { get; set; }

        /// <summary>
        /// Gets or sets the address of the TRFID device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public TRFIDDeviceAddress Address { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDConnectResponse"/> class.
        /// </summary>
        public TRFIDConnectResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDConnectResponse"/> class.
        /// </summary>
        /// <param name="communicationRef">Reference to communication channel.</param>
        /// <param name="preambleCount">Count of preambles exchanged with the device.</param>
        /// <param name="primaryMaster">Device is a primary master or secondary master.</param>
        /// <param name="address">TRFID Address</param>
        public TRFIDConnectResponse(System.Guid communicationRef, int preambleCount, bool primaryMaster, TRFIDDeviceAddress address)
        {
            // Unlike the request, the response has PreambleCount and PrimaryMaster as required
            // non-nullable values, so the settings actually in use always come back.
            this.CommunicationReference = communicationRef;
            this.PreambleCount = preambleCount;
            this.PrimaryMaster = primaryMaster;
            // The address is stored as given; whether it matches the requested one is not checked
            // here.
            this.Address = address;
        }
    }
}
