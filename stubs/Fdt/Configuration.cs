// Stand-in for the FDT 2 DTM common component configuration (namespace Fdt.Dtm.CommonComponent.Contract.Configuration, not served):
// what a DTM's configuration class tells the frame about the DTM and its device types.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Fdt.Dtm.CommonComponent.Contract.Configuration
{
    /// <summary>Marks the DTM's configuration class; the path is the DTM's folder under the frame's DTM root.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtmConfigurationAttribute : Attribute
    {
        public DtmConfigurationAttribute(string relativeInstallationPath, string[] additionalAssemblies = null)
        {
            RelativeInstallationPath = relativeInstallationPath;
            AdditionalAssemblies = additionalAssemblies;
        }

        public string RelativeInstallationPath { get; }

        public string[] AdditionalAssemblies { get; }
    }

    public interface IDtmCustomSettings
    {
    }

    public interface IDeviceCustomConfiguration
    {
    }

    public interface IInstanceCustomConfiguration
    {
    }

    public class IdentityInfo
    {
        public IdentityInfo(string id, string name, string vendor, string version = null)
        {
            Id = new Guid(id);
            Name = name;
            Vendor = vendor;
            Version = version;
        }

        public Guid Id { get; }

        public string Name { get; }

        public string Vendor { get; }

        public string Version { get; }

        public override string ToString() => $"{Name} ({Vendor} {Version}, {Id})";
    }

    public class DatasetFormatId
    {
        public DatasetFormatId(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }

    public class CompatibleDatasetFormat
    {
        public CompatibleDatasetFormat(string formatId)
        {
            FormatId = formatId;
        }

        public string FormatId { get; }
    }

    public enum DeviceTypeCategory
    {
        Device,
        Communication,
        Gateway
    }

    public enum CommunicationCapability
    {
        None,
        Master,
        Slave
    }

    public class DeviceClassification
    {
        public enum ClassificationId
        {
            Actuator,
            Sensor,
            Communication,
            RFID,
            Other
        }

        public DeviceClassification(ClassificationId id)
        {
            Id = id;
        }

        public ClassificationId Id { get; }
    }

    public interface ITypeConfiguration
    {
        IdentityInfo Identity { get; }

        DatasetFormatId DatasetFormatId { get; }
    }

    /// <summary>One device type a DTM offers.</summary>
    public abstract class TypeConfiguration : ITypeConfiguration
    {
        protected TypeConfiguration(IdentityInfo identity, DatasetFormatId datasetFormatId)
        {
            Identity = identity;
            DatasetFormatId = datasetFormatId;
        }

        public IdentityInfo Identity { get; }

        public DatasetFormatId DatasetFormatId { get; }
    }

    public class DeviceTypeConfiguration : TypeConfiguration
    {
        private readonly List<KeyValuePair<BusCategory, object>> _deviceIdentInfos = new List<KeyValuePair<BusCategory, object>>();

        public DeviceTypeConfiguration(DeviceTypeCategory category, IdentityInfo identity, DatasetFormatId datasetFormatId, BusCategory busCategory, CommunicationCapability capability, DeviceClassification classification)
            : base(identity, datasetFormatId)
        {
            Category = category;
            BusCategory = busCategory;
            Capability = capability;
            Classification = classification;
        }

        public DeviceTypeCategory Category { get; }

        public BusCategory BusCategory { get; }

        public CommunicationCapability Capability { get; }

        public DeviceClassification Classification { get; }

        public IEnumerable<KeyValuePair<BusCategory, object>> DeviceIdentInfos => _deviceIdentInfos;

        public void AddDeviceIdentInfo(BusCategory busCategory, object deviceIdentInfo)
        {
            _deviceIdentInfos.Add(new KeyValuePair<BusCategory, object>(busCategory, deviceIdentInfo));
        }
    }

    public enum PredefinedSemanticInfo
    {
        ConceptualImage,
        PhotoRealisticImage
    }

    public class FdtBitmapInfo
    {
        public FdtBitmapInfo(string bitmapId, PredefinedSemanticInfo semanticInfo)
        {
            BitmapId = bitmapId;
            SemanticInfo = semanticInfo;
        }

        public string BitmapId { get; }

        public PredefinedSemanticInfo SemanticInfo { get; set; }
    }

    public class FdtIconInfo
    {
        public FdtIconInfo(string iconId)
        {
            IconId = iconId;
        }

        public string IconId { get; }

        public PredefinedSemanticInfo SemanticInfo { get; set; }
    }

    /// <summary>The DTM's entry: the frame reads the DTM's identity and device types here.</summary>
    public interface IDtmConfiguration
    {
        void Initialize(string dtmRootPath, IDtmCustomSettings customSettings, IDtmLogger dtmLogger);

        IEnumerable<TypeConfiguration> GetDeviceTypes(ProgressCallback progressCallback);

        TypeConfiguration GetDeviceType(Guid identifier);

        IdentityInfo DtmIdentity { get; }

        IEnumerable<CompatibleDatasetFormat> CompatibleDatasetFormats { get; }
    }

    public interface IDtmResources
    {
        IEnumerable<FdtBitmapInfo> GetFdtBitmaps(Guid deviceTypeId);

        IEnumerable<FdtIconInfo> GetFdtIcons(Guid deviceTypeId);

        Icon GetIcon(string iconId);

        Bitmap GetBitmap(string bitmapId);
    }
}
