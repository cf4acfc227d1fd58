// Stand-in for the FDT 2 framework and its DTM common component (namespaces Fdt.Dtm.*, Fdt.Frame.*, not served):
// the interfaces a DTM implements for its frame and the services the frame hands to a DTM.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.AccessControl;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.Functions;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Dtm.ProcessImage;
using Fdt.Dtm.Reporting;
using Fdt.Frame;
using Fdt.Frame.Storage;
using Fdt.Frame.Ui;

namespace Fdt.Dtm
{
    /// <summary>How the frame found the dataset of an instance: new, loaded unchanged, or loaded with a changed child topology.</summary>
    public enum DatasetState
    {
        Created,
        Initialized,
        Modified
    }

    public enum ConnectMode
    {
        OnlineOnDemand,
        OnlineAlways
    }

    /// <summary>What a DTM found when it compared the connected device with its own type.</summary>
    public enum DeviceTypeCheckResult
    {
        MatchFound,
        MatchNotFound,
        NoAnswer,
        NotSupported
    }

    public enum StatusFlag
    {
        None,
        Failure,
        CheckFunction,
        OffSpecification,
        MaintenanceRequired
    }

    [Flags]
    public enum SupportedTransfer
    {
        None = 0,
        ReadFromDevice = 1,
        WriteToDevice = 2
    }

    public enum SetDeviceAddressMethod
    {
        Offline,
        Online
    }

    [DataContract]
    public class DeviceStatus : FdtDatatype
    {
        public DeviceStatus(StatusFlag flag)
        {
            Flag = flag;
        }

        [DataMember]
        public StatusFlag Flag { get; set; }
    }

    public delegate void DeviceStatusChangedEventHandler(Guid dtmSystemTag, DeviceStatus status);

    /// <summary>Transfer of the dataset from and to the device, as the frame starts it.</summary>
    public interface IOnlineOperation
    {
        SupportedTransfer SupportedTransfers { get; }

        event DeviceStatusChangedEventHandler DeviceStatusChanged;

        IAsyncResult BeginReadDataFromDevice(ProgressCallback progress, AsyncCallback callback, object asyncState);

        void CancelReadDataFromDevice(IAsyncResult asyncResult);

        void EndReadDataFromDevice(IAsyncResult asyncResult);

        IAsyncResult BeginWriteDataToDevice(ProgressCallback progress, AsyncCallback callback, object asyncState);

        void CancelWriteDataToDevice(IAsyncResult asyncResult);

        void EndWriteDataToDevice(IAsyncResult asyncResult);

        IAsyncResult BeginReadDeviceStatus(ProgressCallback progress, AsyncCallback callback, object asyncState);

        DeviceStatus EndReadDeviceStatus(IAsyncResult asyncResult);
    }

    public interface IInstanceData
    {
        IAsyncResult BeginGetDataInfo(ProgressCallback progress, AsyncCallback callback, object asyncState);

        void CancelGetDataInfo(IAsyncResult asyncResult);

        DataInfo EndGetDataInfo(IAsyncResult asyncResult);

        IAsyncResult BeginRead(FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState);

        void CancelRead(IAsyncResult asyncResult);

        FdtList<ResponseInfo> EndRead(IAsyncResult asyncResult);

        IAsyncResult BeginWrite(FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState);

        void CancelWrite(IAsyncResult asyncResult);

        FdtList<ResponseInfo> EndWrite(IAsyncResult asyncResult);

        ModificationInDtm ModifiedInDtm { get; }

        event DataInfoChangedEventHandler DataInfoChanged;

        event ModifiedInDtmChangedEventHandler ModifiedInDtmChanged;

        event DataInfoChangedEventHandler DataValueChanged;
    }

    /// <summary>Events a parent DTM gets about its children.</summary>
    public interface IChildDtmEvents
    {
        void AddressInfoChanged(Guid childDtmSystemTag, Guid protocolId);

        void NetworkDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedNetworkDataItems);

        void ProcessDataInfoChanged(Guid childDtmSystemTag, Guid protocolId, FdtList<IdReference> changedIoSignalInfos);

