namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt;
    using Fdt.Dtm;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides device-specific information read from a real device.
    /// </summary>
    [DataContract]
    public sealed class TRFIDDeviceIdentInfo : ProtocolDeviceIdentInfo
    {
        /// <summary>
        /// Gets or sets the ProtocolId of the physical layer needed to identify this device.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid BusProtocolId { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer identification code.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> ManufacturerIdentificationCode { get; set; }

        /// <summary>
        /// Gets or sets the device type code.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> DeviceTypeCode { get; set; }

        /// <summary>
        /// Gets or sets the device software revision.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> SoftwareRevision { get; set; }

        /// <summary>
        /// Gets or sets the Device Hardware revision.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> HardwareRevisionLevel { get; set; }

        /// <summary>
        /// Gets or sets the Physical Signaling Code.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> PhysicalSignalingCode { get; set; }

        /// <summary>
        /// Gets or sets the device revision level.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> DeviceRevisionLevel { get; set; }

        /// <summary>
        /// Gets or sets the TRFID Major Revision Number.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> TRFIDMajorRevisionNumber { get; set; }

        /// <summary>
        /// Gets or sets the Device Flags.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> DeviceFlags { get; set; }

        /// <summary>
        /// Gets or sets the DeviceProfile.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DeviceIdentValue<int?> DeviceProfile { get; set; }

        /// <summary>
        /// Gets or sets the optional ManufacturerSpecificExtension.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DeviceIdentValue<string> ManufacturerSpecificExtension { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDDeviceIdentInfo"/> class.
        /// </summary>
        public TRFIDDeviceIdentInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDDeviceIdentInfo"/> class.
        /// </summary>
        /// <param name="busProtocolId">ProtocolId of Physical Layer needed to connect to this device.</param>
        /// <param name="manufacturerIdentificationCode">Manufacturer identification code.</param>
        /// <param name="deviceTypeCode">Device type code.</param>
        /// <param name="softwareRevision">Device software revision.</param>
        /// <param name="hardwareRevisionLevel">Device hardware revision level.</param>
        /// <param name="physicalSignalingCode">Physical Signaling Code.</param>
        /// <param name="deviceRevisionLevel">Device revision level.</param>
        /// <param name="deviceFlags">Device Flags.</param>
        /// <param name="deviceProfile">Device Profile.</param>
        /// <param name="TRFIDMajorRevisionNumber">TRFID Major Revision Number.</param>
        public TRFIDDeviceIdentInfo(
            Guid busProtocolId,
            DeviceIdentValue<int?> manufacturerIdentificationCode,
            DeviceIdentValue<int?> deviceTypeCode,
            DeviceIdentValue<int?> softwareRevision,
            DeviceIdentValue<int?> hardwareRevisionLevel,
            DeviceIdentValue<int?> physicalSignalingCode,
            DeviceIdentValue<int?> deviceRevisionLevel,
            DeviceIdentValue<int?> deviceFlags,
            DeviceIdentValue<int?> deviceProfile,
            DeviceIdentValue<int?> TRFIDMajorRevisionNumber)
        {
            // ManufacturerSpecificExtension is not a constructor parameter and stays null unless
            // it is set afterwards, so by default it is left out of the properties.
            this.BusProtocolId = busProtocolId;
            this.ManufacturerIdentificationCode = manufacturerIdentificationCode;
            this.DeviceTypeCode = deviceTypeCode;
            this.SoftwareRevision = softwareRevision;
            this.HardwareRevisionLevel = hardwareRevisionLevel;
            this.PhysicalSignalingCode = physicalSignalingCode;
            this.DeviceRevisionLevel = deviceRevisionLevel;
            this.DeviceFlags = deviceFlags;
            this.TRFIDMajorRevisionNumber = TRFIDMajorRevisionNumber;
            // DeviceProfile is assigned after TRFIDMajorRevisionNumber, which is out of parameter
            // order but has no effect.
            this.DeviceProfile = deviceProfile;
        }

        /// <inheritdoc/>
        protected override System.Guid GetProtocolId()
        {
            // The identification record is tied to the protocol through BusProtocolId, in the same
            // way as the connect request.
            return this.BusProtocolId;
        }

        /// <inheritdoc/>
        protected override DeviceIdentValue<string> TransformManufacturerId()
        {
            return TransformSingleValue(TRFIDInfo.ManufacturerId, this.ManufacturerIdentificationCode);
        }

        /// <inheritdoc/>
        protected override DeviceIdentValue<string> TransformDeviceTypeId()
        {
            return TransformSingleValue(TRFIDInfo.DeviceTypeCode, this.DeviceTypeCode);
        }

        /// <inheritdoc/>
        protected override DeviceIdentValue<string> TransformSoftwareRevision()
        {
            return TransformSingleValue(TRFIDInfo.SoftwareRevision, this.SoftwareRevision);
        }

        /// <inheritdoc/>
        protected override DeviceIdentValue<string> TransformHardwareRevision()
        {
            return TransformSingleValue(TRFIDInfo.HardwareRevisionLevel, this.HardwareRevisionLevel);
        }

        /// <inheritdoc/>
        protected override DeviceIdentValue<string> TransformProtocolIdentificationProfile()
        {
            // The profile value goes out under the "Device Profile Codes" header text held in the
            // DeviceProfile constant.
            return TransformSingleValue(TRFIDInfo.DeviceProfile, this.DeviceProfile);
        }

        /// <inheritdoc/>
        protected override FdtList<DeviceIdentValue<string>> TransformProtocolSpecificProperties()
        {
            var retVal = new FdtList<DeviceIdentValue<string>>();

            // DeviceRevisionLevel is reported under the "Device Command Revision Level" header.
            // The member name and the header text differ on purpose, so keep this pairing.
            retVal.Add(TransformSingleValue(TRFIDInfo.DeviceCommandRevisionLevel, this.DeviceRevisionLevel));
            retVal.Add(TransformSingleValue(TRFIDInfo.PhysicalSignalingCode, this.PhysicalSignalingCode));
            retVal.Add(TransformSingleValue(TRFIDInfo.DeviceFlags, this.DeviceFlags));
            // The major revision number appears as "Bus Protocol Version". The order of these four
            // entries sets the order of the list, and it differs from the scan-info list.
            retVal.Add(TransformSingleValue(TRFIDInfo.BusProtocolVersion, this.TRFIDMajorRevisionNumber));

            // The extension is optional, so its entry is added only when it is present. Every
            // other entry is always there, even if it holds a null value.
            if (this.ManufacturerSpecificExtension != null)
            {
                retVal.Add(TransformSingleValue(TRFIDInfo.ManufacturerSpecificExtension, this.ManufacturerSpecificExtension));
            } 

            return retVal;
        }
    }
}
