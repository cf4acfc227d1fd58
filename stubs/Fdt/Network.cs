// Stand-in for the FDT 2 framework (namespace Fdt.Dtm.Network, not served): addresses, scan and ident data, physical layers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network
{
    [DataContract]
    public class PhysicalLayer : FdtDatatype
    {
        public PhysicalLayer(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        public override string ToString() => Name;
    }

    /// <summary>Protocol specific part of a device address; its text is what a frame shows.</summary>
    [DataContract]
    public abstract class ProtocolDeviceAddress : FdtDatatype
    {
        protected abstract string TransformDeviceAddress();

        public override string ToString() => TransformDeviceAddress();
    }

    [DataContract]
    public abstract class DeviceAddress : FdtDatatype
    {
        [DataMember]
        public int Version { get; set; } = 1;

        /// <summary>The address as text, as the protocol part shows it.</summary>
        public abstract string Address { get; }
    }

    [DataContract]
    public class DeviceAddress<T> : DeviceAddress where T : ProtocolDeviceAddress
    {
        public DeviceAddress()
        {
        }

        public DeviceAddress(int version, T protocolSpecificDeviceAddress)
        {
            Version = version;
            ProtocolSpecificDeviceAddress = protocolSpecificDeviceAddress;
        }

        [DataMember]
        public T ProtocolSpecificDeviceAddress { get; set; }

        public override string Address => ProtocolSpecificDeviceAddress?.ToString();
    }

    /// <summary>All addresses of a device for one protocol.</summary>
    [DataContract]
    public class AddressInfo : FdtDatatype
    {
        public AddressInfo()
        {
            DeviceAddresses = new FdtList<DeviceAddress>();
        }

        public AddressInfo(Guid protocolId) : this()
        {
            ProtocolId = protocolId;
        }

        [DataMember]
        public Guid ProtocolId { get; set; }

        [DataMember]
        public FdtList<DeviceAddress> DeviceAddresses { get; set; }
    }

    [DataContract]
    public abstract class ProtocolNetworkData : FdtDatatype
    {
        protected abstract bool GetIsWritable();

        public bool IsWritable => GetIsWritable();
    }

    /// <summary>A named value found by a scan.</summary>
    [DataContract]
    public class DeviceScanValue : FdtDatatype
    {
        public DeviceScanValue(string name, string value)
        {
            Name = name;
            Value = value;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }

        public override string ToString() => Name + "=" + Value;
    }

    /// <summary>What a scan found about one device; the protocol part gives the values.</summary>
    [DataContract]
    public abstract class ProtocolDeviceScanInfo : FdtDatatype
    {
        protected abstract Guid GetProtocolId();
        protected abstract PhysicalLayer GetPhysicalLayer();
        protected abstract DeviceScanValue TransformManufacturerId();
        protected abstract DeviceScanValue TransformDeviceTypeId();
        protected abstract DeviceScanValue TransformSoftwareRevision();
        protected abstract DeviceScanValue TransformHardwareRevision();
        protected abstract DeviceAddress GetAddress();
        protected abstract DeviceScanValue TransformSerialNumber();
        protected abstract DeviceScanValue TransformTag();
        protected abstract FdtList<DeviceScanValue> TransformProtocolSpecificProperties();
        protected abstract DeviceScanValue TransformProtocolIdentificationProfile();
    }
}
