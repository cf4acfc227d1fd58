// Stand-in for an FDT 2 frame application: one DTM instance of the project and the frame services it gets
// (dataset in files, functions, channels, topology, parent channel, operations, log).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Network;
using Fdt.Frame;
using Fdt.Frame.Storage;
using Fdt.Frame.Ui;

namespace FdtFrame
{
    public sealed class DtmInstance : IDtmComponent, IRuntimeInformation, IDtmFunctions, IDtmChannels, IFrameApplication, ITopology, IDtmDataset, IDataSubsetCollection
    {
        private readonly Frame _frame;
        private readonly DtmType _dtm;
        private readonly FrameLogger _logger;
        private readonly List<DtmEventMessage> _uiEvents = new List<DtmEventMessage>();
        private DtmOperationController _operations;

        internal DtmInstance(Frame frame, DtmType dtm, Guid deviceTypeId, Guid dtmSystemTag, string label, DtmInstance parent, string channelId)
        {
            _frame = frame;
            _dtm = dtm;
            ActiveDeviceType = deviceTypeId;
            DtmSystemTag = dtmSystemTag;
            Label = label;
            Parent = parent;
            ChannelId = channelId;
            _logger = new FrameLogger(label);
            DatasetFolder = Path.Combine(frame.ProjectPath, dtmSystemTag.ToString("N"));
            Directory.CreateDirectory(DatasetFolder);
            if (parent != null)
            {
                ParentCommunicationChannel = new ParentChannel(this);
            }
        }

        public string Label { get; }

        public DtmInstance Parent { get; }

        public string ChannelId { get; }

        public IDeviceModel Model { get; private set; }

        /// <summary>The files of the dataset: one a data subset, named after its key.</summary>
        public string DatasetFolder { get; }

        /// <summary>What the DTM last told its parent about the connected device.</summary>
        public DeviceTypeCheckResult? DeviceTypeCheckResult { get; internal set; }

        public FunctionInfo FunctionInfo { get; private set; }

        public IList<CommunicationChannelConfiguration> CommunicationChannels { get; private set; } = new List<CommunicationChannelConfiguration>();

        public IList<string> Log => _logger.Lines;

        /// <summary>Events the DTM sent to its user interface functions, in order.</summary>
        public IList<DtmEventMessage> UiEvents
        {
            get
            {
                lock (_uiEvents)
                {
                    return _uiEvents.ToList();
                }
            }
        }

        internal void Start(DatasetState state)
        {
            _operations = new DtmOperationController();
            var model = (IDeviceModel)Activator.CreateInstance(_dtm.DeviceModelType);
            model.Initialize(this, state, null, null);
            Model = model;
            if (Parent != null)
            {
                model.CommunicationController.StartCommunication(ConnectMode.OnlineOnDemand);
            }
        }

        internal void Release()
        {
            var model = Model;
            if (model == null)
            {
                return;
            }

            if (Parent != null && model.CommunicationController.ConnectionStatus != CommunicationControllerState.CommunicationNotAllowed)
            {
                var controller = model.CommunicationController;
                controller.EndStopCommunication(controller.BeginStopCommunication(null, null, null));
            }

            model.EndRelease(model.BeginRelease(false, null, null, null));
            Model = null;
        }

        /// <summary>Sends messages to the DTM as its user interface does and returns the answers.</summary>
        public IList<DtmResponseMessage> SendUiMessages(params DtmRequestMessage[] messages)
        {
            var connector = Model.UserInterfaceConnector;
            return connector.EndProcessMessages(connector.BeginProcessMessages(messages, null, null, null)).ToList();
        }

        /// <summary>Waits until the DTM has sent a user interface event that matches.</summary>
        public T WaitForUiEvent<T>(Func<T, bool> match, int timeoutMilliseconds) where T : DtmEventMessage
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            do
            {
                var found = UiEvents.OfType<T>().FirstOrDefault(match);
                if (found != null)
                {
                    return found;
                }

                Thread.Sleep(20);
            }
            while (DateTime.Now < end);
            return null;
        }

        #region IDtmComponent

        public IDtmOperationController DtmOperation => _operations;

        public IDtmDataset Dataset => this;

        public IRuntimeInformation RuntimeInformation => this;

        public IDtmFunctions Functions => this;

        public IDtmChannels Channels => this;

        public IFrameApplication FrameApplication => this;

        public IParentCommunicationChannel ParentCommunicationChannel { get; }

        public IDtmLogger Logger => _logger;

        #endregion

        #region IRuntimeInformation

        public string DtmRootPath => _dtm.RootPath;

        public string DtmSystemGuiLabel => Label;

        public Guid DtmSystemTag { get; }

        public Guid ActiveDeviceType { get; }

        public ITypeConfiguration GetDeviceType(Guid deviceTypeId) => _dtm.Configuration.GetDeviceType(deviceTypeId);

        #endregion

        #region IDtmFunctions, IDtmChannels

        public void SetFunctions(FunctionInfo functions)
        {
            FunctionInfo = functions;
        }

        public void SendUiFunctionEvent(DtmEventMessage message)
        {
            lock (_uiEvents)
            {
                _uiEvents.Add(message);
            }
        }

