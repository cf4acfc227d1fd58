namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Dtm.Network;
    using System.Runtime.Serialization;

    /// <inheritdoc />
    /// <summary>
    /// Transforms network configuration to network configuration value.
    /// </summary>
    [DataContract]
    public class TRFIDNetworkData : ProtocolNetworkData
    {
        /// <summary>
        /// Gets or sets the TRFIDRevision of the network configuration value.
        /// </summary>
        [DataMember(IsRequired = true)]
        public uint? TRFIDRevision { get; set; }

        /// <summary>
        /// Enumeration containing the PollingAddressRanges.
        /// </summary>
        [DataContract]
        public enum PollingAddressRangeSelection
        {
            /// <summary>
            /// Polling Address range is from 0 to 15.
            /// </summary>
            [EnumMember]
            From_0_to_15,

            /// <summary>
            /// Polling Address range is from 0 to 63.
            /// </summary>
            [EnumMember]
            From_0_to_63
        }

        /// <summary>
        /// Gets or sets the optional PollingAddressRange of the network configuration value.
        /// </summary>
        [DataMember(IsRequired = true)]
        public PollingAddressRangeSelection? PollingAddressRange { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDNetworkData"/> class.
        /// </summary>
        /// <param name="TRFIDRevision">TRFID revision.</param>
        /// <param name="pollingAddressRange">Address range to detect.</param>
        public TRFIDNetworkData(uint? TRFIDRevision, PollingAddressRangeSelection? pollingAddressRange)
        {
            // Both values may be null even though they are marked IsRequired. In that case they
            // are still serialized, as null elements.
            this.TRFIDRevision = TRFIDRevision;
            this.PollingAddressRange = pollingAddressRange;
        }

        /// <inheritdoc />
        protected override bool GetIsWritable()
        {
            // The network settings are always reported as read-only, so callers cannot write
            // TRFIDRevision or PollingAddressRange through this object.
            return false;
        }

        /// <inheritdoc />
        public override void Verify()
        {
            // Not needed, because all parameters are allowed
        }
    }
}
