namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Dtm.Network;
    using System.Runtime.Serialization;

    /// <summary>
    /// Transforms device address to device address value.
    /// </summary>
    [DataContract]
    public class TRFIDDeviceAddress : ProtocolDeviceAddress
    {
        /// <summary>
        /// Enumeration containing the different Addressing Modes for TRFID.
        /// </summary>
        [DataContract]
        public enum AddressingModeSelection
        {
            /// <summary>
            /// The device address is defined by the short address.
            /// </summary>
            [EnumMember]
            ShortAddress,

            /// <summary>
            /// The device address is defined by the short TRFID tag.
            /// </summary>
            [EnumMember]
            ShortTag,

            /// <summary>
            /// The device address is defined by the long TRFID tag.
            /// </summary>
            [EnumMember]
            LongTag,

            /// <summary>
            /// The device address is defined by the long TRFID frame address.
            /// </summary>
            [EnumMember]
            LongAddress,

            /// <summary>
            /// The addressing mode is not known (an address found by a scan or given by a connect).
            /// </summary>
            [EnumMember]
            Undefined
        }

        /// <summary>
        /// Gets or sets the ShortAddress of the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int ShortAddress { get; set; }

        /// <summary>
        /// Gets or sets the identifier for the currently used Addressing Mode.
        /// </summary>
        [DataMember(IsRequired = true)]
        public AddressingModeSelection AddressingMode { get; set; }

        /// <summary>
        /// Gets or sets the Long tag of the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string LongTag { get; set; }

        /// <summary>
        /// Gets or sets the Short tag of the device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ShortTag { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDDeviceAddress"/> class.
        /// </summary>
        /// <param name="shortAddress">Short Address of the device.</param>
        /// <param name="shortTag">Short Tag of the device.</param>
        /// <param name="longTag">Long Tag of the device.</param>
        /// <param name="addressingMode">Addressing Mode of the device.</param>
        public TRFIDDeviceAddress(int shortAddress, string shortTag, string longTag, AddressingModeSelection addressingMode)
        {
            // There is no parameterless constructor, so every instance is given all four parts of
            // the address.
            this.ShortAddress = shortAddress;
            this.LongTag = longTag;
            this.ShortTag = shortTag;
            this.AddressingMode = addressingMode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDDeviceAddress"/> class addressed by its short address.
        /// </summary>
        /// <param name="shortAddress">Short Address of the device.</param>
        public TRFIDDeviceAddress(int shortAddress)
            : this(shortAddress, string.Empty, string.Empty, AddressingModeSelection.ShortAddress)
        {
        }

        /// <inheritdoc />
        protected override string TransformDeviceAddress()
        {
            // This returns the text of whichever address part the mode selects.
            switch (this.AddressingMode)
            {
                case AddressingModeSelection.ShortAddress:
                {
                    return this.ShortAddress.ToString();
                }

                case AddressingModeSelection.ShortTag:
                {
                    return this.ShortTag;
                }

                case AddressingModeSelection.LongTag:
                {
                    return this.LongTag;
                }

                // LongAddress has no textual form here, so it throws along with any undefined enum
                // value.
                default:
                {
                    throw new Fdt.FdtInvalidValueException("Invalid AddressingMode in TRFIDDeviceAddress");
                }
            }
        }

        /// <inheritdoc />
        public override void Verify()
        {
            // Both tags must be non-null in every addressing mode, because both are required data
            // members.
            if (this.LongTag == null)
            {
                throw new Fdt.VerifyException("LongTag Property is required, but is null");
            }

            if (this.ShortTag == null)
            {
                throw new Fdt.VerifyException("ShortTag Property is required, but is null");
            }

            // Empty strings pass the null checks above. They are rejected only for the tag that
            // the current mode uses. ShortAddress and LongAddress are not range-checked here.
            switch (this.AddressingMode)
            {
                case AddressingModeSelection.ShortTag:
                    {
                        if (string.IsNullOrEmpty(this.ShortTag))
                        {
                            throw new Fdt.VerifyException("Property ShortTag shall not be null or empty, if AddressingMode is ShortTag");
                        } 

                        break;
                    }

                case AddressingModeSelection.LongTag:
                    {
                        if (string.IsNullOrEmpty(this.LongTag))
                        {
                            throw new Fdt.VerifyException("Property LongTag shall not be null or empty, if AddressingMode is LongTag");
                        } 

                        break;
                    }
            }
        }
    }
}