        public void SetCommunicationChannels(IEnumerable<CommunicationChannelConfiguration> channels)
        {
            CommunicationChannels = channels.ToList();
        }

        #endregion

        #region IFrameApplication, ITopology

        public ITopology Topology => this;

        public IFrameUi FrameUi => null;

        public IAsyncResult BeginGetDtm(Guid dtmSystemTag, AsyncCallback callback, object asyncState)
        {
            var operation = new Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations.DtmOperation<IDtmProxy>("Frame.GetDtm", context =>
            {
                var instance = _frame.Find(dtmSystemTag);
                if (instance == null)
                {
                    throw new FdtOperationFailedException("No DTM " + dtmSystemTag + " in the project.");
                }

                return new DtmProxy(instance);
            }, callback, asyncState);
            _operations.Start(operation, DtmOperationExecutionType.Synchronous);
            return operation;
        }

        public IDtmProxy EndGetDtm(IAsyncResult asyncResult) => ((Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations.DtmOperation<IDtmProxy>)asyncResult).GetResult();

        public ParentNodes GetParentNodes() => new ParentNodes(Parent?.DtmSystemTag);

        #endregion

        #region IDtmDataset, IDataSubsetCollection

        public string FormatId { get; set; }

        public IDataSubsetCollection InstanceData => this;

        public LockResult StartTransaction() => new LockResult(true);

        public void CloseTransaction(bool save)
        {
        }

        public bool TryGetValue(string key, out IDataSubset dataSubset)
        {
            var file = Path.Combine(DatasetFolder, key);
            dataSubset = File.Exists(file) ? new DataSubset(file) : null;
            return dataSubset != null;
        }

        public void Add(string key, byte[] data)
        {
            new DataSubset(Path.Combine(DatasetFolder, key)).WriteData(data);
        }

        private sealed class DataSubset : IDataSubset
        {
            private readonly string _file;

            public DataSubset(string file)
            {
                _file = file;
            }

            public byte[] ReadData() => File.ReadAllBytes(_file);

            public void WriteData(byte[] data) => File.WriteAllBytes(_file, data);
        }

        #endregion
    }

    /// <summary>Another DTM as a DTM sees it through the frame.</summary>
    internal sealed class DtmProxy : IDtmProxy, IDtmMessaging
    {
        private readonly DtmInstance _instance;

        public DtmProxy(DtmInstance instance)
        {
            _instance = instance;
        }

        public string DtmSystemGuiLabel => _instance.Label;

        public Guid DtmSystemTag => _instance.DtmSystemTag;

        public DtmTypeInfo DtmType => new DtmTypeInfo(_instance.Label);

        public INetworkData NetworkData => _instance.Model.NetworkData;

        public IDtmMessaging DtmMessaging => this;

        public IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progress, AsyncCallback callback, object asyncState)
        {
            return _instance.Model.DtmMessageConnector.BeginProcessMessages(requestMessages, progress, callback, asyncState);
        }

        public FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult)
        {
            return new FdtList<DtmResponseMessage>(_instance.Model.DtmMessageConnector.EndProcessMessages(asyncResult));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The parent's channel as the frame hands it to a child DTM.</summary>
    internal sealed class ParentChannel : IParentCommunicationChannel, IParentCommunication
    {
        private readonly DtmInstance _child;

        public ParentChannel(DtmInstance child)
        {
            _child = child;
        }

        private Fdt.Dtm.CommonComponent.Contract.Topology.IChildCommunication Channel => _child.Parent.Model.ChildCommunicationChannel.Communication;

        public bool UseSequentialCommunication { get; set; }

        public IParentCommunication Communication => this;

        public IAsyncResult BeginConnect(ConnectRequest request, AbortCallback abortCallback, ProgressCallback progress, AsyncCallback callback, object asyncState)
            => Channel.BeginConnect(_child.ChannelId, request, progress, abortCallback, callback, asyncState);

        public ConnectResponse EndConnect(IAsyncResult asyncResult) => Channel.EndConnect(asyncResult);

        public void CancelConnect(IAsyncResult asyncResult) => Channel.CancelConnect(asyncResult);

        public IAsyncResult BeginDisconnect(DisconnectRequest request, ProgressCallback progress, AsyncCallback callback, object asyncState)
            => Channel.BeginDisconnect(_child.ChannelId, request, progress, callback, asyncState);

        public DisconnectResponse EndDisconnect(IAsyncResult asyncResult) => Channel.EndDisconnect(asyncResult);

        public IAsyncResult BeginCommunicationRequest(FdtList<TransactionRequest> requests, Guid communicationReference, ProgressCallback<FdtList<TransactionResponse>> progress, AsyncCallback callback, object asyncState)
            => Channel.BeginCommunicationRequest(_child.ChannelId, requests, communicationReference, progress, callback, asyncState);

        public FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult) => Channel.EndCommunicationRequest(asyncResult);

        public void SetDeviceTypeCheckResult(DeviceTypeCheckResult result)
        {
            _child.DeviceTypeCheckResult = result;
        }
    }
}
