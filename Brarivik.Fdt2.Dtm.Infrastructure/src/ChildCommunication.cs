namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Fdt;
    using Fdt.Communication;
    using Fdt.Dtm.CommonComponent.Contract;
    using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
    using Fdt.Dtm.CommonComponent.Contract.Topology;
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
    using log4net;

    /// <summary>
    /// This object is used to manage the communication with children 
    /// offering a "IChannelLayerCommunication" service.
    /// </summary>
    public abstract class ChildCommunication : IChildCommunication
    {
        #region Connections

        /// <summary>
        /// Thread-safe registry of live child connections keyed by communication reference; every
        /// member locks on this instance.
        /// </summary>
        class Connections
        {
            #region Constructor

            public Connections(Func<System.Guid, FdtList<AbortDetails>, AbortMessage> getAbortMessage)
            {
                _getAbortMessage = getAbortMessage;
                _connections = new Dictionary<System.Guid, AbortCallback>();
            }

            #endregion

            #region methods

            public int Count
            {
                get
                {
                    lock (this)
                    {
                        return _connections.Count;
                    }
                }
            }

            public string DtmSystemGuiLabel { get; set; }

            /// <summary>
            /// Returns the count after adding, so a result of 1 means this was the first
            /// connection. Adding a reference that is already present throws from the dictionary.
            /// </summary>
            public int Add(System.Guid communicationReference, AbortCallback abortCallback)
            {
                int retVal;
                lock (this)
                {
                    _connections.Add(communicationReference, abortCallback);
                    retVal = _connections.Count;
                }
                return retVal;
            }

            /// <summary>
            /// Returns the count after removing, so 0 means the last connection is gone. Removing
            /// an unknown reference is ignored and just returns the current count.
            /// </summary>
            public int Remove(System.Guid communicationReference)
            {
                int retVal;
                lock (this)
                {
                    _connections.Remove(communicationReference);
                    retVal = _connections.Count;
                }
                return retVal;
            }

            public bool Contains(System.Guid communicationReference)
            {
                lock (this)
                {
                    return _connections.ContainsKey(communicationReference);
                }
            }

            /// <summary>
            /// Invokes every abort callback while holding the lock. A callback that throws is
            /// logged and skipped so the remaining children are still notified. Entries are not
            /// removed here; Clear does that.
            /// </summary>
            public void Abort()
            {
                lock (this)
                {
                    foreach (var pair in _connections)
                    {
                        var callback = pair.Value;
                        AbortMessage abortMessage = _getAbortMessage(pair.Key, new FdtList<AbortDetails>(new AbortDetails("ParentChannel connection is disconnected or aborted.", DtmSystemGuiLabel)));
                        try
                        {
                            callback(abortMessage);
                        }
                        catch (Exception e)
                        {
                            log.Error("Failed to abort a child connection: " + e);
                        }
                    }
                }
            }

            public void Clear()
            {
                lock (this)
                {
                    _connections.Clear();
                }
            }

            #endregion

            #region members

            private readonly Dictionary<System.Guid, AbortCallback> _connections;
            private readonly Func<System.Guid, FdtList<AbortDetails>, AbortMessage> _getAbortMessage;
            #endregion
        }

        #endregion

        #region IChildCommunication Members

        /// <summary>
        /// Implement the operation BeginCommunicationRequest.
        /// </summary>
        /// <param name="channelId">Channel identifier.</param>
        /// <param name="requests">Requests initiated by the child DTM.</param>
        /// <param name="communicationReference">The communication reference.</param>
        /// <param name="progress">Progress indicator.</param>
        /// <param name="callback">Completion notification callback.</param>
        /// <param name="asyncState">Async state.</param>
        /// <returns>
        /// The result of the operation.
        /// </returns>
        public IAsyncResult BeginCommunicationRequest(string channelId, FdtList<TransactionRequest> requests, Guid communicationReference, ProgressCallback<FdtList<TransactionResponse>> progress, AsyncCallback callback, object asyncState)
        {
            Logger.LogVerbose(this, "BeginCommunicationRequest - start async operation... ChannelId={0}, CommunicationReference={1} ({2})", channelId, communicationReference, GetCommunicationState());

            var operation = new ManualDtmOperation<FdtList<TransactionResponse>>("ChildCommunication.CommunicationRequest",
                (currentOperation, cancellationToken) =>
                {
                    Logger.LogVerbose(this, "BeginCommunicationRequest - AsyncBody... ({0})", channelId, communicationReference, GetCommunicationState());
                    // A request started after AbortConnections set the flag fails at once instead
                    // of reaching the derived class.
                    lock (_communicationRequests)
                    {
                        if (_abortInProgress)
                            throw new FdtConnectionAbortedException("Connection was aborted");
                    }
                    if (string.IsNullOrEmpty(channelId))
                        throw new FdtOperationFailedException("The 'channelId' is an empty string.");
                    if (communicationReference == System.Guid.Empty)
                        throw new FdtOperationFailedException("The 'communicationReference' is an empty Guid.");
                    if (requests == null)
                        throw new FdtOperationFailedException("The 'requests' is a null reference.");
                    if (!requests.Any())
                        throw new FdtOperationFailedException("The 'requests' is an empty list.");
                    // Failures are stored on the operation rather than thrown, so
                    // EndCommunicationRequest sees them when it asks for the result.
                    try
                    {
                        ProcessCommunicationRequest(channelId, requests, communicationReference, progress, asyncState, currentOperation, cancellationToken);
                    }
                    catch (FdtOperationCancelledException e)
                    {
                        currentOperation.SetCancelled(e.Message);
                    }
                    catch (Exception e)
                    {
                        currentOperation.SetException(e);
                    }
                }, callback, communicationReference);
            // The operation is registered before it starts, so AbortConnections and
            // BeginDisconnect can already see it while it runs.
            lock (_communicationRequests)
            {
                _communicationRequests.Add(operation);
            }
            // The async state passed above is the communication reference, and BeginDisconnect
            // matches pending requests by it.
            DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.LongTerm);
            return operation;
        }

        /// <summary>
        /// Implement the operation CancelCommunicationRequest.
        /// </summary>
        /// <param name="asyncResult">The object used to cancel the operation.</param>
        public void CancelCommunicationRequest(IAsyncResult asyncResult)
        {
            Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations.DtmOperation.Cancel(asyncResult);
        }

        /// <summary>
        /// Implement the operation EndCommunicationRequest.
        /// </summary>
        /// <param name="asyncResult">The object passed to the begin callback.</param>
        /// <returns>List of responses.</returns>
        /// <exception cref="FdtInvalidReferenceException">The async result passed is invalid.</exception>
        public FdtList<TransactionResponse> EndCommunicationRequest(IAsyncResult asyncResult)
        {
            Logger.LogVerbose(this, "EndCommunicationRequest... ({0})", GetCommunicationState());
            var operation = asyncResult as DtmOperation<FdtList<TransactionResponse>>;
            if (operation == null)
                throw new FdtInvalidReferenceException("The IAsyncResult object is invalid.");
            // Any failure is logged and then rethrown to the caller. The finally block
            // always unregisters and disposes the operation, which lets AbortConnections' wait
            // loop finish.
            try
            {
                return operation.GetResult();
            }
            catch (Exception exception)
            {
                log.Error("An error occured!", exception);
                throw;
            }
            finally
            {
                lock (_communicationRequests)
                {
                    _communicationRequests.Remove(operation);
                }
                operation.Dispose();
            }
            return null;
        }

        #endregion

        #region Non FDT methods

        /// <summary>
        /// Gets the number of connections between the DTM and its children.
        /// </summary>
        /// <remarks>
        /// Total number of connections.
        /// </remarks>
        public int ConnectionsCount
        {
            get { return _connections.Count; }
        }

        /// <summary>
        /// Gets the Logger associated with the DTM.
        /// </summary>
        protected IDtmLogger Logger
        {
            get
            {
                return DtmComponent.Logger;
            }
        }

        /// <summary>
        /// Gets the DtmComponent associated with the DTM.
        /// </summary>
        protected IDtmComponent DtmComponent { get; private set; }

        /// <summary>
        /// To be implemented in the derived class to process the BeginCommunicationRequest.
        /// </summary>
        /// <param name="channelId">Channel identifier.</param>
        /// <param name="request">Requests initiated by the child DTM.</param>
        /// <param name="communicationReference">The communication reference.</param>
        /// <param name="progress">Progress indicator.</param>
        /// <param name="asyncState">Async state.</param>
        /// <param name="operation">The object used to manage the operation.</param>
        /// <param name="operationCancellationToken">The object used to check if the operation was cancelled.</param>
        protected abstract void ProcessCommunicationRequest(string channelId, FdtList<TransactionRequest> request, System.Guid communicationReference, ProgressCallback<FdtList<TransactionResponse>> progress, object asyncState, ManualDtmOperation<FdtList<TransactionResponse>> operation, DtmOperationCancellationToken operationCancellationToken);

        /// <summary>
        /// To be implemented in the derived class to get the response for the Connect method.
        /// </summary>
        /// <param name="channelId">Channel identifier.</param>
        /// <param name="communicationReference">The communication reference.</param>
        /// <param name="connReq">Connection request initiated by the child DTM..</param>
        /// <returns>Instance of the ConnectResponse.</returns>
        protected abstract ConnectResponse GetConnectResponse(string channelId, System.Guid communicationReference, ConnectRequest connReq);

        /// <summary>
        /// To be implemented in the derived class to get the response for the Disconnect method.
        /// </summary>
        /// <param name="channelId">Channel identifier.</param>
        /// <param name="communicationReference">The communication reference.</param>
        /// <returns>Instance of the DisconnectResponse.</returns>
        protected abstract DisconnectResponse GetDisconnectResponse(string channelId, System.Guid communicationReference);

        /// <summary>
        /// To be implemented in the derived class to get the message sent when aborting a connection.
        /// </summary>
        /// <param name="communicationReference">The communication reference.</param>
        /// <param name="details">Details about the reason for the abort.</param>
        /// <returns>Instance of the AbortMessage.</returns>
        protected abstract AbortMessage GetAbortMessage(Guid communicationReference, FdtList<AbortDetails> details);

        /// <summary>
        /// Called when the status of HasActiveChild changed.
        /// </summary>
        /// <param name="hasActiveChilds"><see langword="true"/> if there is at least one connection with an active child, <see langword="false"/> otherwise.</param>
        protected virtual void OnHasConnectedChildsChanged(bool hasActiveChilds)
        {
            _communication.HasActiveChilds = hasActiveChilds;
        }

        /// <summary>
        /// Gets the state of the communication controller. 
        /// </summary>
        /// <returns>
        /// Formatted string.
        /// </returns>
        protected virtual string GetCommunicationState()
        {
            return _communication.GetCommunicationState();
        }

        /// <summary>
        /// Gets a value indicating whether 'Connect' can be called.
        /// </summary>
        protected virtual bool CanConnectChild
        {
            get
            {
                return _communication.CanConnectChild;
            }
        }

        /// <summary>
        /// Called when a child has been connected.
        /// </summary>
        protected virtual void OnChildConnected()
        {
            // Connects the controller only when a connect is pending for it.
            if (_communication.IsConnectPending)
            {
                _communication.Connect(true);
            }
        }

        /// <summary>
        /// Called when a child has been disconnected.
        /// </summary>
        protected virtual void OnChildDisconnected()
        {
            // A failed controller disconnect is logged and not rethrown, so the continuation that
            // calls this never faults.
            if (_communication.IsDisconnectPending)
            {
                try
                {
                    _communication.Disconnect(false, false);
                }
                catch (Exception exception)
                {
                    log.Error("Failed to disconnect GatewayDTM after last child was disconnected! ", exception);
                }
            }
        }

        /// <summary>
        /// Implement the operation Connect in Asynchronous Form.
        /// </summary>
        /// <param name="channelId">Channel identifier.</param>
        /// <param name="request">Connection request initiated by the child DTM.</param>
        /// <param name="progress">Progress indicator.</param>
        /// <param name="abortCallback">Function to call to abort the IO operation.</param>
        /// <param name="callback">Completion notification callback.</param>
        /// <param name="asyncState">Async state.</param>
        /// <returns>
        /// The result of the operation.
        /// </returns>
        public IAsyncResult BeginConnect(string channelId, ConnectRequest request, ProgressCallback progress, AbortCallback abortCallback, AsyncCallback callback, object asyncState)
        {
            Logger.LogVerbose(this, "BeginConnect - start async operation... ChannelId={0} ({1})", channelId, GetCommunicationState());

            var operation = new DtmOperation<ConnectResponse>("ChildCommunication.Connect",
                (context, cancellationToken) =>
                {
                    Logger.LogVerbose(this, "BeginConnect - AsyncBody... ChannelId={0} ({1})", channelId, GetCommunicationState());
                    // A connect made while CanConnectChild is true clears a previous abort, so new
                    // children can attach after an abort.
                    lock (_communicationRequests)
                    {
                        if (CanConnectChild)
                        {
                            _abortInProgress = false;
                        }
                        if (_abortInProgress)
                            throw new FdtConnectionAbortedException("Connection was aborted.");
                    }

                    var communicationReference = System.Guid.NewGuid();
                    // Each connection gets a fresh reference. Only the change from 0 to 1
                    // connections raises OnHasConnectedChildsChanged(true).
                    if (_connections.Add(communicationReference, abortCallback) == 1)
                    {
                        OnHasConnectedChildsChanged(true);
                    }
                    OnChildConnected();

                    return GetConnectResponse(channelId, communicationReference, request);
                }, callback, asyncState);

            DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.LongTerm);
            return operation;
        }

        /// <summary>
        /// Implement the operation CancelConnect.
        /// </summary>
        /// <param name="asyncResult">The object used to cancel the operation.</param>
        public void CancelConnect(IAsyncResult asyncResult)
        {
            Logger.LogVerbose(this, "CancelConnect... ({0})", GetCommunicationState());

            ((DtmOperation)asyncResult).Cancel();
        }

        /// <summary>
        /// Implement the operation EndConnect.
        /// </summary>
        /// <param name="asyncResult">The object passed to the begin callback.</param>
        /// <returns>True if the operation succeeded.</returns>
        /// <exception cref="InvalidOperationException">Attempt to end the operation more than once.</exception>
        /// <exception cref="FdtOperationCancelledException">The operation was cancelled.</exception>
        public ConnectResponse EndConnect(IAsyncResult asyncResult)
        {
            Logger.LogVerbose(this, "EndConnect... ({0})", GetCommunicationState());

            return ((DtmOperation<ConnectResponse>)asyncResult).GetResult();
        }

        /// <summary>
        /// Implement the operation Disconnect in Asychronous Form.
        /// </summary>
        /// <param name="channelId">Reserved for future use.</param>
        /// <param name="request">Disconnection request initiated by the child DTM.</param>
        /// <param name="progress">Progress indicator.</param>
        /// <param name="callback">Completion notification callback.</param>
        /// <param name="asyncState">Async state.</param>
        /// <returns>
        /// The result of the operation.
        /// </returns>
        public IAsyncResult BeginDisconnect(string channelId, DisconnectRequest request, ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            Logger.LogVerbose(this, "BeginDisconnect - start async operation... ChannelId={0}, AbortPendingTransactions={1} ({2})", channelId, request.AbortPendingTransactions, GetCommunicationState());

            var operation = new DtmOperation<DisconnectResponse>("ChildCommunication.Disconnect",
                op =>
                {
                    Logger.LogVerbose(this, "BeginDisconnect - AsyncBody... ChannelId={0}, AbortPendingTransactions={1} ({2})", channelId, request.AbortPendingTransactions, GetCommunicationState());
                    // Only a reference created by BeginConnect and not yet removed can be
                    // disconnected.
                    if (!_connections.Contains(request.CommunicationReference))
                        throw new FdtOperationFailedException("Invalid disconnect call");
                    var attempt = 1;
                    // Keeps looping while the last pass found live requests for this reference,
                    // since new ones may arrive meanwhile. attempt counts passes and becomes 0 to
                    // stop once a pass finds none.
                    while (attempt > 0)
                    {
                        List<DtmOperation> operations;
                        lock (_communicationRequests)
                        {
                            // The cast assumes every registered operation carries a Guid as
                            // AsyncState, which BeginCommunicationRequest guarantees.
                            operations = _communicationRequests.Where(communicationRequestOperation => request.CommunicationReference == (System.Guid)communicationRequestOperation.AsyncState).ToList();
                        }
                        Logger.LogVerbose(this, "BeginDisconnect - AsyncBody - Wait for communication requests... Atempt #{0}, LiveRequests={1}, AbortPendingTransactions={2} ({3})", attempt, operations.Count, request.AbortPendingTransactions, GetCommunicationState());
                        foreach (var operation2 in operations)
                        {
                            if (!operation2.IsCompleted)
                            {
                                try
                                {
                                    // With AbortPendingTransactions the requests are cancelled
                                    // first; either way the loop waits for each, ignoring its
                                    // outcome.
                                    if (request.AbortPendingTransactions)
                                        operation2.Cancel();
                                    operation2.Wait();
                                }
                                catch
                                {
                                }
                            }
                        }
                        // Finished requests stay in the set until EndCommunicationRequest removes
                        // them, so this loop waits for the caller to end them too.
                        attempt = (operations.Count > 0 ? attempt + 1 : 0);
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(0));
                    }

                    // Only the change from 1 to 0 connections raises
                    // OnHasConnectedChildsChanged(false).
                    if (_connections.Remove(request.CommunicationReference) == 0)
                    {
                        OnHasConnectedChildsChanged(false);
                    }

                    return GetDisconnectResponse(channelId, request.CommunicationReference);
                }, callback, asyncState);
            // Runs after the disconnect body, whatever its outcome, so a pending controller
            // disconnect is tried even when the body throws.
            operation.ContinueWith((previous, op) =>
                {
                    OnChildDisconnected();
                });

            DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.LongTerm);
            return operation;
        }

        /// <summary>
        /// Implement the operation EndDisconnect.
        /// </summary>
        /// <param name="asyncResult">The object passed to the begin callback.</param>
        /// <returns>Represents the success of the operation.</returns>
        /// <exception cref="InvalidOperationException">Attempt to end the operation more than once.</exception>
        public DisconnectResponse EndDisconnect(IAsyncResult asyncResult)
        {
            Logger.LogVerbose(this, "EndDisconnect... ({0})", GetCommunicationState());

            return ((DtmOperation<DisconnectResponse>)asyncResult).GetResult();
        }

        /// <summary>
        /// Gets the communication controller.
        /// </summary>
        /// <returns>
        /// Communication controller.
        /// </returns>
        protected CommunicationControllerWithChannels GetCommunicationController()
        {
            return _communication;
        }

        /// <summary>
        /// Abort all connections currently running.
        /// </summary>
        public void AbortConnections()
        {
            // The flag is set first so that new communication requests are refused while existing
            // connections are told to abort.
            lock (_communicationRequests)
            {
                _abortInProgress = true;
            }
            _connections.Abort();
            // Spins until every registered request has been ended through EndCommunicationRequest;
            // this can block indefinitely if a caller never ends one.
            while (true)
            {
                lock (_communicationRequests)
                {
                    if (_communicationRequests.Count == 0)
                        break;
                }
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(0));
            }
            _connections.Clear();
            OnHasConnectedChildsChanged(false);
        }

        #endregion

        readonly static ILog log = LogManager.GetLogger(typeof(ChildCommunication));

        /// <summary>
        /// Caches the GUI label once; later label changes do not reach the abort messages.
        /// </summary>
        protected ChildCommunication(IDtmComponent dtmComponent, CommunicationControllerWithChannels communication)
        {
            DtmComponent = dtmComponent;
            _communication = communication; 
            _connections = new Connections(GetAbortMessage);
            _connections.DtmSystemGuiLabel = dtmComponent.RuntimeInformation.DtmSystemGuiLabel;
            _communicationRequests = new HashSet<DtmOperation>();
            _abortInProgress = false;
        }

        readonly CommunicationControllerWithChannels _communication;
        readonly Connections _connections;
        readonly HashSet<DtmOperation> _communicationRequests;
        bool _abortInProgress;
    }
}