        void InstanceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData);

        void InstanceDataValueChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData);

        void DeviceDataInfoChanged(Guid childDtmSystemTag, FdtList<IdReference> changedAccessbileData);

        void GeneralChildDataChanged(Guid childDtmSystemTag);
    }

    public interface IComparison
    {
    }

    public interface IHardwareInformation
    {
    }

    public class DtmDiagnosticInformation
    {
        public DtmDiagnosticInformation(TypeConfiguration activeDeviceType)
        {
            ActiveDeviceType = activeDeviceType;
        }

        public TypeConfiguration ActiveDeviceType { get; }
    }

    /// <summary>A device the scan found; the protocol part holds the values.</summary>
    [DataContract]
    public abstract class DeviceScanInfo : FdtDatatype
    {
        public abstract ProtocolDeviceScanInfo ScanInfo { get; }
    }

    [DataContract]
    public class DeviceScanInfo<T> : DeviceScanInfo where T : ProtocolDeviceScanInfo
    {
        public DeviceScanInfo(T protocolSpecificScanInfo)
        {
            ProtocolSpecificScanInfo = protocolSpecificScanInfo;
        }

        [DataMember]
        public T ProtocolSpecificScanInfo { get; set; }

        public override ProtocolDeviceScanInfo ScanInfo => ProtocolSpecificScanInfo;
    }

    /// <summary>A channel a DTM offers for child DTMs and the protocols it takes.</summary>
    public class CommunicationChannelConfiguration
    {
        public CommunicationChannelConfiguration(string id, string name, IEnumerable<BusCategory> initiallySupportedProtocols)
        {
            Id = id;
            Name = name;
            InitiallySupportedProtocols = new List<BusCategory>(initiallySupportedProtocols);
        }

        public string Id { get; }

        public string Name { get; }

        public IList<BusCategory> InitiallySupportedProtocols { get; }
    }

    public class ChannelReference
    {
        public ChannelReference(Guid dtmSystemTag, string channelId)
        {
            DtmSystemTag = dtmSystemTag;
            ChannelId = channelId;
        }

        public Guid DtmSystemTag { get; }

        public string ChannelId { get; }
    }

    /// <summary>The type of a child DTM the frame wants to add.</summary>
    public class TypeInfo
    {
        public TypeInfo(Guid deviceTypeId, IEnumerable<BusCategory> supportedProtocols)
        {
            DeviceTypeId = deviceTypeId;
            SupportedProtocols = new List<BusCategory>(supportedProtocols ?? new BusCategory[0]);
        }

        public Guid DeviceTypeId { get; }

        public IList<BusCategory> SupportedProtocols { get; }
    }

    [DataContract]
    public class DeviceAddressInfo : FdtDatatype
    {
        public DeviceAddressInfo(Guid dtmSystemTag, AddressInfo addressInfo)
        {
            DtmSystemTag = dtmSystemTag;
            AddressInfo = addressInfo;
        }

        [DataMember]
        public Guid DtmSystemTag { get; set; }

        [DataMember]
        public AddressInfo AddressInfo { get; set; }
    }

    public class ParentInfo
    {
        public ParentInfo(Guid parentDtmSystemTag, string channelId)
        {
            ParentDtmSystemTag = parentDtmSystemTag;
            ChannelId = channelId;
        }

        public Guid ParentDtmSystemTag { get; }

        public string ChannelId { get; }
    }

    public class TopologyNode
    {
        public TopologyNode(Guid dtmSystemTag, ParentInfo parentInfo)
        {
            DtmSystemTag = dtmSystemTag;
            ParentInfo = parentInfo;
        }

        public Guid DtmSystemTag { get; }

        public ParentInfo ParentInfo { get; }
    }

    /// <summary>A child that was replaced by another one while the parent was not loaded.</summary>
    public class ChangedTopologyNodes
    {
        public ChangedTopologyNodes(TopologyNode oldTopologyNode, TopologyNode newTopologyNode)
        {
            OldTopologyNode = oldTopologyNode;
            NewTopologyNode = newTopologyNode;
        }

        public TopologyNode OldTopologyNode { get; }

        public TopologyNode NewTopologyNode { get; }
    }
}

namespace Fdt.Dtm.DataAccess
{
    public enum ModificationInDtm
    {
        Invalid,
        NotModified,
        Modified
    }

