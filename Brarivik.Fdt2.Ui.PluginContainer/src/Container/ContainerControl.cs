/*
 * Hosts a DTM function's WPF interface inside the frame: it loads the parameter data model and
 * sends online reads and writes through the UI messaging channel. On load it requests the dataset,
 * then loads the module database on the main thread, sets the language and builds the parameter
 * container. Each read or write stores its response action under an invoke id, starts a background
 * checker operation under that id and sends a DataModelRequestMessage. The matching
 * DataModelResponseMessage reaches OnDtmSpecificEventOccurred, where the values are copied, the
 * action is called and the checker is cancelled. Closing is held back while any checker is
 * pending: the close flags are set, and each response handler then calls DoCloseIfNecessary.
 * CleanResources disposes the control and the module only once no checker remains.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.GuiComponent;
using Fdt.Dtm.Functions;
using log4net;
using Brarivik.Fdt2.Ui.ConfigContainer;
using Brarivik.Fdt2.Ui.Messages;
using Brarivik.Fdt2.Ui.Messages.Event;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using Brarivik.Fdt2.Ui.PluginContainer.Communication;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.Extensions;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.ConfigContainer.Plugin;
using DevExpress.Xpf.Core;
using Brarivik.Model.Ui.ConfigContainer.Models;

namespace Brarivik.Fdt2.Ui.PluginContainer.Container
{
    public partial class ContainerControl : WpfFunction
    {
        /// <summary>
        /// Number of 10 ms sleeps a close checker loops through before giving up, so one checker
        /// waits at least 1000 × 10 ms = 10 s when nothing else stops it.
        /// </summary>
        private const int MAX_TIME_OUT = 1000;
        /// <summary>
        /// Checker operations keyed by invoke id. An entry is added when a read or write is sent
        /// and removed (cancelled, waited and disposed) when its response is handled. While any
        /// entry exists, FunctionCloseAllowed returns false, InvokeStandardAction defers the close
        /// and CleanResources does nothing.
        /// </summary>
        private readonly Dictionary<string, DtmOperation> _forceCloseOperations = new Dictionary<string, DtmOperation>();

        /// <summary>
        /// Data model loaded from the DTM database in CallbackLoadModel; disposed by
        /// DisposeDataModel or CleanResources.
        /// </summary>
        private readonly CBase_Module _module;
        /// <summary>
        /// Set only by OnOnlineStateChanged. DoCommRead asks to connect and parks its request when
        /// communication exists but online is not allowed.
        /// </summary>
        private bool _onlineAllowed;
        /// <summary>
        /// Also cleared by a failed read or write response, until the next OnOnlineStateChanged
        /// sets it again.
        /// </summary>
        private bool _communicationAllowed;
        private readonly IPluginControl _pluginControl;
        /// <summary>
        /// Pending read response actions by invoke id. An id is removed when its response is
        /// handled, so a second response with the same id is ignored.
        /// </summary>
        private readonly Dictionary<string, Action<ParameterList>> _readInvokeIDs;
        private readonly Dictionary<string, Action<ParameterList>> _writeInvokeIDs;
        private Action<DtmEventMessage> _onDtmCommunicationLogEventAction;
        private Action<DtmEventMessage> _onDtmCommunicationLogEventHeaderAction;
        /// <summary>
        /// Set when a close is asked for while checkers are pending; each response handler then
        /// runs DoClose through DoCloseIfNecessary.
        /// </summary>
        private bool _doCallCloseWhenFinish;
        /// <summary>
        /// A read parked by DoCommRead until OnOnlineStateChanged reports both flags true, together
        /// with its argument on the next line; DoCommRead clears it when a read is actually sent.
        /// </summary>
        private Action<ReadRequest> _readConnectAction;
        private ReadRequest _connectArgument;

        /// <summary>
        /// Starts as one empty entry and is replaced by the header text split at ';', so "A;B;C"
        /// becomes three entries.
        /// </summary>
        private string[] _communicationLogHeader;
        /// <summary>
        /// Set first from DtmRootPath in OnDtmFunctionInit, then overwritten by PathDtm from the
        /// dataset load response; base of the database, help and resource paths.
        /// </summary>
        private string _pathToDtm;

        /// <summary>
        /// Text of common resource folder
        /// </summary>
        private const string COMMON_RESOURCE = "CommonResource";

        /// <summary>
        /// Read by UpgradeCode, which returns the Value field of the first row.
        /// </summary>
        private const string GET_UPGRADE_CODE_QUERY = "Select value from Databaseproperties where id = 'UpgradeCode'";

        /// <summary>
        /// Appended to _pathToDtm and followed by the database file name; root "R" with file "m.db"
        /// gives "R\DTMresource\database\m.db".
        /// </summary>
        private const string RESOURCE_PATH = "\\DTMresource\\database\\";
        private const string DTM_HELP_PATH = "\\DTMresource\\help\\";
        /// <summary>
        /// The {0} is replaced by the module's language number, so language 9 gives
        /// "dtm_help_9.chm".
        /// </summary>
        private const string DTM_HELP_FILE_NAME = "dtm_help_{0}.chm";
        /// <summary>
        /// Set by the dataset load response and replaced by each DatasetUpdateMessage; supplies the
        /// database file, module type and model data.
        /// </summary>
        private VariableContainer _dataContainer;

        private static readonly ILog Log = LogManager.GetLogger(typeof(ContainerControl));

        /// <summary>
        /// This method is called by the frame when it is closed, normally Close is called which returns false.
        /// </summary>
        /// <returns>false, if we have still work to do - currenty this means an open CI comm call.</returns>
        public override bool FunctionCloseAllowed()
        {
            // Both flags are set even when false is returned, so later responses release their
            // checkers, dispose the module and call DoClose.
            _closeRequest = true;
            _doCallCloseWhenFinish = true;
            // True only when no checker operation is pending.
            return !_forceCloseOperations.Any();
        }

        /// <summary>
        /// Is called when the online state of the GUIContaoiner changes.
        /// </summary>
        /// <param name="communicationAllowed">Existance of a communication connection</param>
        /// <param name="allowed">Allowance to communicate online</param>
        /// <param name="errorMessage">Description if known</param>
        public override void OnOnlineStateChanged(bool communicationAllowed, bool allowed, string errorMessage)
        {
            // The state change and any replayed read run as an asynchronous operation on the main
            // thread, so they stay serialized with DoCommRead, which also forces the main thread.
            var operation = new DtmOperation("OnOnlineStateChanged", (c) =>
            {
                _onlineAllowed = allowed;
                _communicationAllowed = communicationAllowed;
                // Replays the read parked by DoCommRead; the parked action is cleared by
                // DoCommRead itself when that read is sent.
                if ((null != _readConnectAction) && _onlineAllowed && communicationAllowed)
                {
                    _readConnectAction(_connectArgument);
                }

                // The error text is shown whatever the new flag values are.
                if (!string.IsNullOrEmpty(errorMessage))
                    ShowFrameUiError(errorMessage);
                    
            });
            GuiComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.MainThread);
        }

        /// <summary>
        /// Normal online read, polling or manual. 
        /// The read action is called in different threads and prepares a read without gui freeze
        /// </summary>
        /// <param name="readRequest">Contains the specification of the data to read. The response actioon is called when ready.</param>
        internal void DoCommRead(ReadRequest readRequest)
        {
            // make sure that we are in the main thread.
            // all parts of this method must run serialized.
            if (!Dispatcher.CheckAccess())
            {
                // Re-queues this same call on the dispatcher and returns; all the work happens in
                // the queued call.
                DispatchCall(() => DoCommRead(readRequest));
                return;
            }

            // are we able for communication
            if (_closeRequest)
            {
                // After a close request no read is sent. The module is disposed and UI cleanup is
                // tried, but CleanResources returns at once while checkers remain.
                DisposeDataModel();
                CleanResources();
                return;
            }
            // Communication exists but online is not yet allowed: ask to connect and park this
            // request for OnOnlineStateChanged. Only the latest parked request is kept, because a
            // later one overwrites it.
            if (_communicationAllowed && !_onlineAllowed)
            {
                Connect();
                _readConnectAction = DoCommRead;
                _connectArgument = readRequest;
                return;
            }

            // add the request to the ui request table
            if (!_readInvokeIDs.ContainsKey(readRequest.InvokeId))
            {
                // If the id is already present, the first registered response action is kept.
                _readInvokeIDs.Add(readRequest.InvokeId, readRequest.ResponseAction);
            }

            // The request is going out now, so no parked read should be replayed.
            _readConnectAction = null;

            // send data model message to ui
            var m = new DataModelRequestMessage(readRequest.GetRequestedParameterAsDictionary(_module),
                eParameterKind.eParmAll, false, readRequest.InvokeId);
            // The checker is started before the message is sent, so close handling already sees
            // this request as pending.
            CloseAllowed(readRequest.InvokeId, false);
            Log.Debug("Start to send m to read...");
            // The reply to this send is only an acknowledgement checked by
            // CallbackModelStateMessage; the data arrives later as a DataModelResponseMessage
            // event.
            DtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>(m), null, CallbackModelStateMessage, null);
        }

        /// <summary>
        /// Normal online write from the data model
        /// The read action is called in different threads and prepares a write without gui freeze.
        /// Please note that online write is only done with full parameter sets.
        /// </summary>
        /// <param name="writeRequest">Contains the specifiaction of the data to write. </param>
        internal void DoCommWrite(WriteRequest writeRequest)
        {
            // Unlike DoCommRead there is no thread switch, no connect check and no cleanup here:
            // after a close request the write is simply dropped.
            if (_closeRequest)
            {
                return;
            }

            // add the request to the ui request table
            if (!_writeInvokeIDs.ContainsKey(writeRequest.InvokeId))
            {
                // Write responses are looked up in this table by CallbackWriteResponse.
                _writeInvokeIDs.Add(writeRequest.InvokeId, writeRequest.ResponseAction);
            }

            // send data model message to ui
            var m = new DataModelRequestMessage(writeRequest.GetRequestedParameterAsDictionary(_module),
                eParameterKind.eParmAll, true, writeRequest.InvokeId);
            // The write is tracked by its own checker, as reads are.
            CloseAllowed(writeRequest.InvokeId, false);
            DtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage>(m), null, CallbackModelStateMessage, null);
        }

        /// <summary>
        /// Completes the BeginSendMessages of a read or write. It only checks that the first reply
        /// is a ResponseStateMessage and logs otherwise; exceptions are logged, not thrown.
        /// </summary>
        private void CallbackModelStateMessage(IAsyncResult handle)
        {
            try
            {
                var messages = DtmUiMessaging.EndSendMessages(handle);

                // An empty reply list gives null, which is logged as the wrong type.
                var responseMessage = messages.ToList().FirstOrDefault();
                if (!(responseMessage is ResponseStateMessage))
                {
                    Log.Error("Invalid message type received! Expected type: ResponseStateMessage.");
                }
            }
            catch (Exception ex)
            {
                Log.Error("An error occurred when trying to get list of response messages!", ex);
            }
        }

        /// <summary>
        /// Sends a DTM-message to ui, should be the only code part doing.
        /// </summary>
        public async Task<FdtList<DtmResponseMessage>> SendDtmMessage(DtmRequestMessage request)
        {
            // Task-based overload; callers await the whole response list.
            return await DtmUiMessaging.BeginSendMessages(request);
        }

        /// <summary>
        /// This method is called to invoke one of the standard actions.
        /// </summary>
        /// <param name="action"> is of type <see cref="StandardActionId.Close" />.</param>
        public override void InvokeStandardAction(StandardActionId action)
        {
            // The action area is disabled for every standard action, not only for Close.
            SetActionarea(false, false, false);
            if (action == StandardActionId.Close)
            {
                // This counter also ends the checker loops once it reaches 5.
                NumRequestedClosings++;
                // Wait until communication is finished
                if (!_forceCloseOperations.Any())
                {
                    // A close already requested with nothing pending returns without starting
                    // another DoClose.
                    if (_closeRequest)
                    {
                        return;
                    }
                    DoClose();
                }
                else
                {
                    // Requests are still pending, so the close runs from a response handler
                    // through DoCloseIfNecessary.
                    _doCallCloseWhenFinish = true;
                }
            }
        }

        /// <summary>
        /// Called at the end of every read and write response path.
        /// </summary>
        private void DoCloseIfNecessary()
        {
            if (_doCallCloseWhenFinish)
            {
                DoClose();
            }
        }

        /// <summary>
        /// Close is allowed by the UI, but communications are still running. Asks synchronized again, if all communications are finished.
        /// Since we are in a different thread, CleanResources must be queued again.
        /// </summary>
        private void CloseAllowed(string invokeId, bool forceClose)
        {
            // forceClose means the response for invokeId has arrived: its checker is removed,
            // cancelled, waited for and disposed. An id with no entry does nothing in this branch,
            // and failures are only logged.
            if (forceClose)
            {
                if (_forceCloseOperations.TryGetValue(invokeId, out DtmOperation op))
                {
                    _forceCloseOperations.Remove(invokeId);
                    try
                    {
                        op.Cancel();
                    }
                    catch (Exception ioe)
                    {
                        Log.Warn("Can't cancel close-operation " + invokeId, ioe);
                    }
                    try
                    {
                        // Wait returns once the checker loop sees the cancellation, within about
                        // one 10 ms sleep.
                        op.Wait();
                        op.Dispose();
                    }
                    catch (Exception ioe)
                    {
                        Log.Warn("Can't dispose close-operation " + invokeId, ioe);
                    }
                }
            }
            else
            {

                // run the whole stuff in an operation, so that if no answer is sent by the ui
                // a global timeout will be reached anyway.
                // The checker runs in the background, so the caller is not held up while it waits
                var checker = new DtmOperation("BrarivikOperation.Close " + invokeId, delegate(DtmOperationContext content,
                    DtmOperationCancellationToken cancelToken)
                {
                    // The loop ends on cancellation, once NumRequestedClosings reaches 5, or after
                    // MAX_TIME_OUT passes. A timeout is only logged; the entry stays in
                    // _forceCloseOperations until the response removes it.
                    int cnt = 0;
                    while (!cancelToken.IsCancellationRequested
                           && NumRequestedClosings < 5
                           && cnt < MAX_TIME_OUT)
                    {
                        System.Threading.Thread.Sleep(10);
                        cnt++;
                    }
                    if (cnt >= MAX_TIME_OUT) Log.Info("Timeout in CloseAllowed");
                });
                // Dictionary.Add throws ArgumentException if a checker with this invoke id is
                // still present, and that exception is not caught here.
                _forceCloseOperations.Add(invokeId, checker);
                
                // A start failure is only logged, and the entry added above stays in the table.
                try
                {
                    // The operation is started asynchronously on a separate thread, so the
                    // checker waits without blocking the caller until the response cancels it.
                    GuiComponent.DtmOperation.Start("BrarivikOperation " + invokeId, checker,
                        DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.SeparatedThread);
                }
                catch (Exception ex)
                {
                    Log.Error("An error occurred during DtmOperation " + invokeId, ex);
                }
            }
            // call cleanup since close waits

            if (_closeRequest)
            {
                // After a close request, every call disposes the module; DisposeDataModel skips a
                // module that is already disposed.
                DisposeDataModel();
            }

            if (_closeRequest && forceClose)
            {
                // Queued on the dispatcher, because response handling and UI disposal must not
                // overlap; it still does nothing while other checkers remain.
                DispatchCall(CleanResources);
            }
        }

        /// <summary>
        /// Can be called repeatedly, because the IsDisposed check turns later calls into no-ops.
        /// </summary>
        private void DisposeDataModel()
        {
            // Avoid errors!
            if (_module.IsDisposed) return;

            _module.Dispose();
            Log.Debug("Cleanup data model...");
        }

        /// <summary>
        /// Raised when the data container received a class of type DtmEventMessage.
        /// </summary>
        public event EventHandler<DtmEventMessageArgs> CustomDtmEventMessageArrived;

        /// <summary>
        /// Empty when there is no module or the query returns no row; passed to
        /// SetupPreliminaryVersion in CallbackLoadModel.
        /// </summary>
        private string UpgradeCode
        {
            get
            {
                if (this._module == null)
                    return string.Empty;               
                Brarivik.Model.DataModel.DaoWrapper.Recordset recordset = this._module.mDB.Execute(ContainerControl.GET_UPGRADE_CODE_QUERY, new object[0]);
                if (recordset.EOF)
                    return string.Empty;
                return recordset.Fields["Value"].ToString();
            }
        }

        /// <summary>
        /// .Ctor
        /// </summary>
        public ContainerControl(IPluginControl pluginControl)
        {
            // The plug-in receives a toolbar manager over DtmControl and a communication object
            // built on this control before the data model exists.
            InitializeComponent();
            _pluginControl = pluginControl;
            var toolbarManager = new ToolbarManager(DtmControl);
            _pluginControl.ToolbarManager = toolbarManager;
            _pluginControl.Communication = new ContainerCommunication(this);
            _module = new CBase_Module();
            _readInvokeIDs = new Dictionary<string, Action<ParameterList>>();
            _writeInvokeIDs = new Dictionary<string, Action<ParameterList>>();
            // Holds one empty entry, so the header is never null before the header reply arrives.
            _communicationLogHeader = new[] { string.Empty };

            InitializeUiWithBrarivikTheme();
        }

        /// <summary>
        /// Raises the <see cref="CustomDtmEventMessageArrived"/> event.
        /// </summary>
        /// <param name="ma">A <see cref="DtmEventMessageArgs"/> that contains the event data.</param>
        protected virtual void OnCustomDtmEventMessageArrived(DtmEventMessageArgs ma)
        {
            // Nothing is raised when there are no subscribers.
            CustomDtmEventMessageArrived?.Invoke(this, ma);
        }

        /// <summary>
        /// Registers an action to listen for events.
        /// </summary>
        /// <param name="eventListenerAction"></param>
        public void RegisterDtmEventListenerAction (Action<DtmEventMessage> eventListenerAction)
        {
            // Only one listener is held, and a new registration replaces the previous one.
            _onDtmCommunicationLogEventAction = eventListenerAction;
        }

        /// <summary>
        /// Registers an action to listen for events.
        /// </summary>
        /// <param name="eventListenerAction"></param>
        public void RegisterDtmEventHeaderListenerAction(Action<DtmEventMessage> eventListenerAction)
        {
            // Only one listener is held. CallbackLoadModel requests the header only if this was
            // registered before the model loads.
            _onDtmCommunicationLogEventHeaderAction = eventListenerAction;
        }

        /// <summary>
        /// Starts the load chain: SendLoadDataMessage, then LoadDataModel, then CallbackLoadModel
        /// on the main thread.
        /// </summary>
        private void WpfFunction_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var operation = new DtmOperation("SendLoadDataMessage", SendLoadDataMessage);
            GuiComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.MainThread);
        }
        private void SendLoadDataMessage(DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
        {
            var messages = new FdtList<DtmRequestMessage>
            {
                new DatasetLoadRequestMessage()
            };
            // The cancellation token is passed as async state so LoadDataModel can check it.
            DtmUiMessaging.BeginSendMessages(messages, null, LoadDataModel, cancellationToken);
        }

        /// <summary>
        /// On a failed or wrong-typed response this logs and returns, and the data model is never
        /// loaded.
        /// </summary>
        private void LoadDataModel(IAsyncResult handle)
        {
            try
            {
                var response = DtmUiMessaging.EndSendMessages(handle).FirstOrDefault() as DatasetLoadResponseMessage;
                if (null != response)
                {
                    _pathToDtm = response.PathDtm;
                    _dataContainer = response.VarialbleContainer;
                }
                else
                {
                    GuiComponent.Logger.LogError(this, "InvalidMessageTypeMessage in LoadDataModel");
                    return;
                }
            }
            catch (Exception ex)
            {
                GuiComponent.Logger.LogError(this, ex, ex.Message);
                return;
            }
            // The model load is skipped when the token is missing or cancellation was requested.
            var token = handle.AsyncState as DtmOperationCancellationToken;
            if (token != null && token.IsCancellationRequested == false)
            {
                var operation = new DtmOperation("CallbackLoadModel", CallbackLoadModel);
                GuiComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.MainThread);
            }
        }

        /// <summary>
        /// This method is called when the frame is closed,
        /// e.g. by pressing 'X', or if <see cref="FunctionCloseAllowed"/> returns true.
        /// </summary>
        public override void OnDtmFunctionClose(ProgressCallback sender, object asyncObj)
        {
            // Marks the close and queues cleanup. While checkers are pending CleanResources does
            // nothing, and later responses queue it again through CloseAllowed.
            _closeRequest = true;
            DispatchCall(CleanResources);
        }

        private void DoClose()
        {
            // Runs the base close synchronously, not the override, so NumRequestedClosings and the
            // pending check are not applied again.
            var operation = new DtmOperation("InvokeStandardAction", delegate(DtmOperationContext context)
            {
                base.InvokeStandardAction(StandardActionId.Close);
            });
            GuiComponent.DtmOperation.Start("InvokeStandardActions", operation, DtmOperationExecutionType.Synchronous, default(DtmOperationThreadType));
        }

        /// <summary>
        /// This method is called to clean up Ui resources.
        /// </summary>
        private void CleanResources()
        {
            // Held back while any checker is pending; a later forced CloseAllowed queues it again.
            if (_forceCloseOperations.Any())
            {
                return;
            }
            Log.Debug("Cleaning up UI resources and unloading data model...");
            DtmControl.Dispose();
            try
            {
                // Dispose failures are logged; this can run after DisposeDataModel has already
                // disposed the module.
                _module.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error("Data model already null!", ex);
            }
            finally
            {
                Log.Info("Cleaned up UI resources.");
            }
        }

        /// <summary>
        /// This method is called when a Dtm First Function is initialized.
        /// </summary>
        /// <remarks> Gets the root path of dtm.</remarks>
        public override void OnDtmFunctionInit()
        {
            // This root path is later replaced by the path from the dataset load response.
            base.OnDtmFunctionInit();
            _pathToDtm = GuiComponent.DtmRootPath;
        }

        /// <summary>
        /// This method is called when a DTM specific event message arrives.
        /// Dataset updates, environment changes, read/write responses and communication log messages are handled,
        /// all other messages are passed on through <see cref="CustomDtmEventMessageArrived"/>.
        /// </summary>
        /// <param name="message">Base class for specific DTM messages</param>
        public override void OnDtmSpecificEventOccurred(DtmEventMessage message)
        {
            try
            {
                // Only dataset updates and read or write responses need an operation on the main
                // thread. Environment changes and log messages are handled on the calling thread.
                DtmOperation operation = null;
                var reloadMessage = message as DatasetUpdateMessage;

                if (null != reloadMessage)
                {
                    // The container is replaced before the reload runs, so the reload applies the
                    // new model data.
                    _dataContainer = reloadMessage.VarialbleContainer;
                    operation = new DtmOperation("CallbackReloadModel", c => { CallbackReloadModel(); });
                }
                else
                {
                    var envMessage = message as EnvironmentEventMessage;
                    if (null != envMessage)
                    {
                        // Adds the key or overwrites its value in the module environment.
                        _module.Spec.Environment[envMessage.Key] = envMessage.Value;
                    }
                    else
                    {
                        var dmrm = message as DataModelResponseMessage;
                        if (null != dmrm)
                        {
                            // The DoWrite flag picks the write or the read handler for the same
                            // message type.
                            operation = dmrm.DoWrite
                                ? new DtmOperation("CallbackWriteResponse", c => { CallbackWriteResponse(dmrm); })
                                : new DtmOperation("CallbackReadResponse", c => { CallbackReadResponse(dmrm); });
                        }
                        else if (message is CommunicationLogEventDataMessage)
                        {
                            _onDtmCommunicationLogEventAction?.Invoke(message);
                        }
                        else if (message is CommunicationLogEventHeaderMessage)
                        {
                            _onDtmCommunicationLogEventHeaderAction?.Invoke(message);
                        }
                        else
                        {
                            OnCustomDtmEventMessageArrived(new DtmEventMessageArgs { DtmEventMessage = message });
                        }
                    }
                }

                // Messages handled inline leave no operation to start.
                if (operation == null)
                    return;
                GuiComponent.DtmOperation.Start(operation, DtmOperationExecutionType.Asynchronous, DtmOperationThreadType.MainThread);
            }
            catch (Exception ex)
            {
                // Any exception is logged by its message only and not passed on.
                Log.Error(ex.Message);
            }
        }

        private void CallbackReadResponse(DataModelResponseMessage response)
        {
            // During a close only the checker is released and the close possibly run. The callback
            // is not called, and the id stays in the table.
            if (_closeRequest)
            {
                // release resources
                if (response != null)
                {
                    CloseAllowed(response.InvokeId, true);
                }
                DoCloseIfNecessary();
                return;
            }

            if (response != null)
            {
                // An unknown or already handled invoke id is ignored.
                if (!_readInvokeIDs.TryGetValue(response.InvokeId, out Action<ParameterList> callback))
                {
                    return;
                }
                _readInvokeIDs.Remove(response.InvokeId);
                // The checker is released before the callback runs.
                CloseAllowed(response.InvokeId, true);
                // Only the exact status "SUCCESS" counts; anything else goes to the error path.
                if (response.Status == "SUCCESS")
                {
                    foreach (var keyValuePair in response.mData.Kvp)
                    {
                        var parameter = _module.GetParameter(keyValuePair.Key);
                        // The value is written and then read back. If the read-back differs from
                        // the received value, an error is logged and the loop goes on.
                        parameter.realvalueForStorage = keyValuePair.Value;
                        if (parameter.realvalueForStorage != keyValuePair.Value)
                        {
                            Log.Error("Datapoint: '" + keyValuePair.Key + "': Unable to transfer value (" +
                                                    keyValuePair.Value  + ") into data model!");
                        }
                    }

                    // The result holds the model parameters themselves, so it shows the values as
                    // stored, carrying the invoke id.
                    var result =
                        new ParameterList(
                            response.mData.Kvp.Select(x => _module.GetParameter(x.Key)),
                            response.InvokeId);
                    callback(result);
                }
                else
                {
                    // The caller receives null on failure, and the flag stays cleared until
                    // OnOnlineStateChanged sets it again.
                    callback(null);
                    _communicationAllowed = false;
                    Log.Error(
                        "An error occurred during reading data! " + response.ErrorDescription);
                    ShowFrameUiError(response.ErrorDescription);
                }

                // Release Resources
                CloseAllowed(response.InvokeId, true);
                // A deferred close runs only after the callback has been invoked.
                DoCloseIfNecessary();
            }
            else
            {
                Log.Error("An error occurred during reading data! The read response object is not initialized!");
                DoCloseIfNecessary();
            }
        }

        private void CallbackWriteResponse(DataModelResponseMessage response)
        {
            // for closure cancel
            if (_closeRequest)
            {
                // release resources
                if (response != null)
                {
                    CloseAllowed(response.InvokeId, true);
                }
                DoCloseIfNecessary();
                return;
            }

            if (response != null)
            {
                // An unknown or already handled invoke id is ignored.
                if (!_writeInvokeIDs.TryGetValue(response.InvokeId, out Action<ParameterList> callback))
                {
                    return;
                }

                _writeInvokeIDs.Remove(response.InvokeId);
                CloseAllowed(response.InvokeId, true);
                // As in the read path, the deferred close runs only after the write callback
                // is invoked.

                if (response.Status == "SUCCESS")
                {
                    // Unlike the read result, this list is built without the invoke id.
                    var result =
                        new ParameterList(
                            response.mData.Kvp.Select(x => _module.GetParameter(x.Key))
                        );

                    callback(result);
                }
                else
                {
                    // The caller receives null on failure and the error is shown in the frame.
                    callback(null);
                    Log.Error("An error occurred while writing data! " + response.ErrorDescription);
                    _communicationAllowed = false;
                    ShowFrameUiError(response.ErrorDescription);
                }

                // Release Resources
                CloseAllowed(response.InvokeId, true);
                DoCloseIfNecessary();
            }
            else
            {
                Log.Error("An error occurred during reading data! The write response object is not initialized!");
                DoCloseIfNecessary();
            }
        }


        /// <summary>
        /// Runs on the main thread after the dataset load. Closing or cancellation skips it, so the
        /// module is never loaded.
        /// </summary>
        private void CallbackLoadModel(DtmOperationContext context,
            DtmOperationCancellationToken cancellationToken)
        {
            if (_closeRequest || cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // the device description GetLanguage()
            int cultureInfoLcid = System.Threading.Thread.CurrentThread.CurrentUICulture.Parent.CompareInfo.LCID;
            // Database path = DTM root + RESOURCE_PATH + database file name.
            _module.SetSourcePath(_pathToDtm + RESOURCE_PATH + _dataContainer.DatabaseFile);

            // now load the database
            _module.Load(_dataContainer.ModuleType, "", "", true);
            // Only a parent UI culture LCID of 7 is passed through; any other value becomes 9. For
            // example, parent LCID 12 gives language 9.
            _module.SetLanguage(cultureInfoLcid == 7 ? cultureInfoLcid : 9);

            // Model data is applied and checked before the control is bound to the module.
            CallbackReloadModel();

            // generic control
            DtmControl.SetContext(EDtmControlContext.StaticControl);
            // The control gets the DTM root and its CommonResource subfolder.
            DtmControl.Initialize(_pathToDtm,
                Path.Combine(_pathToDtm, COMMON_RESOURCE));
            DtmControl.Module = _module;

            // and a panel for the config parameters
            _module.OnParameterValueChanged += Module_OnParameterValueChanged;
            _module.OnParameterValueChangedBySpec += Module_OnParameterValueChangedBySpec;
            // Builds the parameter container with CommonButtonHandler as the toolbar command
            // callback.
            DtmControl.BuildContainer(_pluginControl, "PARA", CommonButtonHandler, 0, eParameterKind.eParmAll);
            DtmControl.DisplayContextString = _pluginControl.Title;

            // communication log header
            if (_onDtmCommunicationLogEventHeaderAction != null)
            {
                // The header is requested only when a header listener was registered before this
                // point.
                var messages = new FdtList<DtmRequestMessage>
                {
                    new GenericRequestMessage("", "GetCommunicationLogHeader", "")
                };
                DtmUiMessaging.BeginSendMessages(messages, null, GetCommunicationLogHeader, cancellationToken);
            }

            // Any release value other than "release" marks the control as preliminary.
            this.SetupPreliminaryVersion(this.UpgradeCode,
                (release, version) => this.DtmControl.SetPreliminaryVersion(release != "release", version));
        }

        /// <summary>
        /// Stores the communication log header sent by the ui.
        /// </summary>
        private void GetCommunicationLogHeader(IAsyncResult ar)
        {
            // The header is stored only for a GenericResponseMessage answering this action; a null
            // reply list is ignored.
            if (DtmUiMessaging.EndSendMessages(ar)?.FirstOrDefault() is GenericResponseMessage responseMessage &&
                responseMessage.Aktion == "GetCommunicationLogHeader")
            {
                _communicationLogHeader = responseMessage.Value.Split(';');
            }
        }

        /// <summary>
        /// Commands that are not UiToolbarCommand are ignored, and so are command actions other
        /// than the two below.
        /// </summary>
        private void CommonButtonHandler(object command)
        {
            if (!(command is UiToolbarCommand button))
            {
                return;
            }

            switch (button.CommandAction)
            {
                case ECommandAction.HelpHandler:
                    StartProcess(Path.Combine(_module.Gui.deviceHelpFile));
                    break;
                case ECommandAction.OpenManual:
                    // Builds the manual path from the DTM root, DTM_HELP_PATH and the file name
                    // with the module language inserted.
                    StartProcess(Path.Combine(_pathToDtm + DTM_HELP_PATH + DTM_HELP_FILE_NAME.Replace("{0}", _module.GetLanguage().ToString())));
                    break;
                default:
                    // do nothing
                    break;
            }
        }

        /// <summary>
        /// Opens a path with Process; a path that does not exist returns silently.
        /// </summary>
        private void StartProcess(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }

            FileAttributes attr = File.GetAttributes(path);

            if (attr.HasFlag(FileAttributes.Directory))
            {
                var myFolder = new DirectoryInfo(path);
                if (!myFolder.Exists)
                {
                    System.Windows.MessageBox.Show(path ?? "", "Directory not found", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }

                // Disposing the Process object releases its handle only and does not end the
                // started program.
                using (var process = new Process())
                {
                    process.StartInfo.FileName = myFolder.FullName;
                    process.Start();
                }

            }
            else
            {
                var myFile = new FileInfo(path);
                if (!myFile.Exists)
                {
                    System.Windows.MessageBox.Show(path ?? "", "File not found", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    return;
                }

                using (var process = new Process())
                {
                    process.StartInfo.FileName = myFile.FullName;
                    process.Start();
                }

            }
        }

        /// <summary>
        /// Subscribed in CallbackLoadModel; both this handler and the next take no action.
        /// </summary>
        private void Module_OnParameterValueChangedBySpec(IBase_GuiParameter p)
        {
        }

        private void Module_OnParameterValueChanged(IBase_GuiParameter p)
        {
        }

        /// <summary>
        /// Applies _dataContainer.ModelData to the spec, checks consistency and updates
        /// dependencies, then clears the modified and unknown marks so the applied values start
        /// unmarked. Also run on each DatasetUpdateMessage.
        /// </summary>
        private void CallbackReloadModel()
        {
            if (_closeRequest)
            {
                return;
            }

            // Now let's spec the parameter and get things ready for ui.
            _module.Spec.SetModuleData(eParameterKind.eParmAll, _dataContainer.ModelData, false);
            _module.Spec.CheckConsistency();
            _module.Spec.UpdateDependencies();
            _module.Gui.ClearModified(eParameterKind.eParmAll);
            _module.Gui.ClearUnknown(eParameterKind.eParmAll);
        }

        /// <summary>
        /// Looks the theme up by name, registers it only if absent and applies it to this control.
        /// Failures go to both loggers without stopping construction.
        /// </summary>
        private void InitializeUiWithBrarivikTheme()
        {
            try
            {
                var brarivikTheme = Theme.Themes.ToList().Find(x => x.Name == "BrarivikCI2");
                
                if (brarivikTheme == null)
                {
                    brarivikTheme = new Theme("BrarivikCI2", "DevExpress.Xpf.Themes.BrarivikCI2.v17.2", "Standard Themes", null, null);
                    brarivikTheme.AssemblyName= "DevExpress.Xpf.Themes.BrarivikCI2.v17.2, Version = 17.2.10.0, Culture = neutral, processorArchitecture = MSIL, PublicKeyToken = 2de805bc4838fee9";
                    Theme.RegisterTheme(brarivikTheme);                   
                }
                ThemeManager.SetTheme(this, brarivikTheme);                
            }
            catch (Exception ex)
            {
                GuiComponent?.Logger.LogError(this, ex, ex.Message);
                Log.Error(ex.Message);
            }
        }
    }
}
