// Stand-in for the FDT 2 framework (namespace Fdt.Dtm, not served): messages between DTM, UI and other DTMs; identification data.
using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm
{
    [DataContract]
    public abstract class DtmMessage
    {
        public override string ToString() => GetType().Name;
    }

    /// <summary>A request a UI or another DTM sends to a DTM.</summary>
    [DataContract]
    public abstract class DtmRequestMessage : DtmMessage
    {
    }

    /// <summary>The answer a DTM gives to a request.</summary>
    [DataContract]
    public abstract class DtmResponseMessage : DtmMessage
    {
    }

    /// <summary>A message a DTM sends on its own to its UI functions.</summary>
    [DataContract]
    public abstract class DtmEventMessage : DtmResponseMessage
    {
    }

    /// <summary>One identification value read from a device, with its header text.</summary>
    [DataContract]
    public class DeviceIdentValue<T> : FdtDatatype
    {
        public DeviceIdentValue()
        {
        }

        public DeviceIdentValue(T value)
        {
            Value = value;
        }

        public DeviceIdentValue(string name, T value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>Patterns a read value may match instead of Value.</summary>
        [DataMember]
        public FdtList<Fdt.Datatypes.RegularExpression> RegularExpressions { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public T Value { get; set; }
    }

    public enum DeviceSupportLevel
    {
        GenericSupport,
        SpecificSupport
    }

    /// <summary>The identification a device type accepts, and how specific the DTM is for it.</summary>
    [DataContract]
    public class DeviceIdentInfo<T> : FdtDatatype where T : ProtocolDeviceIdentInfo
    {
        public DeviceIdentInfo(DeviceSupportLevel supportLevel, T protocolSpecificIdentInfo)
        {
            SupportLevel = supportLevel;
            ProtocolSpecificIdentInfo = protocolSpecificIdentInfo;
        }

        [DataMember]
        public DeviceSupportLevel SupportLevel { get; set; }

        [DataMember]
        public T ProtocolSpecificIdentInfo { get; set; }
    }

    /// <summary>State of a DTM as its user interface sees it.</summary>
    public enum DtmState
    {
        Offline,
        Online,
        Error
    }

    public enum OnlineState
    {
        Offline,
        Online
    }

    /// <summary>Identification read from a real device; the protocol part gives the values.</summary>
    [DataContract]
    public abstract class ProtocolDeviceIdentInfo : FdtDatatype
    {
        protected abstract Guid GetProtocolId();
        protected abstract DeviceIdentValue<string> TransformManufacturerId();
        protected abstract DeviceIdentValue<string> TransformDeviceTypeId();
        protected abstract DeviceIdentValue<string> TransformSoftwareRevision();
        protected abstract DeviceIdentValue<string> TransformHardwareRevision();
        protected abstract DeviceIdentValue<string> TransformProtocolIdentificationProfile();
        protected abstract FdtList<DeviceIdentValue<string>> TransformProtocolSpecificProperties();

        protected static DeviceIdentValue<string> TransformSingleValue<T>(string name, DeviceIdentValue<T> value)
        {
            return new DeviceIdentValue<string>(name, value == null || value.Value == null ? null : value.Value.ToString());
        }

        protected static DeviceIdentValue<string> TransformSingleValue(string name, string value)
        {
            return new DeviceIdentValue<string>(name, value);
        }
    }
}

namespace Fdt.Datatypes
{
    /// <summary>A pattern an identification value is matched against.</summary>
    [DataContract]
    public class RegularExpression : FdtDatatype
    {
        public RegularExpression(string pattern)
        {
            Pattern = pattern;
        }

        [DataMember]
        public string Pattern { get; set; }

        public bool IsMatch(string value) => System.Text.RegularExpressions.Regex.IsMatch(value ?? "", "^(" + Pattern + ")$");
    }
}
