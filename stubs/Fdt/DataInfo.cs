// Stand-in for the FDT 2 framework (namespaces Fdt.Dtm.Network, Fdt.Dtm.IO, Fdt.Dtm.Channels, not served): network data,
// process data and channel descriptions a DTM publishes.
using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network
{
    [DataContract]
    public abstract class NetworkDataItem : FdtDatatype
    {
        [DataMember]
        public int Version { get; set; } = 1;
    }

    [DataContract]
    public class NetworkData<T> : NetworkDataItem where T : ProtocolNetworkData
    {
        public NetworkData(int version, T protocolSpecificNetworkData)
        {
            Version = version;
            ProtocolSpecificNetworkData = protocolSpecificNetworkData;
        }

        [DataMember]
        public T ProtocolSpecificNetworkData { get; set; }

        public override void Verify() => ProtocolSpecificNetworkData?.Verify();
    }

    /// <summary>The network data of a device for one protocol.</summary>
    [DataContract]
    public class NetworkDataInfo : FdtDatatype
    {
        public NetworkDataInfo(Guid protocolId, bool isWritable)
        {
            ProtocolId = protocolId;
            IsWritable = isWritable;
            NetworkDataItems = new FdtList<NetworkDataItem>();
        }

        [DataMember]
        public Guid ProtocolId { get; set; }

        [DataMember]
        public bool IsWritable { get; set; }

        [DataMember]
        public FdtList<NetworkDataItem> NetworkDataItems { get; set; }

        public override void Verify()
        {
            if (NetworkDataItems == null)
            {
                throw new VerifyException("NetworkDataItems is required, but is null");
            }

            NetworkDataItems.ForEach(item => item.Verify());
        }
    }
}

namespace Fdt.Dtm.IO
{
    public enum IECDatatype
    {
        BOOL,
        BYTE,
        WORD,
        DWORD,
        INT,
        DINT,
        REAL,
        STRING
    }

    [DataContract]
    public abstract class ProcessDataItem : FdtDatatype
    {
    }

    /// <summary>One process signal of a device.</summary>
    [DataContract]
    public class IOSignalInfo : ProcessDataItem
    {
        public IOSignalInfo(string id)
        {
            Id = id;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Descriptor { get; set; }

        [DataMember]
        public IECDatatype IECDatatype { get; set; }
    }

    [DataContract]
    public class ProcessDataGroup : ProcessDataItem
    {
        public ProcessDataGroup()
        {
            ProcessDataItems = new FdtList<ProcessDataItem>();
        }

        [DataMember]
        public FdtList<ProcessDataItem> ProcessDataItems { get; set; }
    }

    [DataContract]
    public class ProcessDataInfo : FdtDatatype
    {
        public ProcessDataInfo()
        {
            ProcessDataItems = new FdtList<ProcessDataItem>();
        }

        [DataMember]
        public FdtList<ProcessDataItem> ProcessDataItems { get; set; }
    }
}

namespace Fdt.Dtm.Channels
{
    [DataContract]
    public abstract class ChannelItem : FdtDatatype
    {
    }

    /// <summary>A communication channel of a device, by id and label.</summary>
    [DataContract]
    public class CommunicationChannelItem : ChannelItem
    {
        public CommunicationChannelItem(string id, string label)
        {
            Id = id;
            Label = label;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Label { get; set; }
    }

    [DataContract]
    public class ModuleChannelGroup : ChannelItem
    {
        public ModuleChannelGroup()
        {
            ChannelItems = new FdtList<ChannelItem>();
        }

        [DataMember]
        public FdtList<ChannelItem> ChannelItems { get; set; }
    }

    [DataContract]
    public class CommunicationChannelInfo : FdtDatatype
    {
        public CommunicationChannelInfo()
        {
            ChannelItems = new FdtList<ChannelItem>();
        }

        [DataMember]
        public FdtList<ChannelItem> ChannelItems { get; set; }
    }
}

namespace Fdt.Dtm
{
    /// <summary>The device type a channel parameter document is made for.</summary>
    public class DeviceTypeInfo
    {
        public DeviceTypeInfo(Guid deviceTypeId, string name)
        {
            DeviceTypeId = deviceTypeId;
            Name = name;
        }

        public Guid DeviceTypeId { get; }

        public string Name { get; }
    }
}