    public delegate void DataInfoChangedEventHandler(Guid dtmSystemTag, FdtList<IdReference> changedData);

    public delegate void ModifiedInDtmChangedEventHandler(Guid dtmSystemTag, ModificationInDtm modification);

    public class DataInfo
    {
    }

    public class ReadRequest
    {
    }

    public class WriteRequest
    {
    }

    public class ResponseInfo
    {
    }

    public interface IDeviceData
    {
    }
}

namespace Fdt.Frame.Storage
{
    /// <summary>Result of locking the dataset for a change.</summary>
    public class LockResult
    {
        public LockResult(bool isLocked, string message = null)
        {
            IsLocked = isLocked;
            Message = message;
        }

        public bool IsLocked { get; }

        public string Message { get; }
    }

    /// <summary>One named block of persistent instance data.</summary>
    public interface IDataSubset
    {
        byte[] ReadData();

        void WriteData(byte[] data);
    }

    public interface IDataSubsetCollection
    {
        bool TryGetValue(string key, out IDataSubset dataSubset);

        void Add(string key, byte[] data);
    }

    /// <summary>The dataset of a DTM instance as the frame stores it.</summary>
    public interface IDtmDataset
    {
        string FormatId { get; set; }

        IDataSubsetCollection InstanceData { get; }

        LockResult StartTransaction();

        void CloseTransaction(bool save);
    }
}

namespace Fdt.Dtm.Reporting
{
    public class ReportInfo
    {
    }
}

namespace Fdt.Dtm
{
    using Fdt.Dtm.Reporting;

    public interface IReporting
    {
        IAsyncResult BeginGenerateReport(int reportId, Uri directoryPath, ProgressCallback progress, AsyncCallback callback, object asyncState);

        void CancelGenerateReport(IAsyncResult asyncResult);

        string EndGenerateReport(IAsyncResult asyncResult);

        ReportInfo Reports { get; }
    }
}

namespace Fdt.Dtm.IO
{
    public class PortInfo
    {
    }

    public interface IPorts
    {
        IChildDtmEvents ChildDtmEvents { get; set; }

        IAsyncResult BeginGetPortInfo(AsyncCallback callback, object asyncState);

        PortInfo EndGetPortInfo(IAsyncResult asyncResult);
    }
}

namespace Fdt.Dtm.ProcessImage
{
    public interface IProcessData
    {
    }

    public interface IProcessImage
    {
    }
}

namespace Fdt.Dtm.AccessControl
{
    public interface IDeviceModelRoleAccess
    {
    }
}

namespace Fdt.Dtm.Network
{
    /// <summary>Network data of a DTM as other DTMs see it.</summary>
    public interface INetworkData
    {
        IEnumerable<BusCategory> ActiveProtocols { get; }

        AddressInfo GetAddressInfo(Guid protocolId);

        void SetAddressInfo(AddressInfo addressInfo);
    }

    public interface INetworkInfoValidation
    {
    }
}

namespace Fdt.Dtm.Functions
{
    public struct ApplicationId
    {
        public ApplicationId(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }

    [DataContract]
    public abstract class FunctionItem : FdtDatatype
    {
        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public bool Hidden { get; set; }
    }

    [DataContract]
    public class FunctionGroup : FunctionItem
    {
        public FunctionGroup(string name)
        {
            Name = name;
            FunctionItems = new FdtList<FunctionItem>();
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public FdtList<FunctionItem> FunctionItems { get; set; }
    }

    [DataContract]
    public class FunctionArgumentDescription : FdtDatatype
    {
        public FunctionArgumentDescription(string name)
        {
            Name = name;
        }

        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class ExecutableFunctionArgumentDescription : FunctionArgumentDescription
    {
        public ExecutableFunctionArgumentDescription(string name) : base(name)
        {
        }
    }

    [DataContract]
    public class StaticFunctionArgumentDescription : FunctionArgumentDescription
    {
        public StaticFunctionArgumentDescription(string name) : base(name)
        {
        }
    }

    /// <summary>A function that opens a user interface.</summary>
    [DataContract]
    public class UiFunction : FunctionItem
    {
        public UiFunction(int functionId, string name, bool enabled, bool hidden)
        {
            FunctionId = functionId;
            Name = name;
            Enabled = enabled;
            Hidden = hidden;
        }

