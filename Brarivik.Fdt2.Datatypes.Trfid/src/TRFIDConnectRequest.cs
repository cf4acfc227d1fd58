namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Communication;
    using Fdt.Dtm.Network;
    using System.Runtime.Serialization;

    /// <summary>
    /// Request data for the Connect() method.
    /// </summary>
    [DataContract]
    public sealed class TRFIDConnectRequest : ConnectRequest
    {
        /// <summary>
        /// Gets or sets the ProtocolId of the physical layer needed to connect.
        /// </summary>
        [DataMember(IsRequired = true)]
        public System.Guid BusProtocolId { get; set; }

        /// <inheritdoc />
        public override System.Guid ProtocolId
        {
            // ProtocolId is read-only and just mirrors BusProtocolId, so a physical layer is
            // chosen only by setting BusProtocolId.
            get { return this.BusProtocolId; }
        }

        /// <summary>
        /// Gets or sets the address of the TRFID device to be connected.
        /// </summary>
        [DataMember(IsRequired = true)]
        public TRFIDDeviceAddress Address { get; set; }

        /// <summary>
        /// Gets or sets the count of preambles exchanged with the device.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? PreambleCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the device is a primary master or secondary master.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? PrimaryMaster { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDConnectRequest"/> class.
        /// </summary>
        public TRFIDConnectRequest()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDConnectRequest"/> class.
        /// </summary>
        /// <param name="busProtocolId">ProtocolId of the physical layer needed to connect.</param>
        /// <param name="dtmSystemTag">DTM system tag.</param>
        /// <param name="address">Device address.</param>
        public TRFIDConnectRequest(System.Guid busProtocolId, System.Guid dtmSystemTag, TRFIDDeviceAddress address)
        {
            // PreambleCount and PrimaryMaster stay null here. Null means no preference, unlike the
            // response, where both are required.
            this.BusProtocolId = busProtocolId;
            // DtmSystemTag belongs to the ConnectRequest base type and is set here alongside the
            // derived members.
            this.DtmSystemTag = dtmSystemTag;
            this.Address = address;
        }
    }
}
