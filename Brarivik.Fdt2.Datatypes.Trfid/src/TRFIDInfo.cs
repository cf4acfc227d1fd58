namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using Fdt.Dtm.Network;
    using System;

    /// <summary>
    /// Provides TRFID specific information.
    /// </summary>
    public abstract class TRFIDInfo
    {
        /// <summary>
        /// Header column name for the Manufacturer Identification Code.
        /// </summary>
        internal const string ManufacturerId = "Manufacturer Identification Code";

        /// <summary>
        /// Header column name for the Device Type Code.
        /// </summary>
        internal const string DeviceTypeCode = "Device Type Code";

        /// <summary>
        /// Header column name for the Software Revision.
        /// </summary>
        internal const string SoftwareRevision = "Software Revision";

        /// <summary>
        /// Header column name for the Hardware Revision Level.
        /// </summary>
        internal const string HardwareRevisionLevel = "Hardware Revision Level";

        /// <summary>
        /// Header column name for the Device Command Revision Level.
        /// </summary>
        internal const string DeviceCommandRevisionLevel = "Device Command Revision Level";

        /// <summary>
        /// Header column name for the Physical Signaling Code.
        /// </summary>
        internal const string PhysicalSignalingCode = "Physical Signaling Code";

        /// <summary>
        /// Header column name for the Device Flags.
        /// </summary>
        internal const string DeviceFlags = "Device Flags";

        /// <summary>
        /// Header column name for the Bus Protocol Version.
        /// </summary>
        internal const string BusProtocolVersion = "Bus Protocol Version";

        /// <summary>
        /// Header column name for the Polling Address.
        /// </summary>
        internal const string PollingAddress = "Polling Address";

        /// <summary>
        /// Header column name for the Device Identification Number.
        /// </summary>
        internal const string DeviceIdentificationNumber = "Device Identification Number";

        /// <summary>
        /// Header column name for the Tag.
        /// </summary>
        internal const string Tag = "Tag";

        /// <summary>
        /// Header column name for the Device Profile.
        /// </summary>
        internal const string DeviceProfile = "Device Profile Codes";

        /// <summary>
        /// Header column name for the ManufacturerSpecificExtension.
        /// </summary>
        internal const string ManufacturerSpecificExtension = "ManufacturerSpecificExtension";

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDInfo"/> class.
        /// </summary>
        protected TRFIDInfo()
        {
        }

        /// <summary>
        /// Creates a TRFID FSK Physical layer network object.
        /// </summary>
        /// <returns>PhysicalLayer.</returns>
        public static PhysicalLayer CreatePhysicalLayerFsk()
        {
            // Each call returns a new PhysicalLayer with a fixed Guid. The Guid is what identifies
            // the layer, so it must not change or devices scanned earlier will no longer match.
            return new PhysicalLayer(new Guid("BAB2091A-C0A7-4614-B9DE-FCC2709DCF5D"), "TRFID FSK Physical Layer");
        }

        /// <summary>
        /// Creates a TRFID Wireless Physical layer network object.
        /// </summary>
        /// <returns>PhysicalLayer.</returns>
        public static PhysicalLayer CreatePhysicalLayerWireless()
        {
            // The Guid is a fixed identifier of the wireless layer. The display name can differ
            // from the other layers' naming without affecting matching.
            return new PhysicalLayer(new Guid("B9F1A250-AC94-4487-8F25-A8F3F8F89DC5"), "WirelessTRFID Physical Layer");
        }

        /// <summary>
        /// Creates a TRFID RS-485 Physical layer network object.
        /// </summary>
        /// <returns>PhysicalLayer.</returns>
        public static PhysicalLayer CreatePhysicalLayerRS485()
        {
            // A fixed Guid for RS-485. Changing it would make this layer no longer match the
            // BusProtocolId values that refer to it.
            return new PhysicalLayer(new Guid("036D1591-387B-11D4-86E1-00E0987270B9"), "TRFID RS-485 Physical Layer");
        }

        /// <summary>
        /// Creates a TRFID Infrared Physical layer network object.
        /// </summary>
        /// <returns>PhysicalLayer.</returns>
        public static PhysicalLayer CreatePhysicalLayerInfrared()
        {
            // A fixed Guid for infrared, which callers use as a BusProtocolId. A new object is
            // created on every call, so compare layers by Guid, not by reference.
            return new PhysicalLayer(new Guid("AE4119EF-B9FD-429C-B244-134DB182296A"), "TRFID Infrared Physical Layer");
        }
    }
}