        [DataMember]
        public int FunctionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Descriptor { get; set; }

        [DataMember]
        public FdtList<FunctionArgumentDescription> Parameters { get; set; }

        public ApplicationId? ApplicationId { get; set; }
    }

    /// <summary>A function the frame executes without a user interface.</summary>
    [DataContract]
    public class CommandFunction : FunctionItem
    {
        public CommandFunction(int functionId, string name, bool enabled, bool hidden)
        {
            FunctionId = functionId;
            Name = name;
            Enabled = enabled;
            Hidden = hidden;
        }

        [DataMember]
        public int FunctionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Descriptor { get; set; }

        [DataMember]
        public FdtList<FunctionArgumentDescription> InputArguments { get; set; }

        [DataMember]
        public FdtList<FunctionArgumentDescription> OutputArguments { get; set; }

        public ApplicationId? ApplicationId { get; set; }
    }

    /// <summary>The functions a DTM offers.</summary>
    [DataContract]
    public class FunctionInfo : FdtDatatype
    {
        public FunctionInfo()
        {
            FunctionItems = new FdtList<FunctionItem>();
        }

        public FunctionInfo(IEnumerable<FunctionItem> functionItems)
        {
            FunctionItems = new FdtList<FunctionItem>(functionItems);
        }

        [DataMember]
        public FdtList<FunctionItem> FunctionItems { get; set; }

        [DataMember]
        public int DefaultFunctionId { get; set; }
    }

    [DataContract]
    public class FunctionArgument : FdtDatatype
    {
        public FunctionArgument(string name, string value)
        {
            Name = name;
            Value = value;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [DataContract]
    public class FunctionResult : FdtDatatype
    {
        public FunctionResult(bool success, IEnumerable<FunctionArgument> arguments = null)
        {
            Success = success;
            Arguments = new FdtList<FunctionArgument>(arguments ?? new FunctionArgument[0]);
        }

        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public FdtList<FunctionArgument> Arguments { get; set; }
    }

    public interface ICommandFunction
    {
        IAsyncResult BeginExecute(int functionId, FdtList<FunctionArgument> parameters, ProgressCallback progress, AsyncCallback callback, object asyncState);

        void CancelExecute(IAsyncResult asyncResult);

        FunctionResult EndExecute(IAsyncResult asyncResult);
    }
}

namespace Fdt.Frame
{
    public class DtmTypeInfo
    {
        public DtmTypeInfo(string productName)
        {
            ProductName = productName;
        }

        public string ProductName { get; }
    }

    /// <summary>Messages one DTM sends to another through the frame.</summary>
    public interface IDtmMessaging
    {
        IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progress, AsyncCallback callback, object asyncState);

        FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult);
    }

    /// <summary>Another DTM of the project, as the frame hands it out.</summary>
    public interface IDtmProxy : IDisposable
    {
        string DtmSystemGuiLabel { get; }

        Guid DtmSystemTag { get; }

        DtmTypeInfo DtmType { get; }

        INetworkData NetworkData { get; }

        IDtmMessaging DtmMessaging { get; }
    }

    public class ParentNodes
    {
        public ParentNodes(Guid? primaryParent)
        {
            PrimaryParent = primaryParent;
        }

        public Guid? PrimaryParent { get; }
    }

    /// <summary>The project tree as a DTM sees it.</summary>
    public interface ITopology
    {
        IAsyncResult BeginGetDtm(Guid dtmSystemTag, AsyncCallback callback, object asyncState);

        IDtmProxy EndGetDtm(IAsyncResult asyncResult);

        ParentNodes GetParentNodes();
    }

    public interface IFrameApplication
    {
        ITopology Topology { get; }

        IFrameUi FrameUi { get; }
    }
}

namespace Fdt.Frame.Ui
{
    public interface IProgressUi : IDisposable
    {
        void UpdateProgress(ProgressInfo progressInfo);
    }

    public interface IFrameUi
    {
        IProgressUi ShowProgress(string title, object owner);
    }
}

namespace Fdt.Dtm.CommonComponent.Contract
{
    /// <summary>Log of the frame for a DTM.</summary>
    public interface IDtmLogger
    {
        void LogVerbose(object sender, string format, params object[] args);

