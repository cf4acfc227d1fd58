/*
 * Attribute types that attach metadata, mostly to enum fields, for lookup through reflection:
 * links between request and response messages, marker flags, protocol byte values, CAN timing
 * properties and firmware requirements. Most of them are limited to fields by AttributeUsage, but
 * ConnectionInterfaceAttribute has none and so takes the default targets. Apart from
 * MinFirmwareVersionRequiredAttribute, which can compare a version against its stored minimum,
 * each type only keeps its constructor arguments in read-only properties.
 */
using System;
using System.Runtime.CompilerServices;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// The connectionInterfaceAttribute can be used to add an InterfaceType to an enum value.
    /// </summary>
    public class ConnectionInterfaceAttribute : Attribute
    {
        public InterfaceType InterfaceType { get; }

        public ConnectionInterfaceAttribute(InterfaceType interfaceType)
        {
            InterfaceType = interfaceType;
        }
    }

    /// <summary>
    /// The RelatedResponseMessageTypeAttribute can be used to link a response message to a request message enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class RelatedResponseMessageTypeAttribute : Attribute
    {
        /// <summary>
        /// The response message type linked to the marked field; AllowMultiple = false limits each
        /// field to one such link.
        /// </summary>
        public Type Type { get; }

        public RelatedResponseMessageTypeAttribute(Type type)
        {
            Type = type;
        }
    }

    /// <summary>
    /// The ChannelIdRequiredAttribute can be used to identify request messages which need a CANChannelId property value be set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ChannelIdRequiredAttribute : Attribute
    {
        /// <summary>
        /// Carries no data, so only its presence on a field matters.
        /// </summary>
        public ChannelIdRequiredAttribute()
        {
        }
    }

    /// <summary>
    /// The InternalUsageAttribute can be used to identify request messages which are only internaly used by the API.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InternalUsageAttribute : Attribute
    {
        /// <summary>
        /// Like ChannelIdRequiredAttribute, this is a marker with no data.
        /// </summary>
        public InternalUsageAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ProtocolValueAttribute : Attribute
    {
        /// <summary>
        /// Byte value tied to the marked field, stored exactly as given.
        /// </summary>
        public byte Value { get; }

        public ProtocolValueAttribute(byte value)
        {
            Value = value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SamplePointPropertiesAttribute : Attribute
    {
        /// <summary>
        /// Both values are stored as given, with no range check made here.
        /// </summary>
        public int MinTimeQuantaCount { get; }
        public double Value { get; }

        public SamplePointPropertiesAttribute(int minTimeQuantaCount, double value)
        {
            MinTimeQuantaCount = minTimeQuantaCount;
            Value = value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ExcludeForDataBaudRatesAttribute : Attribute
    {
        /// <summary>
        /// The array is stored as passed, and a null or empty array is accepted without any check.
        /// </summary>
        public CANDeviceDataBaudRate[] DataBaudRates { get; }

        public ExcludeForDataBaudRatesAttribute(CANDeviceDataBaudRate[] dataBaudRates)
        {
            DataBaudRates = dataBaudRates;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class CANBaudRatePropertiesAttribute : Attribute
    {
        /// <summary>
        /// Time quanta count stored as given; the derived arbitration attribute reuses this
        /// property.
        /// </summary>
        public int TimeQuantaCount { get; }

        public CANBaudRatePropertiesAttribute(int timeQuantaCount)
        {
            TimeQuantaCount = timeQuantaCount;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class CANArbitrationBaudRatePropertiesAttribute : CANBaudRatePropertiesAttribute
    {
        /// <summary>
        /// Adds a list of data baud rates to the inherited TimeQuantaCount, stored as passed.
        /// </summary>
        public CANDeviceDataBaudRate[] NotAllowedDataBaudRates { get; }

        public CANArbitrationBaudRatePropertiesAttribute(int timeQuantaCount, CANDeviceDataBaudRate[] notAllowedDataBaudRates) : base(timeQuantaCount)
        {
            NotAllowedDataBaudRates = notAllowedDataBaudRates;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MinFirmwareVersionRequiredAttribute : Attribute
    {
        /// <summary>
        /// Major and minor parts of the minimum version that Passed compares against.
        /// </summary>
        public int VersionMajor { get; }
        public int VersionMinor { get; }

        public MinFirmwareVersionRequiredAttribute(int versionMajor, int versionMinor)
        {
            VersionMajor = versionMajor;
            VersionMinor = versionMinor;
        }

        /// <summary>
        /// Returns false when either part is null. Otherwise a higher major passes whatever the
        /// minor is, and an equal major needs a minor of at least VersionMinor. With a minimum of
        /// 2.5, the versions 3.0 and 2.5 pass, while 2.4 and 1.9 fail.
        /// </summary>
        public bool Passed(int? versionMajorToCheck, int? versionMinorToCheck)
        {
            if (!versionMajorToCheck.HasValue || !versionMinorToCheck.HasValue)
                return false;

            return versionMajorToCheck.Value > VersionMajor || (versionMajorToCheck.Value == VersionMajor && versionMinorToCheck.Value >= VersionMinor);
        }
    }
}
