using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using log4net;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    /// <summary>
    /// The CommunicationController interface defines an abstraction to control
    /// the communication processing of an DTM.
    /// Processing includes the sequential processing of complex communication jobs.
    /// E.g. after restarting a device it needs some time till it works again.
    /// In such cases all following communications must wait till the restart operation finished.
    /// The class offers methods to control the device connectivity.
    /// </summary>
    public abstract class CommunicationController : ICommunicationController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CommunicationController));

        // async operation to schedule DeviceTypeCheck requests
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed",
            Justification = "Reviewed. Suppression is OK here.")]
        private DtmOperation _deviceTypeCheckOperation;

        // parent channel connect operation
        private IAsyncResult _parentConnectOperationHandle;

        // async operation for the StopCommunication method
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed",
            Justification = "Reviewed. Suppression is OK here.")]
        private ManualDtmOperation _stopCommunicationOperation;
        private Action _pendingFinishStopCommunication;

        private bool _communicationAllowed;
        private bool _disconnectInProgress;
        private bool _connectionStarted;
        private bool _connectInProgress;
        private readonly object _syncObject;

        private DeviceModel DeviceModel { get; set; }

        /// <summary>
        /// Returns the device model to which the communication controller belongs to.
        /// </summary>
        protected DeviceModel GetDeviceModel()
        {
            return DeviceModel;
        }

        /// <summary>
        /// Returns the DtmComponent to which the communication controller belongs to.
        /// </summary>
        protected IDtmComponent DtmComponent { get; private set; }

        /// <summary>
        /// Get the DTM logger interface
        /// </summary>
        protected IDtmLogger Logger
        {
            get
            {
                return DtmComponent.Logger;
            }
        }

        /// <summary>
        /// Gets the parent communication channel or <c>null</c> if none.
        /// </summary>
        protected IParentCommunicationChannel ParentChannel
        {
            get
            {
                return DtmComponent.ParentCommunicationChannel;
            }
        }

        /// <summary>
        /// Configures the communication processing of the parent channel.
        /// The default implementation enables sequential communication.
        /// </summary>
        protected virtual void ConfigureCummunicationProcessing()
        {
            // The parent channel processes this DTM's transactions one after another, so a
            // follow-up job waits for an operation such as a device restart.
            ParentChannel.UseSequentialCommunication = true;
        }

        /// <summary>
        /// readonly sync object
        /// </summary>
        protected object SyncObject
        {
            get
            {
                return _syncObject;
            }
        }

        /// <summary>
        /// See <see cref="ICommunicationController.AbortPendingTransactionsOnDisconnect"/>
        /// </summary>
        public bool AbortPendingTransactionsOnDisconnect { set; get; }

        /// <summary>
        /// Returns true, if communication via this controller is allowed and access is not locked due to
        /// running online functions or stop mode.
        /// </summary>
        protected internal bool CommunicationAllowed
        {
            get
            {
                // Monitor locks are reentrant, so this getter can be used inside blocks that
                // already hold SyncObject, as ConnectionStatus and StartCommunication do.
                lock (SyncObject)
                {
                    return _communicationAllowed;
                }
            }
            private set
            {
                lock (SyncObject)
                {
                    _communicationAllowed = value;
                }
            }
        }


        /// <summary>
        /// Returns true, if diconnect in progress.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1719:ParameterNamesShouldNotMatchMemberNames", MessageId = "0#",
             Justification = "Reviewed . Suppression is OK here.")]
        protected bool DisconnectInProgress
        {
            get
            {
                lock (SyncObject)
                {
                    return _disconnectInProgress;
                }
            }
        }

        /// <summary>
        /// Returns true, if connection shall be established with <see cref="Connect"/>.
        /// </summary>
        protected bool ConnectionStarted
        {
            get
            {
                lock (SyncObject)
                {
                    return _connectionStarted;
                }
            }
        }

        /// <summary>
        /// Returns true, if connect in progress.
        /// </summary>
        protected bool ConnectInProgress
        {
            get
            {
                lock (SyncObject)
                {
                    return _connectInProgress;
                }
            }
        }

        /// <summary>
        /// Returns true, if dtm is online. IsOnline returns true, if ConnectionStarted==true and DisconnectInProgress==false independent of ConnectMode.
        /// </summary>
        protected internal bool IsOnline
        {
            get
            {
                lock (SyncObject)
                {
                    // _connectionStarted is set only after EndConnect succeeds, so IsOnline stays
                    // false while a connect is in progress.
                    return _connectionStarted && !_disconnectInProgress;
                }
            }
        }

        /// <summary>
        /// Gets a description string of the communication state for debugging purposes.
        /// </summary>
        /// <returns>returns a description string of the communication state for debugging purposes</returns>
        public virtual string GetCommunicationState()
        {
            lock (_syncObject)
            {
                return String.Format("CommunicationController State: communicationAllowed={0}, connectionStarted={1}, disconnectInProgress={2}, connectInProgress={3}",
                    _communicationAllowed, _connectionStarted, _disconnectInProgress, _connectInProgress);
            }
        }

        /// <summary>
        /// Get the device connection status
        /// </summary>
        /// <value>
        /// The internal state of the CommunicationController object.
        /// </value>
        public CommunicationControllerState ConnectionStatus
        {
            get
            {
                lock (_syncObject)
                {
                    // The order of the checks sets precedence: not allowed beats connecting, and
                    // connecting beats disconnecting. For example, allowed, not connected and idle
                    // gives CommunicationAllowed.
                    if (!CommunicationAllowed)
                        return CommunicationControllerState.CommunicationNotAllowed;
                    if (ConnectInProgress)
                        return CommunicationControllerState.Connecting;
                    if (DisconnectInProgress)
                        return CommunicationControllerState.Disconnecting;
                    return ConnectionStarted ? CommunicationControllerState.Connected : CommunicationControllerState.CommunicationAllowed;
                }
            }
        }

        protected ConnectMode ConnectMode { get; private set; }

        /// <summary>
        /// Flag is true, if the communication controller needs a connect to start communication.
        /// This is used for the <see cref="StartCommunication"/> method.
        /// <para>
        /// E.g. IoDD supports always online communication and so must call <see cref="Connect"/> on startup.
        /// </para>
        /// <para>
        /// Override this property for DTM implementation which is always online by default.
        /// </para>
        /// </summary>
        protected virtual bool IsConnectNeedeOnStartCommunication
        {
            get
            {
                DeviceModel.HasRunningOnlineFunctions();
                return ConnectMode == ConnectMode.OnlineAlways;
            }
        }

        /// <summary>
        /// Returns true, if the DTM can establish a connection to the connection partner.
        /// </summary>
        public bool CanConnect
        {
            get
            {
                lock (SyncObject)
                {
                    // Required to connect to parent channel in all conditions except when:
                    // -> communication is not allowed (DTM is in default state) or
                    // -> connection state is valid (connection is already available) or
                    // -> the connection process is in progress or disconnecting.
                    if (_communicationAllowed && !_connectInProgress && !_connectionStarted && !_disconnectInProgress)
                        return true;
                    else
                        return false;
                }
            }
        }

        /// <summary>
        /// Returns true, if the DTM can disconnect.
        /// </summary>
        public bool CanDisconnect
        {
            get
            {
                lock (SyncObject)
                {
                    // Required to disconnect from parent channel in case connection state is valid,
                    // all other cases are covered in <see cref="CanStopCommunication"/>
                    // -> communication is allowed and
                    // -> connection is available and
                    // -> connection process is not in progress and
                    // -> disconnecting order is not set.
                    if (_communicationAllowed && _connectionStarted && !_connectInProgress && !_disconnectInProgress)
                        return true;
                    else
                        return false;
                }
            }
        }

        /// <summary>
        /// Checks if actions can be taken on a DTM based on on the state of the communication module
        /// </summary>
        /// <value>
        /// true if the DTM is in a state in which can stop communication, false otherwise
        /// </value>
        protected bool CanStopCommunication
        {
            get
            {
                // Same condition as CanConnect: allowed and idle without a connection.
                lock (SyncObject)
                {
                    // To be able to stop the communication of DTM the following conditions must be met:
                    // -> communication with DTM is allowed
                    // -> connection state is not valid
                    // -> the connection (parent channel connect) process must not be running
                    // -> the disconnect process must not be running
                    if (_communicationAllowed && !_connectionStarted && !_connectInProgress && !_disconnectInProgress)
                        return true;
                    else
                        return false;
                }
            }
        }

        /// <summary>
        /// Perform a DeviceTypeCheck on communication channel.
        /// <para>Change the implementation in sub classes in order to check the device type.</para>
        /// The default implementation returns NotSupported.
        /// </summary>
        /// <param name="cancellationToken">The <see cref="DtmOperationCancellationToken"/> instance</param>
        /// <returns><see cref="DeviceTypeCheckResult"/></returns>
        protected virtual DeviceTypeCheckResult DeviceTypeCheck(DtmOperationCancellationToken cancellationToken)
        {
            // Note:
            //   The default implementation does not check the device type.
            return DeviceTypeCheckResult.NotSupported;
        }

        /// <summary>
        /// Stop the started DeviceTypeCheck.
        /// </summary>
        protected void CancelDeviceTypeCheck()
        {
            Logger.LogVerbose(this, "CancelDeviceTypeCheck...");
            // The field is read once into a local because the operation body clears it from
            // another thread when it finishes.
            var operation = _deviceTypeCheckOperation;
            if (operation != null && !operation.IsCompleted)
            {
                try
                {
                    // Cancel can race with the operation completing on its own, and the
                    // cancel-failed exception from that race is swallowed.
                    operation.Cancel();
                }
                catch (FdtCancelFailedException)
                {
                    // overtake operation already terminated
                }
            }
        }

        /// <summary>
        /// Request a new DeviceTypeCheck on channel.
        /// The operation calls the <see cref="DeviceTypeCheck"/> method to do the check.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
             Justification = "Reviewed. Suppression is OK here.")]
        protected void RequestDeviceTypeCheck()
        {
            var operation = new DtmOperation("CommunicationController.DeviceTypeCheck", (context, cancellationToken) =>
            {
                Logger.LogVerbose(this, "BeginDeviceTypeCheck... (--> async call DeviceTypeCheck)");
                // Starts as MatchNotFound, so an exception from DeviceTypeCheck leaves online functions
                // disabled and leads to the disconnect below.
                var result = DeviceTypeCheckResult.MatchNotFound;
                try
                {
                    result = DeviceTypeCheck(cancellationToken);
                }
                catch (Exception ex)
                {
                    Logger.LogError(this, ex, "DeviceTypeCheck failed.");
                }
                try
                {
                    ParentChannel.Communication.SetDeviceTypeCheckResult(result);
                    DeviceModel.EnableOnlineFunctions(result == Fdt.Dtm.DeviceTypeCheckResult.MatchFound, string.Empty);
                    // Any result other than MatchFound disconnects, including NotSupported from
                    // the default implementation. The disconnect is not forced, so Disconnect acts
                    // on it only in OnlineOnDemand mode.
                    if (result != Fdt.Dtm.DeviceTypeCheckResult.MatchFound)
                    {
                        // device type check failed => disconnect from parent channel
                        Disconnect(false, false);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(this, ex, "Set DeviceTypeCheck result failed.");
                }
                finally
                {
                    // Clearing the field in finally lets the next RequestDeviceTypeCheck start a
                    // new check, even when setting the result or disconnecting threw.
                    Interlocked.Exchange(ref _deviceTypeCheckOperation, null);
                }
            });
            // The operation starts only if no other check is registered. A request made while a
            // check is still running is dropped, so at most one device type check runs at a time.
            if (Interlocked.CompareExchange(ref _deviceTypeCheckOperation, operation, null) == null)
            {
                DtmComponent.DtmOperation.Start(operation, Fdt.Dtm.CommonComponent.Contract.DtmOperations.DtmOperationExecutionType.Concurrent);
            }
        }

        protected CommunicationController(IDtmComponent dtmComponent, DeviceModel deviceModel)
        {
            DtmComponent = dtmComponent ?? throw new ArgumentNullException("dtmComponent");
            DeviceModel = deviceModel ?? throw new ArgumentNullException("deviceModel");
            // Guid.Empty means there is no parent channel connection.
            CommunicationReference = Guid.Empty;
            AbortPendingTransactionsOnDisconnect = false;

            _deviceTypeCheckOperation = null;
            _parentConnectOperationHandle = null;
            _stopCommunicationOperation = null;
            _pendingFinishStopCommunication = null;

            _communicationAllowed = false;
            _disconnectInProgress = false;
            _connectionStarted = false;
            _connectInProgress = false;

            _syncObject = new object();
        }

        #region public methods used by DTM Host

        void ICommunicationController.StartCommunication(Fdt.Dtm.ConnectMode onlineConnectMode)
        {
            Logger.LogVerbose(this, "StartCommunication... (ConnectMode={0})", onlineConnectMode);
            // The parent channel is configured before StartCommunication, so the setting is in
            // place for the first connect.
            ConfigureCummunicationProcessing();
            StartCommunication(onlineConnectMode);
        }

        /// <summary>
        /// See <see cref="ICommunicationController.BeginStopCommunication"/>
        /// </summary>
        public IAsyncResult BeginStopCommunication(ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            Logger.LogVerbose(this, "BeginStopCommunication... (--> async call StopCommunication) [Parallel]");
            var operation = new ManualDtmOperation("CommunicationController.StopCommunication", (currentOperation) =>
            {
                // StopCommunication gets FinishStopCommunication instead of completing here,
                // because the stop may finish later in the disconnect or connect callback.
                StopCommunication(progress, FinishStopCommunication);
            }, callback, asyncState);
            // Only one stop operation can be registered. A second call while one is pending throws
            // before its operation is started.
            if (Interlocked.CompareExchange(ref _stopCommunicationOperation, operation, null) != null)
            {
                throw new FdtOperationFailedException("The BeginStopCommunication is already running.");
            }
            DtmComponent.DtmOperation.Start(operation, Fdt.Dtm.CommonComponent.Contract.DtmOperations.DtmOperationExecutionType.Concurrent);
            return operation;
        }

        private void FinishStopCommunication()
        {
            var operation = _stopCommunicationOperation;
            // The compare-exchange makes completion happen once. If two paths call this action,
            // only the one that clears the field resets CommunicationAllowed and completes the
            // operation.
            if (operation != null && Interlocked.CompareExchange(ref _stopCommunicationOperation, null, operation) != null)
            {
                // CommunicationAllowed is reset before SetCompleted, so a caller woken by
                // completion already sees the stopped state.
                CommunicationAllowed = false;
                operation.SetCompleted();
            }
        }

        /// <summary>
        /// See <see cref="ICommunicationController.EndStopCommunication"/>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
                     Justification = "Reviewed. Suppression is OK here.")]
        public void EndStopCommunication(IAsyncResult asyncResult)
        {
            Logger.LogVerbose(this, "EndStopCommunication... (<-- async call StopCommunication)");
            if (asyncResult == null)
            {
                throw new ArgumentNullException("asyncResult");
            }
            // The handle must be the object returned by BeginStopCommunication, or the cast fails.
            // Dispose runs even when Wait throws.
            DtmOperation operation = (DtmOperation)asyncResult;
            try
            {
                operation.Wait();
            }
            finally
            {
                operation.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Allows the communication and connects to the parent channel if a connect is needed on start.
        /// </summary>
        /// <param name="onlineConnectMode">The connect mode requested by the DTM Host.</param>
        protected virtual void StartCommunication(Fdt.Dtm.ConnectMode onlineConnectMode)
        {
            Logger.LogVerbose(this, "StartCommunication...  ConnectMode = {0} ({1})", onlineConnectMode, GetCommunicationState());
            // ConnectMode is stored before the state check, so a rejected second call still
            // overwrites it.
            ConnectMode = onlineConnectMode;
            lock (_syncObject)
            {
                // Check and set happen under one lock, so two concurrent StartCommunication calls
                // cannot both pass.
                if (CommunicationAllowed)
                {
                    throw new FdtOperationFailedException("Failed to perform StartCommunication. The DTM is already in CommunicationAllowed state.");
                }
                CommunicationAllowed = true;
            }
            // Online functions are published with IsOnline, which is false here unless a
            // connection already exists.
            DeviceModel.EnableOnlineFunctions(IsOnline, string.Empty);
            if (IsConnectNeedeOnStartCommunication)
            {
                try
                {
                    // The connect is asynchronous and completes in its callback. Only failures
                    // thrown while starting it are logged and rethrown here.
                    Connect(false);
                }
                catch (Exception ex)
                {
                    log.Error("Failed to establish connection to parent channel: " + ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Stops the communication. The given finish action is called as soon as the parent channel is disconnected.
        /// </summary>
        /// <param name="progress">The progress callback.</param>
        /// <param name="finishStopCommunication">Action to complete the stop communication operation.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Reviewed. Suppression is OK here.")]
        protected virtual void StopCommunication(ProgressCallback progress, Action finishStopCommunication)
        {
            Logger.LogVerbose(this, "StopCommunication... ({0})", GetCommunicationState());
            // A stop is only valid after StartCommunication has allowed communication.
            if (!CommunicationAllowed)
            {
                throw new FdtOperationFailedException("Failed to perform StopCommunication. The DTM is already in Running state.");
            }
            lock (_syncObject)
            {
                if (_pendingFinishStopCommunication != null)
                {
                    throw new FdtOperationFailedException("The stop communication is already running.");
                }
                // The finish action is stored before choosing how to stop. Whichever path later
                // finds CanStopCommunication true takes it and runs it.
                _pendingFinishStopCommunication = finishStopCommunication;
                // While a connect is running, nothing is disconnected now. The connect callback
                // sees the pending action and calls Disconnect itself.
                if (_connectInProgress)
                {
                    // the connect callback disconnects due to the pending stop communication
                    return;
                }
            }
            // If neither branch applies, for example while a disconnect is already running, the
            // action stays pending for that disconnect's callback.
            if (CanDisconnect)
            {
                // Pending transactions are aborted on this disconnect because communication is
                // being stopped.
                AbortPendingTransactionsOnDisconnect = true;
                try
                {
                    // The disconnect is forced, so it also happens in OnlineAlways mode. The
                    // finish action then runs in the disconnect callback.
                    Disconnect(true, false);
                }
                catch (Exception ex)
                {
                    log.Error("Failed to close connection to parent channel: " + ex);
                    throw;
                }
            }
            else if (CanStopCommunication)
            {
                // Not connected and nothing in progress, so the pending action is cleared and the
                // stop finishes at once.
                lock (_syncObject)
                {
                    _pendingFinishStopCommunication = null;
                }
                finishStopCommunication();
                DeviceModel.DisableOnlineFunctions(string.Empty);
            }
        }

        /// <summary>
        /// Gets the communication reference of the parent channel connection or <see cref="Guid.Empty"/> if not connected.
        /// </summary>
        public Guid CommunicationReference { private set; get; }


        /// <summary>
        /// Connect to parent channel.
        /// </summary>
        /// <param name="synchronously">If true the method waits till parent channel connection done.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Reviewed. Suppression is OK here.")]
        public void Connect(bool synchronously = false)
        {
            Logger.LogVerbose(this, "Connect - BeginConnect to parent channel ({0})", GetCommunicationState());
            lock (_syncObject)
            {
                // Check and flag set share one lock, so concurrent Connect calls cannot both begin
                // a connect.
                if (!CanConnect)
                {
                    throw new FdtOperationFailedException("Cannot Connect. The parent channel connection is already in" +
                        " Connecting, Connected or Disconnecting state.");
                }
                _connectInProgress = true;
            }

            var connectCallback = new AsyncCallback(handle =>
            {
                string sError = string.Empty;
                try
                {
                    Logger.LogVerbose(this, "Connect - BeginConnect Callback - call EndConnect to parent channel ({0})", GetCommunicationState());
                    var response = ParentChannel.Communication.EndConnect(handle);
                    // The handle is cleared once the connect has ended, so a later CancelConnect
                    // throws instead of cancelling a finished request.
                    _parentConnectOperationHandle = null;

                    // A null response leaves CommunicationReference at Guid.Empty, which later
                    // skips the device type check.
                    if (response != null)
                    {
                        CommunicationReference = response.CommunicationReference;
                    }
                    lock (_syncObject)
                    {
                        _connectInProgress = false;
                        _connectionStarted = true;
                    }
                    Logger.LogVerbose(this, "Connect - BeginConnect Callback - EndConnect to parent channel finished ({0})", GetCommunicationState());
                }
                catch (FdtOperationCancelledException ex)
                {
                    // On cancellation the exception is rethrown, so the pending-stop handling and
                    // online function update below are skipped, and _connectionStarted keeps its
                    // previous value.
                    sError = "Communication canceled.";
                    lock (_syncObject)
                    {
                        _connectInProgress = false;
                    }
                    Logger.LogError(this, ex, sError + " Connect - BeginConnect Callback - EndConnect to parent channel canceled ({0})", GetCommunicationState());
                    throw;
                }
                catch (Exception ex)
                {
                    // Other failures are only logged and leave the controller disconnected. The
                    // code below still runs and passes this error text to EnableOnlineFunctions.
                    sError = "Communication error.";
                    lock (_syncObject)
                    {
                        _connectInProgress = false;
                        _connectionStarted = false;
                    }
                    _parentConnectOperationHandle = null;
                    log.Error(ex);
                }
                bool hasPendingStopCommunication;
                lock (_syncObject)
                {
                    // A stop requested while connecting is completed here by disconnecting instead
                    // of going online.
                    hasPendingStopCommunication = _pendingFinishStopCommunication != null;
                }
                if(hasPendingStopCommunication)
                {
                    Logger.LogVerbose(this, "Connect - BeginConnect Callback - call Disconnect due to pending StopCommincation ({0})", GetCommunicationState());
                    try
                    {
                        Disconnect(true, false);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Disconnect to parent channel failed! " + ex.ToString());
                        Logger.LogError(this, ex, "Connect - BeginConnect Callback - Disconnect to parent channel failed ({0})", GetCommunicationState());
                    }
                }else
                { 
                    DeviceModel.EnableOnlineFunctions(IsOnline, sError);
                    OnParentChannelConnected();
                    if (CommunicationReference != Guid.Empty)
                    {
                        // The device type check runs only when the parent channel returned a
                        // non-empty communication reference.
                        RequestDeviceTypeCheck();
                    }
                }
            });
            // In synchronous mode no callback is passed to BeginConnect. Instead, the callback
            // body runs on this thread right after and calls EndConnect with the handle.
            _parentConnectOperationHandle = ParentChannel.Communication.BeginConnect(CreateParentChannelConnectRequest(), InternalParentChannelAbortCallback, null,
                synchronously ? null : connectCallback, null);
            if (synchronously)
            {
                connectCallback(_parentConnectOperationHandle);
            }
        }

        /// <summary>
        /// Cancel connect to parent channel.
        /// </summary>
        public void CancelConnect()
        {
            Logger.LogVerbose(this, "CancelConnect - Cancel connect to parent channel ({0})", GetCommunicationState());
            // A local copy is taken because the connect callback clears the field concurrently.
            var handle = _parentConnectOperationHandle;
            if (handle == null)
            {
                throw new FdtCancelFailedException("Cannot cancel connect to parent channel.");
            }
            ParentChannel.Communication.CancelConnect(handle);
        }

        /// <summary>
        /// Disconnect from parent channel.
        /// </summary>
        /// <param name="forceDisconnect">If true the disconnect is perform regardless the ConnectMode. Use it on StopCommunication or on InvokeDeviceFunction install processing.</param>
        /// <param name="synchronously">If true the method waits till parent channel disconnect done.</param>
        public void Disconnect(bool forceDisconnect, bool synchronously = false)
        {
            Logger.LogVerbose(this, "Disconnect - BeginDisconnect to parent channel ({0})", GetCommunicationState());
            // Without force, a disconnect happens only in OnlineOnDemand mode. In other modes the
            // call returns without doing anything and without throwing.
            if ((ConnectMode == ConnectMode.OnlineOnDemand) || forceDisconnect)
            {
                lock (_syncObject)
                {
                    if (!CanDisconnect)
                    {
                        throw new FdtOperationFailedException("Cannot Disconnect. The parent channel connection is already in" +
                            " Connecting, Connected or Disconnecting state.");
                    }
                    // The flag is set before the asynchronous disconnect, so IsOnline, CanConnect
                    // and CanDisconnect are false while it runs.
                    _disconnectInProgress = true;
                }
                // The device type check is cancelled and the cleanup hook runs before
                // BeginDisconnect, while the connection is still up.
                CancelDeviceTypeCheck();
                // call additional cleanup method
                OnBeginParentChannelDisconnect();
                var disconnectCallback = new AsyncCallback(handle =>
                {
                    try
                    {
                        Logger.LogVerbose(this, "Disconnect - BeginDisconnect Callback - call EndDisconnect to parent channel ({0})", GetCommunicationState());
                        ParentChannel.Communication.EndDisconnect(handle);
                        lock (_syncObject)
                        {
                            _disconnectInProgress = false;
                            _connectionStarted = false;
                        }
                        CommunicationReference = Guid.Empty;
                        Logger.LogVerbose(this, "Disconnect - BeginDisconnect Callback - EndDisconnect to parent channel finished ({0})", GetCommunicationState());
                    }
                    catch (FdtConnectionAbortedException)
                    {
                        lock (_syncObject)
                        {
                            _disconnectInProgress = false;
                            _connectionStarted = false;
                        }
                        CommunicationReference = Guid.Empty;
                        Logger.LogVerbose(this, "Disconnect - BeginDisconnect Callback - EndDisconnect to parent channel aborted ({0})", GetCommunicationState());
                    }
                    catch (Exception ex)
                    {
                        // On other failures only the in-progress flag is cleared.
                        // _connectionStarted stays true, so the controller still reports
                        // Connected.
                        lock (SyncObject)
                        {
                            _disconnectInProgress = false;
                        }
                        log.Error("Disconnect to parent channel failed! " + ex.ToString());
                        Logger.LogError(this, ex, "Disconnect - BeginDisconnect Callback - EndDisconnect to parent channel failed ({0})", GetCommunicationState());
                    }
                    // call additional cleanup method
                    OnEndParentChannelDisconnect();

                    // Due to a disconnect the function invocation will then be aborted,
                    // call continue the StopCommunication now.
                    Action finishStopCommunication = null;
                    lock (_syncObject)
                    {
                        // A pending stop finishes only when the controller is now idle: allowed,
                        // not connected and nothing in progress. After a failed disconnect it
                        // stays pending.
                        if (CanStopCommunication)
                        {
                            finishStopCommunication = _pendingFinishStopCommunication;
                            _pendingFinishStopCommunication = null;
                        }
                    }
                    if (finishStopCommunication != null)
                    {
                        Logger.LogVerbose(this, "Disconnect - BeginDisconnect Callback - call FinishStopCommunication... ({0})", GetCommunicationState());
                        finishStopCommunication();
                        DeviceModel.DisableOnlineFunctions(string.Empty);
                        Logger.LogVerbose(this, "Disconnect - BeginDisconnect Callback - call FinishStopCommunication completed.({0})", GetCommunicationState());
                    }
                    lock (_syncObject)
                    {
                        // If no stop has finished, online functions are republished with the new
                        // IsOnline state.
                        if (CommunicationAllowed)
                        {
                            log.Debug("Disconnecting the device...");
                            DeviceModel.EnableOnlineFunctions(IsOnline, string.Empty);
                        }
                    }
                });
                // Same synchronous pattern as Connect: without a callback, the callback body runs
                // here on the returned handle.
                var disconnectHandle = ParentChannel.Communication.BeginDisconnect(CreateParentChannelDisconnectRequest(), null,
                    synchronously ? null : disconnectCallback, null);
                if (synchronously)
                {
                    disconnectCallback(disconnectHandle);
                }
            }
        }

        /// <summary>
        /// Called by the parent channel on an abort or a lost connection. The state is reset at
        /// once under the lock, and the rest runs as a separate concurrent operation.
        /// </summary>
        private void InternalParentChannelAbortCallback(AbortMessage abortMessage)
        {
            Logger.LogVerbose(this, "AbortCallback... ({0})", GetCommunicationState());
            lock (_syncObject)
            {
                _disconnectInProgress = false;
                _connectionStarted = false;
            }
            CommunicationReference = Guid.Empty;

            Logger.LogVerbose(this, "AbortCallback - start async AbortCallback operation ({0})", GetCommunicationState());
            var operation = new DtmOperation("CommunicationController.AbortCallback", (op) =>
            {
                Logger.LogVerbose(this, "AbortCallback - AsyncBody - Start... ({0})", GetCommunicationState());
                // call project specific implementation of parent communication channel abort callback
                CancelDeviceTypeCheck();
                ParentChannelAbortCallback(abortMessage);
                // If a stop finished in the meantime, online functions are disabled instead of
                // republished.
                if (CommunicationAllowed)
                {
                    DeviceModel.EnableOnlineFunctions(IsOnline, String.Empty);
                }
                else
                {
                    DeviceModel.DisableOnlineFunctions(String.Empty);
                }
                Logger.LogVerbose(this, "AbortCallback - AsyncBody - End. ({0})", GetCommunicationState());
            });

            DtmComponent.DtmOperation.Start(operation, Fdt.Dtm.CommonComponent.Contract.DtmOperations.DtmOperationExecutionType.Concurrent);
        }

        #region Members referencing methods that must be implemented in a derived class

        /// <summary>
        /// Override this method to update communication state on parent communication channel connected.
        /// </summary>
        protected virtual void OnParentChannelConnected()
        {
        }

        /// <summary>
        /// Clean-up all pending transactions.
        /// </summary>
        protected virtual void OnBeginParentChannelDisconnect()
        {
        }

        /// <summary>
        /// Additional clean-up.
        /// </summary>
        protected virtual void OnEndParentChannelDisconnect()
        {
        }

        /// <summary>
        /// This method creates a project specific connect request object for the parent communication channel.
        /// <para>It must be override in a project specific implementation.</para>
        /// </summary>
        protected virtual ConnectRequest CreateParentChannelConnectRequest()
        {
            // Unless a derived class overrides this, a null request is passed to BeginConnect.
            return null;
        }

        /// <summary>
        /// This method creates a project specific disconnect request object for the parent communication channel.
        /// <para>It must be override in a project specific implementation.</para>
        /// </summary>
        protected virtual DisconnectRequest CreateParentChannelDisconnectRequest()
        {
            // Unless a derived class overrides this, a null request is passed to BeginDisconnect.
            return null;
        }

        /// <summary>
        /// This method is called in case of an abort received or a lost connection.
        /// <para>It must be override in a project specific implementation.</para>
        /// </summary>
        protected virtual void ParentChannelAbortCallback(AbortMessage abortMessage)
        {
        }
        #endregion
    }
}