        void LogInfo(object sender, string format, params object[] args);

        void LogError(object sender, string format, params object[] args);

        void LogError(object sender, Exception exception, string format, params object[] args);
    }

    public interface IRuntimeInformation
    {
        string DtmRootPath { get; }

        string DtmSystemGuiLabel { get; }

        Guid DtmSystemTag { get; }

        Guid ActiveDeviceType { get; }

        ITypeConfiguration GetDeviceType(Guid deviceTypeId);
    }

    /// <summary>Functions of a DTM and the events it sends to its open user interfaces.</summary>
    public interface IDtmFunctions
    {
        void SetFunctions(FunctionInfo functions);

        void SendUiFunctionEvent(DtmEventMessage message);
    }

    public interface IDtmChannels
    {
        void SetCommunicationChannels(IEnumerable<CommunicationChannelConfiguration> channels);
    }

    /// <summary>The parent's channel as the child DTM uses it.</summary>
    public interface IParentCommunication
    {
        IAsyncResult BeginConnect(ConnectRequest request, AbortCallback abortCallback, ProgressCallback progress, AsyncCallback callback, object asyncState);

        ConnectResponse EndConnect(IAsyncResult asyncResult);

        void CancelConnect(IAsyncResult asyncResult);

        IAsyncResult BeginDisconnect(DisconnectRequest request, ProgressCallback progress, AsyncCallback callback, object asyncState);

        DisconnectResponse EndDisconnect(IAsyncResult asyncResult);

        IAsyncResult BeginCommunicationRequest(FdtList<TransactionRequest> requests, Guid communicationReference, ProgressCallback<FdtList<TransactionResponse>> progress, AsyncCallback callback, object asyncState);

        FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult);

        void SetDeviceTypeCheckResult(DeviceTypeCheckResult result);
    }

    public interface IParentCommunicationChannel
    {
        bool UseSequentialCommunication { get; set; }

        IParentCommunication Communication { get; }
    }

    /// <summary>What the frame hands to a DTM instance.</summary>
    public interface IDtmComponent
    {
        IDtmOperationController DtmOperation { get; }

        IDtmDataset Dataset { get; }

        IRuntimeInformation RuntimeInformation { get; }

        IDtmFunctions Functions { get; }

        IDtmChannels Channels { get; }

        IFrameApplication FrameApplication { get; }

        /// <summary>Null for a DTM that has no parent.</summary>
        IParentCommunicationChannel ParentCommunicationChannel { get; }

        IDtmLogger Logger { get; }
    }

    public enum CommunicationControllerState
    {
        CommunicationNotAllowed,
        CommunicationAllowed,
        Connecting,
        Connected,
        Disconnecting
    }

    public interface ICommunicationController
    {
        void StartCommunication(ConnectMode onlineConnectMode);

        IAsyncResult BeginStopCommunication(ProgressCallback progress, AsyncCallback callback, object asyncState);

        void EndStopCommunication(IAsyncResult asyncResult);

        CommunicationControllerState ConnectionStatus { get; }
    }

    public interface IDtmMessageConnector
    {
        IAsyncResult BeginProcessMessages(IEnumerable<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, AsyncCallback callback, object asyncState);

        void CancelProcessMessages(IAsyncResult asyncResult);

        IEnumerable<DtmResponseMessage> EndProcessMessages(IAsyncResult asyncResult);
    }

    /// <summary>The device model of a DTM instance: what the frame calls.</summary>
    public interface IDeviceModel
    {
        void Initialize(IDtmComponent dtmComponent, DatasetState datasetState, FdtList<ChangedTopologyNodes> newChildTopology, ProgressCallback progressCallback);

        IAsyncResult BeginRelease(bool deleteInstance, ProgressCallback progress, AsyncCallback callback, object asyncState);

        void EndRelease(IAsyncResult asyncResult);

        IUserInterfaceConnector UserInterfaceConnector { get; }

        ICommandFunction CommandFunction { get; }

        ICommunicationController CommunicationController { get; }

        IOnlineOperation OnlineOperations { get; }

        ChildCommunicationChannel ChildCommunicationChannel { get; }

        INetworkData NetworkData { get; }

