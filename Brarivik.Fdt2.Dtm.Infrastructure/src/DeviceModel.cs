using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.AccessControl;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.Functions;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Dtm.ProcessImage;
using Fdt.Frame;
using Fdt.Frame.Storage;
using Fdt.Frame.Ui;
using log4net;
using Brarivik.Fdt2.Ui.Messages;
using Brarivik.Fdt2.Ui.Messages.Event;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Model.DataModel.Resources;
using GenericRequestMessage = Brarivik.Fdt2.Ui.Messages.RequestResponse.GenericRequestMessage;
using GenericResponseMessage = Brarivik.Fdt2.Ui.Messages.RequestResponse.GenericResponseMessage;
using IDtmProxy = Fdt.Frame.IDtmProxy;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    /// <summary>
    /// The logical device model containing the device data for a device DTM.
    /// </summary>
    public abstract class DeviceModel : IDeviceModel, IUserInterfaceConnector, ICommandFunction, IPorts, IDtmMessageConnector
    {
        public const string ParametersNotAvailableNoConnection = "Parameters are available only if the DTM is online.";

        /// <summary>
        /// Returns the common resource server. You can get access to the resource server to get device type dependent resources. 
        /// </summary>
        protected IResourceServer _resourceServerCommon;

        private static readonly ILog log = LogManager.GetLogger(typeof(DeviceModel));

        /// <summary>Number of attempts to get a DTM from the frame</summary>
        private const int GetDtmMaxTries = 3;

        private readonly List<Type> _knownUiMessageTypes;
        private FunctionInfo _functions = null;
        private readonly Dictionary<Guid, int> _runningFunctions;
        private bool _useOfOnlineFunctionAllowed;
        private string _useOfOnlineFunctionAllowedErrorMessage;

        /// <summary>
        /// Returns the <see cref="INetworkData"/> container to access the network data for the DTM.
        /// </summary>
        /// <returns>The network data for the DTM.</returns>
        protected INetworkData _networkDataContainer;

        /// <summary>
        /// Returns the <see cref="IInstanceData"/> container to access the instance data for the DTM.
        /// </summary>
        private IInstanceData _instanceDataDummy;

        /// <summary>
        /// Returns the <see cref="IReporting"/> container to access the reporting resource related data.
        /// </summary>
        /// <returns>The reporting resources.</returns>
        private readonly IReporting _reportingDummy;

        /// <summary>
        /// Returns the <see cref="IHardwareInformation"/> container to access information of the target device.
        /// </summary>
        /// <returns>The hardware information of device type.</returns>
        protected IHardwareInformation _hardwareInformationDummy;

        /// <summary>
        /// Returns access to the <see cref="IChildDtmEvents"/> interface of the dummy protocol.
        /// This reference will only be used until the DeviceModel will be initialized.
        /// </summary>
        private IChildDtmEvents _childDtmEventsDummy;

        public int DefaultOfflineFunctionId;
        public int DefaultOnlineFunctionId;

        /// <summary>
        /// The DTM dataset.
        /// </summary>
        public DeviceDataset DeviceDataset { get; private set; }

        /// <summary>
        /// The instance data model of the DTM that contains all variables.
        /// </summary>
        public CBase_Module InstanceDataModel { get; set; }

        /// <summary>
        /// Returns a list of known <see cref="Message"/> types that are supported by a DTM.
        /// </summary>
        public List<Type> KnownDtmMessageTypes { get; }

        private CommunicationController CommunicationControllerInternal
        {
            get { return (CommunicationController)CommunicationController; }
        }

        /// <summary>
        /// Returns the device specific custom configuration. The default device model provides none.
        /// </summary>
        public virtual IDeviceCustomConfiguration DeviceCustomConfiguration {
            get { return null; }
        }

        /// <summary>
        /// Returns the instance specific custom configuration. The default device model provides none.
        /// </summary>
        public virtual IInstanceCustomConfiguration InstanceCustomConfiguration {
            get { return null; }
        }

        #region Protected Members

        /// <summary>
        /// Creates the device dataset.
        /// </summary>
        /// <remarks>After calling this method the <see cref="DeviceDataset"/> must not be null. Immediately after calling it is guaranteed that the dataset has been saved!</remarks>
        /// <returns>The device dataset created.</returns>
        protected abstract DeviceDataset CreateDataset();

        /// <summary>
        /// Returns the expected type of the dataset.
        /// </summary>
        /// <returns>The type of the device dataset.</returns>
        /// <seealso cref="CreateDataset"/>
        protected abstract Type GetDatasetType();

        /// <summary>
        /// Returns the connector to connect the device DTM with the parent node for online operations.
        /// </summary>
        /// <returns>The logical connector for online operations.</returns>
        public abstract IOnlineOperation OnlineOperations { get; }

        /// <summary>
        /// Returns the channel to communicate with a subordinated device DTM.
        /// </summary>
        /// <returns>The logical communication channel of device DTM.</returns>
        public abstract ChildCommunicationChannel ChildCommunicationChannel { get; }

        #endregion

        /// <summary>
        /// For automatic integration of real device DTMs above gateways a dummy device is created for intermediate instantiation.
        /// </summary>
        /// <param name="deviceId">The device ID of the device.</param>
        protected virtual void AddFixedInternalDevice(int deviceId) {
        }

        protected abstract IEnumerable<int> OnlineFunctions { get; }

        /// <summary>
        /// The device model has to create an implementation of the communication controller.
        /// <para>the device data and the communication controller are working together to load and save the dataset.</para>
        /// </summary>
        /// <returns>Returns the device model with the implementation of the communication controller.</returns>
        protected abstract ICommunicationController CreateCommunicationController();

        /// <summary>
        /// This method should be override to contain the implementation of the implementation instructions
        /// for provided methods and attributes of IDeviceModel interface.
        /// </summary>
        /// <param name="datasetState">Indicates whether dataset was loaded or newly created.</param>
        /// <param name="newChildTopology">Contains changes of child topology.</param>
        protected abstract void OnInitialize(DatasetState datasetState, FdtList<ChangedTopologyNodes> newChildTopology);

        protected DeviceModel() {
            _functions = null;
            _runningFunctions = new Dictionary<Guid, int>();
            _useOfOnlineFunctionAllowed = false;
            _useOfOnlineFunctionAllowedErrorMessage = String.Empty;
            _reportingDummy = new Reporting(this);
            _knownUiMessageTypes = new List<Type>();
            KnownDtmMessageTypes = new List<Type>();
            _childDtmEventsDummy = new ChildDtmEventsDummy();
            AddKnownDtmMessageType(typeof(GoOnlineRequestMessage));
            AddKnownDtmMessageType(typeof(GoOnlineResponseMessage));
            AddKnownDtmMessageType(typeof(EnvironmentEventMessage));
            AddKnownUiMessageType(typeof(EnvironmentEventMessage));
            AddKnownUiMessageType(typeof(ConnectRequestMessage));
            AddKnownUiMessageType(typeof(ConnectResponseMessage));
            AddKnownUiMessageType(typeof(DisconnectRequestMessage));
            AddKnownUiMessageType(typeof(DisconnectResponseMessage));
            AddKnownUiMessageType(typeof(DatasetLoadRequestMessage));
            AddKnownUiMessageType(typeof(DatasetLoadResponseMessage));
            AddKnownUiMessageType(typeof(DatasetUpdateMessage));
            AddKnownUiMessageType(typeof(DatasetWriteRequestMessage));
            AddKnownUiMessageType(typeof(DatasetWriteResponseMessage));
            AddKnownUiMessageType(typeof(DataModelRequestMessage));
            AddKnownUiMessageType(typeof(DtmRequestStateMessage));
            AddKnownUiMessageType(typeof(DtmResponseStateMessage));
            AddKnownUiMessageType(typeof(DataModelResponseMessage));
            AddKnownUiMessageType(typeof(GenericRequestMessage));
            AddKnownUiMessageType(typeof(GenericResponseMessage));
            AddKnownUiMessageType(typeof(UseOfOnlineFunctionAllowedMessage));
            AddKnownUiMessageType(typeof(CommunicationLogEventDataMessage));
            AddKnownUiMessageType(typeof(CommunicationLogEventHeaderMessage));
            AddKnownUiMessageType(typeof(DefaultResponseMessage));
            AddKnownUiMessageType(typeof(TransactionRequestMessage));
            AddKnownUiMessageType(typeof(TransactionResponseMessage));
        }

        private void ProcessDemoDataset(DatasetState datasetState) {
            switch (datasetState) {
                case DatasetState.Created:
                    // Create default dataset
                    LockResult transactionLock = DtmComponent.Dataset.StartTransaction();
                    if (!transactionLock.IsLocked) {
                        throw new FdtOperationFailedException("Locking of StartTransaction failed. Error Message : " + transactionLock.Message);
                    }
                    ITypeConfiguration activeDeviceType = GetActiveTypeConfiguration();
                    DtmComponent.Dataset.FormatId = activeDeviceType.DatasetFormatId.Value;
                    DtmComponent.Dataset.CloseTransaction(true);
                    DeviceDataset = CreateDataset();
                    SavePersistentData("BrarivikDataset", this.DeviceDataset);
                    break;

                case DatasetState.Modified:
                    DeviceDataset = (DeviceDataset)LoadPersistentData("BrarivikDataset", GetDatasetType());
                    break;

                case DatasetState.Initialized:
                    DeviceDataset = (DeviceDataset)LoadPersistentData("BrarivikDataset", GetDatasetType());
                    break;

                default:
                    throw new ArgumentOutOfRangeException("datasetState");
            }
            InstanceDataModel = new CBase_Module();
            String dataFile = DtmComponent.RuntimeInformation.DtmRootPath;
            dataFile = Path.Combine(dataFile, "DTMresource", "database", DeviceDataset.databaseFile);
            InstanceDataModel.SetSourcePath(dataFile);
            if (InstanceDataModel.Load(DeviceDataset.moduleType)) {
                InstanceDataModel.Spec.SetModuleData(eParameterKind.pmkNone, DeviceDataset.modelData, false);
            }
            else {
                Logger.LogError("Load existing dataset", "Load dataset failed. Type=" + DeviceDataset.moduleType);
            }
        }

        #region IDeviceModel Impl
        /// <summary>
        /// Initialize the device model with all settings that are necessary to instantiate a device DTM.
        /// </summary>
        /// <param name="dtmComponent">The <see cref="IDtmComponent"/> instance to access the device and component specific DTM Communication Channel, Dataset and other functionalities.</param>
        /// <param name="datasetState">Indicates whether dataset was loaded or newly created.</param>
        /// <param name="newChildTopology">Contains changes of child topology.</param>
        /// <exception cref="ArgumentNullException"><paramref name="dtmComponent"/> is null.</exception>
        public void Initialize(IDtmComponent dtmComponent, DatasetState datasetState,
                               FdtList<ChangedTopologyNodes> newChildTopology, ProgressCallback progressCallback) {
            if (dtmComponent == null)
                throw new ArgumentNullException("dtmComponent");
            DtmComponent = dtmComponent;
            _instanceDataDummy = new InstanceData(DtmComponent);
            // load common resources
            try {
                string commonResFileName = Path.Combine(DtmComponent.RuntimeInformation.DtmRootPath, "CommonResource", "TE_ControlsRes.db");
                _resourceServerCommon = new ResourceServer(commonResFileName, Thread.CurrentThread.CurrentUICulture);

                log.Info(string.Format("Initialized common Dtm resources with current culture (ISO): {0}",
                    Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
            }
            catch (Exception e) {
                log.Error("An error occured when initializing the common resource server for the Dtm!", e);
                throw;
            }

            OnBeforeInitialize();
            ProcessDemoDataset(datasetState);
            CommunicationController = CreateCommunicationController();
            OnInitialize(datasetState, newChildTopology);

            // set the function matrix if initialization on base stage was fully completed
            Functions = CreateFunctions();
            DisableOnlineFunctions("");

            Logger.LogInfo(this, "Device model is successfully initialized.");
            log.Info("Device model of Dtm successfully initialized.");
        }

        public IAsyncResult BeginRelease(bool deleteInstance, ProgressCallback progress, AsyncCallback callback, object asyncState) {
            DtmOperation operation = new DtmOperation("DeviceModel.Release",
                (operationContext) => {
                    Release(deleteInstance);
                },
                callback, asyncState);
            DtmComponent.DtmOperation.Start("Release", operation, DtmOperationExecutionType.Parallel);
            return operation;
        }

        public void EndRelease(IAsyncResult asyncResult) {
            // Wait for all running operations with the specified group name to complete. 
            ((DtmOperation)asyncResult).Wait();
        }

        #endregion

        #region IDeviceModelOfUserInterface

        public IDeviceModelRoleAccess CreateDeviceModelRoleAccess(Guid roleId) {
            throw new NotImplementedException();
        }

        #endregion

        #region IDeviceInformation

        /// <summary>
        /// Returns the dtm's ui connector.
        /// </summary>
        public IUserInterfaceConnector UserInterfaceConnector {
            get { return this; }
        }

        /// <summary>
        /// Returns the dtm's command function.
        /// </summary>
        public ICommandFunction CommandFunction {
            get { return this; }
        }

        /// <summary>
        /// Returns the dtm's device data.
        /// </summary>
        /// <seealso cref="IDeviceModel.DeviceData"/>
        public virtual IDeviceData DeviceData {
            get { return null; }
        }

        /// <summary>
        /// Returns the <see cref="CommunicationController"/> container to communicate with the device DTM.
        /// </summary>
        /// <returns>The communication Controller of a device DTM.</returns>
        public ICommunicationController CommunicationController { get; private set; }

        public void PossibleDeadlockDetected(DtmDiagnosticInformation diagnosticInformation) {
            log.Warn("Deadlock detected for device type: " + diagnosticInformation.ActiveDeviceType.Identity.Name);
        }

        /// <summary>
        /// Returns the <see cref="INetworkData"/> container to access the network data for the DTM.
        /// </summary>
        public INetworkData NetworkData {
            get { return _networkDataContainer; }
        }

        /// <summary>
        /// Returns the <see cref="IInstanceData"/> container to access the instance data for the DTM.
        /// Default implementation returns the instance data of a dtm that maps one device channel and one device type with the same data format.
        /// If the behaviors are different, provide your own logic to handle your own dataset.
        /// </summary>
        public virtual IInstanceData InstanceData {
            get { return _instanceDataDummy; }
        }

        /// <summary>
        /// Returns the <see cref="IProcessData"/> container to access the process data parameters.
        /// </summary>
        /// <returns>The process data parameters of the device DTM.</returns>
        public IProcessData ProcessData {
            get { return null; }
        }

        /// <summary>
        /// Empty because a source list filter for IO (ref. FDT Specification Release Candidate (Version 1.2.1) - Table 33 Input Reference List entry)is not needed.
        /// </summary>
        public IProcessImage ProcessImage {
            get { return null; }
        }

        /// <summary>
        /// Empty because a source list filter for NetworkInfoValidation (FDT Specification Release Candidate (Version 1.2.1) - Table 33 Input Reference List entry) is not needed.
        /// </summary>
        public INetworkInfoValidation NetworkInfoValidation {
            get { return null; }
        }

        /// <summary>
        /// Empty because a source list filter for Comparison (FDT Specification Release Candidate (Version 1.2.1) - Table 33 Input Reference List entry) is not needed.
        /// </summary>
        public IComparison Comparison {
            get { return null; }
        }

        /// <summary>
        /// Returns the <see cref="IReporting"/> container to access the reporting resource related data.
        /// </summary>
        public IReporting Reporting {
            get { return _reportingDummy; }
        }

        /// <summary>
        /// Returns the <see cref="IHardwareInformation"/> container to access information of the target device.
        /// </summary>
        public IHardwareInformation HardwareInformation {
            get { return _hardwareInformationDummy; }
        }

        /// <summary>
        /// Returns the dtm's message connector.
        /// </summary>
        public IDtmMessageConnector DtmMessageConnector {
            get { return this; }
        }
        #endregion

        #region IDtmMessageConnector
        /// <summary> Sends DTM messages (<see cref="DtmRequestMessage"/>) asynchronously to the DTM. </summary>
        /// <param name="requestMessages">The messages to send to the device DTM.</param>
        /// <param name="progressCallback">The optional delegate to be informed while sending the messages and getting feedback.</param>
        /// <param name="callback">The optional asynchronous callback delegate.</param>
        /// <param name="asyncState">The optional asynchronous userstate.</param>
        /// <returns>The asynchronous result.</returns>
        IAsyncResult IDtmMessageConnector.BeginProcessMessages(IEnumerable<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, AsyncCallback callback, Object asyncState) {
            DtmOperation<IEnumerable<DtmResponseMessage>> operation = new DtmOperation<IEnumerable<DtmResponseMessage>>("DeviceModel.ProcessDtmMessages",
                (op, cancellationToken) => {
                    var result = new List<DtmResponseMessage>();
                    foreach (DtmRequestMessage requestMessage in requestMessages) {
                        DtmResponseMessage responseMessage = ProcessDtmMessage(requestMessage, progressCallback, op, cancellationToken);
                        result.Add(responseMessage);
                    }
                    return result;
                },
                callback, asyncState);
            DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Parallel);
            return operation;
        }
        void IDtmMessageConnector.CancelProcessMessages(IAsyncResult asyncResult) {
            if (asyncResult == null) {
                throw new ArgumentNullException("asyncResult");
            }
            ((DtmOperation<IEnumerable<DtmResponseMessage>>)asyncResult).Cancel();
        }
        IEnumerable<DtmResponseMessage> IDtmMessageConnector.EndProcessMessages(IAsyncResult asyncResult) {
            if (asyncResult == null) {
                throw new ArgumentNullException("asyncResult");
            }
            var operation = (DtmOperation<IEnumerable<DtmResponseMessage>>)asyncResult;
            try {
                return operation.GetResult();
            }
            finally {
                operation.Dispose();
            }
        }
        #endregion

        #region IPorts Impl

        /// <summary>
        /// Provides access to the IPorts interface of the DTM.
        /// </summary>
        public IPorts Ports {
            get { return this; }
        }

        /// <summary>
        /// Gets the access to the child events of the device. Set if a protocol DTM needs to register child events.
        /// </summary>
        public IChildDtmEvents ChildDtmEvents {
            get { return _childDtmEventsDummy; }
            set {
                _childDtmEventsDummy = value;
            }
        }

        /// <summary>
        /// Processes the UI messages asynchronously.
        /// </summary>
        public IAsyncResult BeginProcessMessages(IEnumerable<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, AsyncCallback callback, object asyncState) {
            DtmOperation<IEnumerable<DtmResponseMessage>> operation = new DtmOperation<IEnumerable<DtmResponseMessage>>("DeviceModel.ProcessUiMessages",
                (op, cancellationToken) => {
                    var result = new List<DtmResponseMessage>();
                    foreach (DtmRequestMessage uiMsg in requestMessages) {
                        DtmResponseMessage responseMessage = ProcessUiMessage(uiMsg, progressCallback, op, cancellationToken) ?? ProcessDemoUiMessage(uiMsg);
                        result.Add(responseMessage);
                    }
                    return result;
                },
                callback, asyncState);
            DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Parallel);
            return operation;
        }

        public void CancelProcessMessages(IAsyncResult asyncResult) {
            if (asyncResult == null) {
                throw new ArgumentNullException("asyncResult");
            }
            ((DtmOperation<IEnumerable<DtmResponseMessage>>)asyncResult).Cancel();
        }

        public IEnumerable<DtmResponseMessage> EndProcessMessages(IAsyncResult asyncResult) {
            if (asyncResult == null) {
                throw new ArgumentNullException("asyncResult");
            }
            var operation = (DtmOperation<IEnumerable<DtmResponseMessage>>)asyncResult;
            try {
                return operation.GetResult();
            }
            finally {
                operation.Dispose();
            }
        }

        /// <summary>
        /// Registers the UI connection of a running function. <see cref="IProcessData.BeginRegisterProcessData"/>
        /// </summary>
        /// <param name="functionId"> Id of running function. </param>
        /// <param name="invokeId"> Id of invoked instance of function. </param>
        public virtual void RegisterUserInterface(Int32 functionId, Guid invokeId) {
            _runningFunctions.Add(invokeId, functionId);
            log.Info(String.Format("Registered successfully function {0} with {1}. Functions available: {2}.", invokeId, functionId, _runningFunctions.Count));
            Logger.LogVerbose(this, "RegisterUserInterface FunctionId={0}, InvokeId={1}. RunningFunctions.Count={2}", functionId, invokeId, _runningFunctions.Count);
            SendUseOfOnlineFunctionAllowedMessage();
        }

        /// <summary>
        /// Unregisters the UI connection of a running function. <see cref="IProcessData.BeginUnregisterProcessData"/>
        /// </summary>
        /// <param name="invokeId"> Id of invoked instance of function. </param>
        public virtual void UnregisterUserInterface(Guid invokeId) {
            _runningFunctions.Remove(invokeId);
            log.Info(String.Format("Unregistered successfully function {0}. Functions available: {1}.", invokeId, _runningFunctions.Count));
            Logger.LogVerbose(this, "UnregisterUserInterface InvokeId={0}. RunningFunctions.Count={1}", invokeId, _runningFunctions.Count);
        }

        /// <summary>
        /// Provides an enumeration of all known message types supported by the UI.
        /// </summary>
        public IEnumerable<Type> KnownMessageTypes {
            get { return _knownUiMessageTypes; }
        }
        #endregion

        #region ICommandFunction Impl
        IAsyncResult ICommandFunction.BeginExecute(int functionId, FdtList<FunctionArgument> parameters, ProgressCallback progress, AsyncCallback callback, object asyncState) {
            DtmOperation<FunctionResult> operation = new DtmOperation<FunctionResult>("DeviceModel.ExecuteCommandFunction",
                (op, cancellationToken) => {
                    Action<string, int> progressAction = (message, percent) => {
                                                             ProgressInfo progressInfo = new ProgressInfo(percent)
                                                                                             {
                                                                                                 Message = message
                                                                                             };
                                                             progress?.Invoke(progressInfo, asyncState);
                                                         };
                    var result = ExecuteCommandFunction(functionId, parameters, progressAction, op, cancellationToken);
                    if (result == null) {
                        throw new FdtInvalidDataObjectException(
                            string.Format("The command function id={0} has returned invalid result. The result is null.", functionId));
                    }
                    return result;
                },
                callback, asyncState);
            DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Parallel);
            return operation;
        }

        void ICommandFunction.CancelExecute(IAsyncResult asyncResult) {
            if (asyncResult == null) {
                throw new ArgumentNullException("asyncResult");
            }
            ((DtmOperation<FunctionResult>)asyncResult).Cancel();
        }

        FunctionResult ICommandFunction.EndExecute(IAsyncResult asyncResult) {
            if (asyncResult == null) {
                throw new ArgumentNullException("asyncResult");
            }
            var operation = (DtmOperation<FunctionResult>)asyncResult;
            try {
                return operation.GetResult();
            }
            finally {
                operation.Dispose();
            }
        }
        #endregion

        #region IPorts Impl
        /// <summary>
        /// Asynchronously gets the port information.
        /// </summary>
        /// <param name="callback">The optional asynchronous callback delegate.</param>
        /// <param name="asyncState">The optional asynchronous user state.</param>
        /// <returns>The async result.</returns>
        public IAsyncResult BeginGetPortInfo(AsyncCallback callback, object asyncState) {
            var operation = new DtmOperation<PortInfo>("DeviceModel.GetPortInfo",
                GetPortInfo,
                callback, asyncState);
            DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Parallel);
            return operation;
        }

        /// <summary>
        /// Ends an asynchronous operation to get the port information.
        /// </summary>
        /// <param name="asyncResult">The result of the corresponding <see cref="IPorts.BeginGetPortInfo"/> method call.</param>
        /// <returns>The <see cref="PortInfo"/>.</returns>
        public PortInfo EndGetPortInfo(IAsyncResult asyncResult) {
            if (asyncResult == null) {
                throw new ArgumentNullException("asyncResult");
            }
            var operation = (DtmOperation<PortInfo>)asyncResult;
            try {
                return operation.GetResult();
            }
            finally {
                operation.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// This method should be override to contain the identification data of device type.
        /// </summary>
        /// <returns>Returns the device dependent function info container.</returns>
        protected abstract FunctionInfo CreateFunctions();

        /// <summary>
        /// This method should be override to contain the device dependent implementation of processing a function.
        /// </summary>
        /// <param name="functionId">The id of the function to execute.</param>
        /// <param name="parameters"> The  function arguments.</param>
        /// <returns>Returns the dtm dependent result container.</returns>
        protected abstract FunctionResult ExecuteCommandFunction(Int32 functionId, IEnumerable<FunctionArgument> parameters, Action<string, int> progress, DtmOperationContext context, DtmOperationCancellationToken cancellationToken);

        /// <summary>
        /// Reference of the ComponentManagerDtmAccess.
        /// </summary>
        public IDtmComponent DtmComponent { get; private set; }

        public IDtmLogger Logger {
            get { return DtmComponent.Logger; }
        }

        public bool IsFunctionRunning(int functionId) {
            return _runningFunctions.Any(runningFunction => runningFunction.Value == functionId);
        }

        public bool HasRunningFunctions() {
            bool hasRunningFunctions = _runningFunctions.Any();
            Logger.LogVerbose(this, "HasRunningFunctions={0}", hasRunningFunctions);
            return hasRunningFunctions;
        }

        public bool HasRunningOnlineFunctions() {
            bool hasRunningOnlineFunctions = _runningFunctions.Any(runningFunction => OnlineFunctions.Contains(runningFunction.Value));
            Logger.LogVerbose(this, "HasRunningFunctions={0}", hasRunningOnlineFunctions);
            return hasRunningOnlineFunctions;
        }

        public Guid[] GetRunningFunctionInvokeIds() {
            return _runningFunctions.Keys.ToArray();
        }

        public void SetUseOfOnlineFunctionAllowed(bool value, string errorMessage = null) {
            Logger.LogVerbose(this, "SetUseOfOnlineFunctionAllowed={0} (ErrorMessage={1})", value, errorMessage);
            errorMessage = errorMessage ?? string.Empty;
            _useOfOnlineFunctionAllowed = value;
            _useOfOnlineFunctionAllowedErrorMessage = errorMessage;
            SendUseOfOnlineFunctionAllowedMessage();
        }

        internal void EnableOnlineFunctions(bool isOnline = true, string errorString = "") {
            Logger.LogVerbose(this, "EnableOnlineFunctions...");
            SetOnlineFunctionsEnabled(Functions.FunctionItems, enabled: true);
            Functions.DefaultFunctionId = DefaultOnlineFunctionId;
            DtmComponent.Functions.SetFunctions(Functions);
            // Note: host uses this for UiMsg EnvironmentEventMessage.IsOnline
            SetUseOfOnlineFunctionAllowed(isOnline, isOnline ? "" : errorString);
   
        }

        internal void DisableOnlineFunctions(string errorMessage = "") {
            Logger.LogVerbose(this, "DisableOnlineFunctions... (ErrorMessage={0})", errorMessage ?? ParametersNotAvailableNoConnection);
            SetOnlineFunctionsEnabled(Functions.FunctionItems, enabled: false);
            Functions.DefaultFunctionId = DefaultOfflineFunctionId;
            DtmComponent.Functions.SetFunctions(Functions);
            // Note: host uses this for UiMsg EnvironmentEventMessage.IsOnline
            SetUseOfOnlineFunctionAllowed(false, errorMessage ?? ParametersNotAvailableNoConnection);
        }

        private void SetOnlineFunctionsEnabled(IEnumerable<FunctionItem> functions, bool enabled) {
            foreach (FunctionItem item in functions) {
                UiFunction uiFunction = item as UiFunction;
                if (uiFunction != null) {
                    if (OnlineFunctions.Contains(uiFunction.FunctionId)) {
                        item.Enabled = enabled;
                    }
                    continue;
                }
                CommandFunction commandFunction = item as CommandFunction;
                if (commandFunction != null) {
                    if (OnlineFunctions.Contains(commandFunction.FunctionId)) {
                        item.Enabled = enabled;
                        // Enforce config events even though DTM doesn't add config plugs:
                        item.Hidden = !enabled;
                    }
                    continue;
                }
                if (item is FunctionGroup) {
                    SetOnlineFunctionsEnabled(((FunctionGroup)item).FunctionItems, enabled);
                }
            }
        }

        protected virtual void Release(bool deleteInstance) {
            if (_frameProgress != null) {
                _frameProgress.Dispose();
            }
            if (deleteInstance) {
                // Dispose any objects that are DTM instance's responsibility to clean up.
                log.Debug("Releasing objects...");
            }
            // Wait for all group operations to complete, except for the processing of the Release function itself.
            // There must be no pending network operations at this time, as the network data has been logically destroyed.
            // If there are some pending operations, they will not be completed not even successfully.
            // Pending operations rely on IDataSubset, which is destroyed in Release.
            // A prominent example is IDtmProxy.
            DtmComponent.DtmOperation.WaitAll(groupName => groupName != "Release");

        }

        protected ITypeConfiguration GetActiveTypeConfiguration() {
            return DtmComponent.RuntimeInformation.GetDeviceType(DtmComponent.RuntimeInformation.ActiveDeviceType);
        }

        protected bool IsCommunicationAllowed {
            get { return CommunicationControllerInternal.CommunicationAllowed; }
        }

        protected bool UseOfOnlineFunctionAllowed {
            get { return _useOfOnlineFunctionAllowed; }
        }

        protected void SendUseOfOnlineFunctionAllowedMessage() {
            if (HasRunningFunctions()) {
                DtmComponent.Functions.SendUiFunctionEvent(
                new UseOfOnlineFunctionAllowedMessage(IsCommunicationAllowed, _useOfOnlineFunctionAllowed, _useOfOnlineFunctionAllowedErrorMessage));
            }
        }

        protected void AddKnownUiMessageType(Type messageType) {
            _knownUiMessageTypes.Add(messageType);
        }

        protected void AddKnownDtmMessageType(Type messageType) {
            KnownDtmMessageTypes.Add(messageType);
        }

        protected FunctionInfo Functions {
            get { return _functions; }
            set {
                _functions = value;
                DtmComponent.Functions.SetFunctions(_functions);
            }
        }

        #region virtual members

        /// <summary>
        /// This method may be override to contain the implementations of the methods that need to initialize
        /// a new dataset and its model data after it. This method is called directly before Initialize. 
        /// </summary>
        protected virtual void OnBeforeInitialize() {
        }

        /// <summary>
        /// This method should be override to contain the device dependent implementation of processing a ui message.
        /// </summary>
        /// <param name="requestMessage">The UiMsg to process.</param>
        /// <param name="progressCallback">The progress callback object.</param>
        /// <param name="asyncOperationContext"> Represents the asynchronous operation context to be used for logging.</param>
        /// <param name="cancellationToken"> Represents the asynchronous cancellation token related to current operation.</param>
        /// <returns>Returns the response UiMsg.</returns>
        protected virtual DtmResponseMessage ProcessUiMessage(DtmRequestMessage requestMessage, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, DtmOperationContext asyncOperationContext, DtmOperationCancellationToken cancellationToken) {
            DtmResponseMessage result = null;
            if (requestMessage is ConnectRequestMessage) {
                result = ProcessConnectRequestMessage((ConnectRequestMessage)requestMessage);
            } else if (requestMessage is DisconnectRequestMessage) {
                result = ProcessDisconnectRequestMessage((DisconnectRequestMessage)requestMessage);
            } else if (requestMessage is GenericRequestMessage) {
                result = ProcessGenericRequestMessage((GenericRequestMessage)requestMessage);
            }
            return result;
        }

        protected virtual DtmResponseMessage ProcessDtmMessage(DtmRequestMessage requestMessage,
            ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, DtmOperationContext asyncOperationContext,
            DtmOperationCancellationToken cancellationToken) {
            return null;
        }

        public DtmResponseMessage ProcessConnectRequestMessage(ConnectRequestMessage message) {
            Logger.LogVerbose(this, "ProcessConnect...");
            ConnectResponseMessage uiMessage;
            if (DtmComponent.ParentCommunicationChannel == null) {
                Logger.LogVerbose(this, "ProcessConnect - ParentCommunicationChannel == null");
                uiMessage = new ConnectResponseMessage(true, "Connecting is not allowed in \"Running\" state.");
            } else if (!CommunicationControllerInternal.IsOnline) {
                try {
                    CommunicationControllerInternal.Connect(true);
                    uiMessage = new ConnectResponseMessage(false);
                }
                catch (Exception ex) {
                    uiMessage = new ConnectResponseMessage(true, ex.Message);
                }
            }
            else {
                uiMessage = new ConnectResponseMessage(false);
            }
            return uiMessage;
        }

        public DtmResponseMessage ProcessGenericRequestMessage(GenericRequestMessage message) {
            if( message.Context == "UserLevel" && message.Aktion == "Set") {
                int.TryParse(message.Value, out _userLevel);
                return new GenericResponseMessage(message.Context, message.Aktion, message.Value);
            }
            if ( message.Context == "UserLevel" && message.Aktion == "Get") {
                return new GenericResponseMessage(message.Context, message.Aktion, _userLevel.ToString());
            }
            else {
                return new GenericResponseMessage("", "", "");
            }
        }

        private int _userLevel;

        public DtmResponseMessage ProcessDisconnectRequestMessage(DisconnectRequestMessage message) {
            DisconnectResponseMessage uiMessage;
            if (DtmComponent.ParentCommunicationChannel == null) {
                uiMessage = new DisconnectResponseMessage(true, "Disconnecting is not allowed in \"Running\" state.");
            }
            else if (CommunicationControllerInternal.IsOnline) {
                try {
                    CommunicationControllerInternal.AbortPendingTransactionsOnDisconnect = message.AbortPendingTransactions;
                    CommunicationControllerInternal.Disconnect(true, true);
                    uiMessage = new DisconnectResponseMessage(false);
                }
                catch (Exception ex) {
                    uiMessage = new DisconnectResponseMessage(true, ex.Message);
                }
            }
            else {
                uiMessage = new DisconnectResponseMessage(false);
            }
            return uiMessage;
        }

        protected virtual PortInfo GetPortInfo(DtmOperationContext context, DtmOperationCancellationToken cancellationToken) {
            return new PortInfo();
        }
        #endregion

        /// <summary>
        /// Loads the persistent data object from the dataset specific instance data.
        /// </summary>
        /// <param name="key">Key to refer data object.</param>
        /// <param name="dataType">Data type for deserialization.</param>
        protected object LoadPersistentData(string key, Type dataType) {
            Logger.LogVerbose(this, "LoadPersistentData... (Key={0})", key);
            object dataObject;
            IDataSubset dataSubset;
            if (DtmComponent.Dataset.InstanceData.TryGetValue(key, out dataSubset)) {
                var readData = dataSubset.ReadData();
                try {
                    using (var inputStream = new MemoryStream(readData, writable: false)) {
                        var serializer = new DataContractSerializer(dataType);
                        dataObject = serializer.ReadObject(inputStream);
                        inputStream.Close();
                    }
                }
                catch (Exception ex) {
                    throw new InvalidOperationException("Failed to deserialize persistent data object.", ex);
                }
            }
            else {
                throw new InvalidOperationException("Failed to find persistent data object key in DTM dataset.");
            }
            return dataObject;
        }

        public void SaveDataSet() {
            SavePersistentData("BrarivikDataset", DeviceDataset);
        }

        /// <summary>
        /// Saves the persistent data object in the dataset specific instance data.
        /// </summary>
        /// <remarks>
        /// <para>The corresponding dataset has to be opened for writing before calling the method.</para>
        /// </remarks>
        /// <param name="key">Key to refer data object.</param>
        /// <param name="data">Object to be saved.</param>
        protected void SavePersistentData(string key, Object data) {
            Logger.LogVerbose(this, "SavePersistentData... (Key={0})", key);
            byte[] serializedObject;
            try {
                using (var outputStream = new MemoryStream()) {
                    var serializer = new DataContractSerializer(data.GetType());
                    serializer.WriteObject(outputStream, data);
                    serializedObject = outputStream.ToArray();
                }
            }
            catch (Exception ex) {
                throw new InvalidOperationException("Failed to serialize persistent data object.", ex);
            }
            if (!DtmComponent.Dataset.StartTransaction().IsLocked) {
                throw new NotImplementedException("Asynchronous saving of persistent data object is not implemented.");
            }
            try {
                var instanceData = DtmComponent.Dataset.InstanceData;
                IDataSubset dataSubset;
                if (instanceData.TryGetValue(key, out dataSubset)) {
                    dataSubset.WriteData(serializedObject);
                }
                else {
                    instanceData.Add(key, serializedObject);
                }
            }
            finally {
                DtmComponent.Dataset.CloseTransaction(save: true);
            }
        }

        #region Demoszenarien
        private DtmResponseMessage ProcessDemoUiMessage(DtmRequestMessage requestMessage) {
            DtmResponseMessage result = null;
            if (requestMessage is DatasetWriteRequestMessage) {
                result = ProcessWriteVariable((DatasetWriteRequestMessage)requestMessage);
            } else if (requestMessage is DatasetLoadRequestMessage) {
                result = LoadDataContainer();
            } else if (requestMessage is ConnectRequestMessage) {
                result = ProcessConnectRequestMessage((ConnectRequestMessage)requestMessage);
            } else if (requestMessage is DisconnectRequestMessage) {
                result = ProcessDisconnectRequestMessage((DisconnectRequestMessage)requestMessage);
            }
            return result;
        }

        public void UpdateVariables() {
            VariableContainer varCont = new VariableContainer(DeviceDataset.databaseFile, DeviceDataset.moduleType,
                                                         DeviceDataset.datasetId, DeviceDataset.modelData);
            // report to ui to update its dataset
            DtmComponent.Functions.SendUiFunctionEvent(new DatasetUpdateMessage(varCont));
        }

        public DtmResponseMessage LoadDataContainer() {
            var varCont = new VariableContainer(DeviceDataset.databaseFile, DeviceDataset.moduleType,
                                                         DeviceDataset.datasetId, DeviceDataset.modelData);
            return new DatasetLoadResponseMessage(varCont, DtmComponent.RuntimeInformation.DtmRootPath);
        }
        
        public DtmResponseMessage ProcessWriteVariable(DatasetWriteRequestMessage message) {
            return StoreDataContainer(message.VarialbleContainer.ModelData);
        }

        public DtmResponseMessage StoreDataContainer(IndexedDictionary<string> modelData) {
            DeviceDataset.modelData = modelData;
            InstanceDataModel.Spec.SetModuleData(eParameterKind.pmkNone, modelData,false);
            SavePersistentData("BrarivikDataset", DeviceDataset);
            UpdateVariables();
            return new DatasetWriteResponseMessage();
        }
       #endregion

        #region IUiConnectorDevice implementation

        /// <summary>
        /// Asynchronously closes the <see cref="IDeviceModelRoleAccess"/> container to access data of all device subordinated devices.
        /// </summary>
        /// <param name="roleId">The id of the <see cref="IDeviceModelRoleAccess"/> instance.</param>
        /// <param name="callback">The optional asynchronous callback method.</param>
        /// <param name="asyncState">The optional user defined asynchronous state.</param>
        /// <returns>The async result to wait for.</returns>
        public virtual IAsyncResult BeginCloseDeviceModelRoleAccess(Guid roleId, AsyncCallback callback, object asyncState) {
            // preset implementation returns null because the default device model does not create a role accessor
            return null;
        }

        /// <summary>
        /// Ends an asynchronous closing of the <see cref="IDeviceModelRoleAccess"/> container.
        /// </summary>
        /// <param name="asyncResult">The result of the corresponding BeginCloseDeviceModelRoleAccess method call.</param>
        /// <exception cref="ArgumentNullException"><paramref name="asyncResult"/> is null.</exception>
        /// <exception cref="FdtInvalidArgumentException">The async result is invalid.</exception>
        /// <exception cref="FdtException">Wait operation on async result has failed or timed out.</exception>
        public virtual void EndCloseDeviceModelRoleAccess(IAsyncResult asyncResult) {
            // preset implementation does nothing because the default device model does not create a role accessor
        }

        /// <summary>
        /// Preparation of the message to be sent from the DTM to its parent - host or some other DTM.
        /// </summary>
        public DtmResponseMessage SendTransactionAsDtmMessage(ConnectRequest connectRequest, TransactionRequest transactionRequest) {
            var requestMessage = new TransactionRequestMessage {
                ConnectRequest = connectRequest,
                TransactionRequest = transactionRequest
            };
            return SendDtmMessage(PrimaryParentId, requestMessage);
        }

        /// <summary>
        /// Gets specified DTM address information (from its networkdata).
        /// </summary>
        protected DeviceAddress GetDtmAddressInfo(Guid dtmSystemTag, Guid protocolId) {
            IDtmProxy dtmProxy = GetDtmInternal(dtmSystemTag);
            string nameToSet = dtmProxy.DtmSystemGuiLabel;
            Guid idToSet = dtmProxy.DtmSystemTag;
            log.Debug(string.Format("Obtained: {0} {1}", nameToSet, idToSet));
            try
            {
                return dtmProxy?.NetworkData?.GetAddressInfo(protocolId)?.DeviceAddresses.FirstOrDefault();
            }
            catch (Exception ex) // For example ParseException
            {
                log.Error("Unable to get Address information from: " + dtmProxy.DtmType.ProductName + ", due to " + ex.Message);
            }
            finally
            {
                dtmProxy.Dispose();
                log.Debug(string.Format("Disposed: {0} {1}", nameToSet, idToSet));
            }
            return null;
        }

        protected string GetDtmGuiLabel(Guid dtmSystemTag)
        {
            IDtmProxy dtmProxy = GetDtmInternal(dtmSystemTag);
            string nameToSet = dtmProxy.DtmSystemGuiLabel;
            Guid idToSet = dtmProxy.DtmSystemTag;
            log.Debug(string.Format("Obtained: {0} {1}", nameToSet, idToSet));
            dtmProxy.Dispose();
            log.Debug(string.Format("Disposed: {0} {1}", nameToSet, idToSet));
            return nameToSet;
        }

        /// <summary>
        /// Sets specified DTM address information (into its networkdata).
        /// </summary>
        protected void SetDtmAddressInfo(Guid dtmSystemTag, AddressInfo addressInfo) {
            IDtmProxy dtmProxy = GetDtmInternal(dtmSystemTag);
            string nameToSet = dtmProxy.DtmSystemGuiLabel;
            Guid idToSet = dtmProxy.DtmSystemTag;
            log.Debug(string.Format("Obtained: {0} {1}", nameToSet, idToSet));
            dtmProxy.NetworkData.SetAddressInfo(addressInfo);
            dtmProxy.Dispose();
            log.Debug(string.Format("Disposed: {0} {1}", nameToSet, idToSet));
        }

        /// <summary>
        /// Gets specified DTMs active bus category (from its networkdata).
        /// </summary>
        protected virtual BusCategory GetDtmActiveBusCategory(Guid dtmSystemTag)
        {
            IDtmProxy dtmProxy = GetDtmInternal(dtmSystemTag);
            string nameToSet = dtmProxy.DtmSystemGuiLabel;
            Guid idToSet = dtmProxy.DtmSystemTag;
            log.Debug(string.Format("Obtained: {0} {1}", nameToSet, idToSet));
            var busCategory = dtmProxy.NetworkData.ActiveProtocols?.FirstOrDefault();
            if (busCategory == null)
            {
                throw new FdtException("Empty ActiveProtocols of " + dtmProxy.DtmSystemGuiLabel + "!");
            }

            dtmProxy.Dispose();
            log.Debug(string.Format("Disposed: {0} {1}", nameToSet, idToSet));
            return busCategory;
        }
      
        /// <summary>
        /// Gets specified DTM. Usage of GetDtm can sometimes get dtm exception "Data Set has been changed".
        /// This workaround is for the purpose of error handling for GetDtm.
        /// The frame is asked at most GetDtmMaxTries times; when it still fails, null is returned as on any other error.
        /// </summary>
        private IDtmProxy GetDtmInternal(Guid dtmSystemTag, int tries = GetDtmMaxTries)
        {
            ITopology dtm = DtmComponent.FrameApplication.Topology;
            try
            {
                var ar = dtm.BeginGetDtm(dtmSystemTag, null, null);
                return dtm.EndGetDtm(ar);
            }
            catch (FdtOperationFailedException) when (tries > 1)
            {
                // Sleep and hope that after sleeping, things are not messed/changed anymore from FDT-side.
                Thread.Sleep(100);
                return GetDtmInternal(dtmSystemTag, tries - 1);
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected Guid PrimaryParentId
        {
            get { return (DtmComponent.FrameApplication.Topology.GetParentNodes()?.PrimaryParent).GetValueOrDefault(Guid.Empty); }
        }

        protected DtmResponseMessage SendDtmMessage(Guid dtmSystemTag, DtmRequestMessage request) {
            IDtmProxy dtmProxy = GetDtmInternal(dtmSystemTag);
            if (dtmProxy == null)
            {                
                return new DefaultResponseMessage();
            }
            string nameToSet = dtmProxy.DtmSystemGuiLabel;
            Guid idToSet = dtmProxy.DtmSystemTag;
            log.Debug(string.Format("Obtained: {0} {1}", nameToSet, idToSet));
            IAsyncResult asyncResult = dtmProxy.DtmMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>(request),
                null, null, null);
            FdtList<DtmResponseMessage> responseMessages = dtmProxy.DtmMessaging.EndSendMessages(asyncResult);
            dtmProxy.Dispose();
            log.Debug(string.Format("Disposed: {0} {1}", nameToSet, idToSet));
            return responseMessages.FirstOrDefault();
        }

        /// <summary>
        /// The DTM event messages are sent by DTM to clients (FDT host).
        /// At the moment the messages are forwarded by the same mechanism 
        /// as DtmResponseMessage which implements IDtmMessage interface.
        /// If a client is not present yet, the message is discarded.
        /// </summary>
        public void SendUiMessage(DtmEventMessage message, string from = null) {
            string instanceName = InstanceDataModel.Gui.id;
            log.Debug(string.Format("[{0}]\t--({1})-->|{2}", instanceName, message.GetType().Name, message));
            DtmComponent.Functions.SendUiFunctionEvent(message);
        }        
        #endregion

        #region Progress display
        IProgressUi _frameProgress;
        protected void ShowFrameProgress(string message, int progressState) {
            IFrameUi ui = DtmComponent.FrameApplication.FrameUi;
            if (ui == null) {
                return;
            }
            if (_frameProgress == null)  // "Start"
            {
                _frameProgress = ui.ShowProgress(DtmComponent.RuntimeInformation.DtmSystemGuiLabel, null);
            }
            _frameProgress.UpdateProgress(new ProgressInfo(progressState) { Message = message });
            if (progressState < 100) {
                return;
            }
            _frameProgress.Dispose();
            _frameProgress = null;
        }
        #endregion
    }
}
