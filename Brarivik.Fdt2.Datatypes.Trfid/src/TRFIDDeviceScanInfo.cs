namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt;
    using Fdt.Dtm;
    using Fdt.Dtm.Network;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides device-specific information read from a scanned device.
    /// </summary>
    [DataContract]
    public sealed class TRFIDDeviceScanInfo : ProtocolDeviceScanInfo
    {
        /// <summary>
        /// Gets or sets the ProtocolId of the physical layer needed to scan.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid BusProtocolId { get; set; }

        /// <summary>
        /// Gets or sets the device address.
        /// </summary>
        [DataMember(IsRequired = true)]
        public TRFIDDeviceAddress Address { get; set; }

        /// <summary>
        /// Gets or sets the TRFID Major Revision Number.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int TRFIDMajorRevisionNumber { get; set; }

        /// <summary>
        /// Gets or sets the manufacturer identification code.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int ManufacturerIdentificationCode { get; set; }

        /// <summary>
        /// Gets or sets the device type code.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeviceTypeCode { get; set; }

        /// <summary>
        /// Gets or sets the Device software revision.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int SoftwareRevision { get; set; }

        /// <summary>
        /// Gets or sets the Device Hardware revision.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int HardwareRevisionLevel { get; set; }

        /// <summary>
        /// Gets or sets the Physical Signaling Code.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int PhysicalSignalingCode { get; set; }

        /// <summary>
        /// Gets or sets the Device ID.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeviceID { get; set; }

        /// <summary>
        /// Gets or sets the device revision level.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeviceRevisionLevel { get; set; }

        /// <summary>
        /// Gets or sets the Device Flags.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeviceFlags { get; set; }

        /// <summary>
        /// Gets or sets the Device Physical Layer.
        /// </summary>
        [DataMember(IsRequired = true)]
        public PhysicalLayer ScannedPhysicalLayer { get; set; }

        /// <summary>
        /// Gets or sets the DeviceProfile.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? DeviceProfile { get; set; }

        /// <summary>
        /// Gets or sets the optional ManufacturerSpecificExtension.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string ManufacturerSpecificExtension { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDDeviceScanInfo"/> class.
        /// </summary>
        public TRFIDDeviceScanInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDDeviceScanInfo"/> class.
        /// </summary>
        /// <param name="busProtocolId">ProtocolId of Physical Layer needed to connect to this device.</param>
        /// <param name="address">Device address.</param>
        /// <param name="TRFIDMajorRevisionNumber">TRFID Major Revision Number.</param>
        /// <param name="manufacturerIdentificationCode">Manufacturer identification code.</param>
        /// <param name="deviceTypeCode">Device type code.</param>
        /// <param name="softwareRevision">Device software revision.</param>
        /// <param name="hardwareRevisionLevel">Device hardware revision level.</param>
        /// <param name="physicalSignalingCode">Physical Signaling Code.</param>
        /// <param name="deviceID">Device ID.</param>
        /// <param name="deviceRevisionLevel">Device revision level.</param>
        /// <param name="deviceFlags">Device Flags.</param>
        /// <param name="scannedPhysicalLayer">Physical Layer of scanned device.</param>
        /// <param name="deviceProfile">Device Profile.</param>
        public TRFIDDeviceScanInfo(Guid busProtocolId, TRFIDDeviceAddress address, int TRFIDMajorRevisionNumber, int manufacturerIdentificationCode, int deviceTypeCode, int softwareRevision, int hardwareRevisionLevel, int physicalSignalingCode, int deviceID, int deviceRevisionLevel, int deviceFlags, PhysicalLayer scannedPhysicalLayer, int? deviceProfile)
        {
            // ManufacturerSpecificExtension is not a constructor parameter and stays null unless
            // it is set later.
            this.BusProtocolId = busProtocolId;
            this.Address = address;
            this.TRFIDMajorRevisionNumber = TRFIDMajorRevisionNumber;
            this.ManufacturerIdentificationCode = manufacturerIdentificationCode;
            this.DeviceTypeCode = deviceTypeCode;
            this.SoftwareRevision = softwareRevision;
            this.HardwareRevisionLevel = hardwareRevisionLevel;
            this.PhysicalSignalingCode = physicalSignalingCode;
            this.DeviceID = deviceID;
            this.DeviceRevisionLevel = deviceRevisionLevel;
            this.DeviceFlags = deviceFlags;
            this.ScannedPhysicalLayer = scannedPhysicalLayer;
            // DeviceProfile is the only nullable scan value. A null here still produces a profile
            // entry; see TransformProtocolIdentificationProfile.
            this.DeviceProfile = deviceProfile;
        }

        /// <inheritdoc/>
        protected override System.Guid GetProtocolId()
        {
            return this.BusProtocolId;
        }

        /// <inheritdoc/>
        protected override PhysicalLayer GetPhysicalLayer()
        {
            return this.ScannedPhysicalLayer;
        }

        /// <inheritdoc/>
        protected override DeviceScanValue TransformManufacturerId()
        {
            // Each int is formatted with ToString() under the current culture, for example 26
            // becomes "26". Identification info instead passes its values through
            // TransformSingleValue.
            return new DeviceScanValue(TRFIDInfo.ManufacturerId, this.ManufacturerIdentificationCode.ToString());
        }

        /// <inheritdoc/>
        protected override DeviceScanValue TransformDeviceTypeId()
        {
            return new DeviceScanValue(TRFIDInfo.DeviceTypeCode, this.DeviceTypeCode.ToString());
        }

        /// <inheritdoc/>
        protected override DeviceScanValue TransformSoftwareRevision()
        {
            return new DeviceScanValue(TRFIDInfo.SoftwareRevision, this.SoftwareRevision.ToString());
        }

        /// <inheritdoc/>
        protected override DeviceScanValue TransformHardwareRevision()
        {
            return new DeviceScanValue(TRFIDInfo.HardwareRevisionLevel, this.HardwareRevisionLevel.ToString());
        }

        /// <inheritdoc/>
        protected override DeviceAddress GetAddress()
        {
            // The address is wrapped together with the fixed value 1 that the DeviceAddress
            // constructor takes.
            return new DeviceAddress<TRFIDDeviceAddress>(1, this.Address);
        }

        /// <inheritdoc/>
        protected override DeviceScanValue TransformSerialNumber()
        {
            // DeviceID is published as the serial number under the "Device Identification Number"
            // header.
            return new DeviceScanValue(TRFIDInfo.DeviceIdentificationNumber, this.DeviceID.ToString());
        }

        /// <inheritdoc/>
        protected override DeviceScanValue TransformTag()
        {
            // The tag column always shows ShortTag, whatever the addressing mode, so it may be
            // null when the address has not been verified.
            return new DeviceScanValue(TRFIDInfo.Tag, this.Address.ShortTag);
        }

        /// <inheritdoc/>
        protected override FdtList<DeviceScanValue> TransformProtocolSpecificProperties()
        {
            var retVal = new FdtList<DeviceScanValue>();

            retVal.Add(new DeviceScanValue(TRFIDInfo.DeviceCommandRevisionLevel, this.DeviceRevisionLevel.ToString()));
            // The order here is revision level, bus protocol version, flags, then signaling code.
            // This is not the same order as in TRFIDDeviceIdentInfo.
            retVal.Add(new DeviceScanValue(TRFIDInfo.BusProtocolVersion, this.TRFIDMajorRevisionNumber.ToString()));
            retVal.Add(new DeviceScanValue(TRFIDInfo.DeviceFlags, this.DeviceFlags.ToString()));
            retVal.Add(new DeviceScanValue(TRFIDInfo.PhysicalSignalingCode, this.PhysicalSignalingCode.ToString()));

            // The extension entry is added only when a string is present. An empty string is still
            // added.
            if (this.ManufacturerSpecificExtension != null)
            {
                retVal.Add(new DeviceScanValue(TRFIDInfo.ManufacturerSpecificExtension, this.ManufacturerSpecificExtension));
            }

            return retVal;
        }

        /// <inheritdoc/>
        protected override DeviceScanValue TransformProtocolIdentificationProfile()
        {
            // Calling ToString() on a null int? gives an empty string, so a missing profile
            // appears as an empty value and does not throw.
            return new DeviceScanValue(TRFIDInfo.DeviceProfile, this.DeviceProfile.ToString());
        }
    }
}