        IInstanceData InstanceData { get; }

        IReporting Reporting { get; }

        IDtmMessageConnector DtmMessageConnector { get; }

        IPorts Ports { get; }

        IDeviceModelRoleAccess CreateDeviceModelRoleAccess(Guid roleId);
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.UserInterface
{
    /// <summary>The DTM side of its user interface functions: messages, registration.</summary>
    public interface IUserInterfaceConnector
    {
        IAsyncResult BeginProcessMessages(IEnumerable<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, AsyncCallback callback, object asyncState);

        void CancelProcessMessages(IAsyncResult asyncResult);

        IEnumerable<DtmResponseMessage> EndProcessMessages(IAsyncResult asyncResult);

        void RegisterUserInterface(int functionId, Guid invokeId);

        void UnregisterUserInterface(Guid invokeId);

        IEnumerable<Type> KnownMessageTypes { get; }
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.Topology
{
    public interface IChildCommunication
    {
        IAsyncResult BeginConnect(string channelId, ConnectRequest request, ProgressCallback progress, AbortCallback abortCallback, AsyncCallback callback, object asyncState);

        void CancelConnect(IAsyncResult asyncResult);

        ConnectResponse EndConnect(IAsyncResult asyncResult);

        IAsyncResult BeginDisconnect(string channelId, DisconnectRequest request, ProgressCallback progress, AsyncCallback callback, object asyncState);

        DisconnectResponse EndDisconnect(IAsyncResult asyncResult);

        IAsyncResult BeginCommunicationRequest(string channelId, FdtList<TransactionRequest> requests, Guid communicationReference, ProgressCallback<FdtList<TransactionResponse>> progress, AsyncCallback callback, object asyncState);

        void CancelCommunicationRequest(IAsyncResult asyncResult);

        FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult);
    }

    public interface IChildSubTopology
    {
        IAsyncResult BeginValidateAddChild(string channelId, TypeInfo typeInfo, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState);

        bool EndValidateAddChild(IAsyncResult asyncResult);

        IAsyncResult BeginChildAdded(string channelId, TypeInfo typeInfo, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState);

        void EndChildAdded(IAsyncResult asyncResult);

        IAsyncResult BeginValidateRemoveChild(string channelId, Guid dtmSystemTag, AsyncCallback callback, object asyncState);

        bool EndValidateRemoveChild(IAsyncResult asyncResult);

        IAsyncResult BeginChildRemoved(string channelId, Guid dtmSystemTag, AsyncCallback callback, object asyncState);

        void EndChildRemoved(IAsyncResult asyncResult);

        IAsyncResult BeginValidateRepositionChild(string channelId, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState);

        bool EndValidateRepositionChild(IAsyncResult asyncResult);

        IAsyncResult BeginChildRepositioned(string channelId, Guid dtmSystemTag, Guid dtmSystemTagOfPredecessor, AsyncCallback callback, object asyncState);

        void EndChildRepositioned(IAsyncResult asyncResult);

        IAsyncResult BeginSetChildrenAddresses(string channelId, FdtList<DeviceAddressInfo> addressList, SetDeviceAddressMethod setAddressMode, ProgressCallback progress, AsyncCallback callback, object asyncState);

        FdtList<DeviceAddressInfo> EndSetChildrenAddresses(IAsyncResult asyncResult);
    }

    public interface IChildScanning
    {
        IAsyncResult BeginScanRequest(string channelId, ScanRequest request, ProgressCallback<FdtList<DeviceScanInfo>> progress, AsyncCallback callback, object asyncState);

        void CancelScanRequest(IAsyncResult asyncResult);

        FdtList<DeviceScanInfo> EndScanRequest(IAsyncResult asyncResult);
    }

    /// <summary>The channel side of a DTM: communication, child topology and scan.</summary>
    public class ChildCommunicationChannel
    {
        public ChildCommunicationChannel(IChildCommunication communication, IChildSubTopology subTopology, IChildScanning scanning)
        {
            Communication = communication;
            SubTopology = subTopology;
            Scanning = scanning;
        }

        public IChildCommunication Communication { get; }

        public IChildSubTopology SubTopology { get; }

        public IChildScanning Scanning { get; }
    }
}
