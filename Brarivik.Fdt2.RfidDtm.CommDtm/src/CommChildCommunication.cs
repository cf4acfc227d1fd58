/*
 * Turns FDT transaction requests for the RFID protocol into DeBus messages sent over the device
 * model's serial link, and turns the replies back into TRFID transaction responses.
 * ProcessCommunicationRequest walks the request list in order and hands each request to
 * ProcessTrfidTransactionRequest, which is serialized by a lock and a running flag. That method
 * opens the port through the communication controller on demand and tags each message with a
 * rolling Source number from 1 to 20. It then waits for the reply carrying that number, or builds
 * an error response with code "2000" when the port will not open or "1000" when no reply arrives.
 * The connect step records the device's short address in _destination.
 */
using System;
using System.Linq;
using Brarivik.Fdt2.Dtm.Infrastructure;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Fdt2.Datatypes.Trfid;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Communication;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using log4net;
using System.Threading;
using Brarivik.Protocols.DeBus;
using Fdt;

namespace Brarivik.Fdt2.RfidDtm.CommDtm
{
    internal class CommChildCommunication : ChildCommunication
    {
        static readonly ILog log = LogManager.GetLogger(typeof(CommChildCommunication));
        /// <summary>
        /// Lock object that makes ProcessTrfidTransactionRequest run one call at a time.
        /// </summary>
        private readonly object _locker;

        /// <summary>
        /// Set while a transaction is in progress and cleared on every return path of
        /// ProcessTrfidTransactionRequest, including the exception path.
        /// </summary>
        private bool _trfidTransactionRequestIsRunning;

        /// <summary>
        /// Sender number put on each outgoing DeBus message; the reply is looked up by this same
        /// value. It starts at 0, so the first request uses 1.
        /// </summary>
        internal byte Source { get; set; }
        /// <summary>
        /// Short address of the device from the last connect request, echoed back in the connect
        /// response.
        /// </summary>
        private byte _destination;

        public CommChildCommunication(IDtmComponent dtmComponent, CommCommunicationController communicationController)
            : base(dtmComponent, communicationController)
        {
            _locker = new object();
        }

        protected override ConnectResponse GetConnectResponse(string channelId, Guid communicationReference, ConnectRequest connReq)
        {
            // Any ConnectRequest that is not a TRFIDConnectRequest makes this cast throw. The
            // short address is truncated to a byte, e.g. 300 becomes 44.
            TRFIDConnectRequest trfidConnReq = (TRFIDConnectRequest)connReq;
            _destination = (byte)trfidConnReq.Address.ShortAddress;
            return new TRFIDConnectResponse(communicationReference, 0 /*X ErrorCode*/, true /*X MultiConnect*/, new TRFIDDeviceAddress(_destination, "shortTag", "longTag", TRFIDDeviceAddress.AddressingModeSelection.Undefined));
        }

        protected override DisconnectResponse GetDisconnectResponse(string channelId, Guid communicationReference)
        {
            return new TRFIDDisconnectResponse(communicationReference);
        }

        protected override AbortMessage GetAbortMessage(Guid communicationReference, FdtList<AbortDetails> details)
        {
            return new TRFIDAbortMessage(communicationReference, details);
        }

        /// <summary>
        /// Requests run in list order, and cancellation is checked before each one, so a cancel
        /// stops before the next transaction but does not interrupt a running one. The results
        /// reach the operation only after every request has produced a response.
        /// </summary>
        protected override void ProcessCommunicationRequest(string channelId, FdtList<TransactionRequest> requests, Guid communicationReference, ProgressCallback<FdtList<TransactionResponse>> progress, object asyncState, ManualDtmOperation<FdtList<TransactionResponse>> operation, DtmOperationCancellationToken operationCancellationToken)
        {
            FdtList<TransactionResponse> transactionResponseList = new FdtList<TransactionResponse>();

            foreach (TransactionRequest transactionRequest in requests)
            {
                if (transactionRequest is TRFIDTransactionRequest)
                {
                    operationCancellationToken.ThrowIfCancellationRequested();

                    TRFIDTransactionResponse transactionResponse = ProcessTrfidTransactionRequest((TRFIDTransactionRequest)transactionRequest);
                    // A null response comes only from an exception inside the transaction and
                    // fails the whole list. Timeout and port-error responses are not null, so they
                    // are added like normal replies.
                    if (transactionResponse == null)
                    {
                        throw new FdtOperationFailedException("The transaction with command " + ((TRFIDTransactionRequest)transactionRequest).CommandNumber + " failed.");
                    }

                    // Responses are built with Guid.Empty, so the reference of this communication
                    // is stamped on here.
                    transactionResponse.CommunicationReference = communicationReference;

                    transactionResponseList.Add(transactionResponse);
                }
                else
                {
                    log.Error("Received TransactionRequest is expected to be TRFIDTransactionRequest only.");
                    throw new FdtOperationFailedException("Received TransactionRequest is expected to be TRFIDTransactionRequest only.");
                }
            }

            operation.SetResult(transactionResponseList);
        }
        
        private CommCommunicationController CommunicationController
        {
            // The cast holds because the constructor only accepts a CommCommunicationController.
            get { return (CommCommunicationController)GetCommunicationController(); }
        }

        public TRFIDTransactionResponse ProcessTrfidTransactionRequest(TRFIDTransactionRequest transactionRequest)
        {
            lock (_locker)
            {
                // Polls every 100 ms while the running flag is set, still holding the lock.
                while (_trfidTransactionRequestIsRunning)
                {
                    log.Debug("Waiting...");
                    Thread.Sleep(100);
                }

                _trfidTransactionRequestIsRunning = true;

                // Opening is skipped when the controller already has the port open, so only the
                // first transaction after a disconnect opens it.
                if (!CommunicationController.OpenRealHW())
                {
                    // CommandNumber 255 and SourceAddress -1 mark a response that did not come
                    // from a device. Error code "2000" in ErrorInformation separates a port
                    // failure from the timeout code "1000".
                    var response = new TRFIDTransactionResponse()
                    {
                        BurstFrame = false,
                        CommandNumber = 255,
                        CommunicationData = null
                    };

                    response.CommunicationReference = System.Guid.Empty;
                    response.ErrorCode = 0;
                    response.ErrorInformation = new CommunicationError();
                    response.Id = null;
                    response.NumberOfMessages = 0;
                    response.SourceAddress = -1;
                    response.Status = new TRFIDStatus()
                    {
                        CommandStatus = null,
                        CommunicationStatus = 0,
                        DeviceStatus = 0
                    };


                    response.ErrorInformation.ErrorCode = "2000";
                    response.ErrorInformation.ErrorDescriptor = "Serial port open failed";
                    response.ErrorInformation.DtmSystemGuiLabel = DtmComponent.RuntimeInformation.DtmSystemGuiLabel;
                    _trfidTransactionRequestIsRunning = false;

                    log.Debug("Error: Open HW");

                    return response;
                }

                try
                {

                    DeBusMessage deBusMessageRequest = new DeBusMessage();
                    deBusMessageRequest.Command = transactionRequest.CommandNumber;
                    deBusMessageRequest.Data = transactionRequest.CommunicationData;

                    // Source cycles through 1 to 20, e.g. 19, 20, then back to 1, so a reply can
                    // only be matched to one of the last 20 requests.
                    Source++;
                    if(Source > 20)
                    {
                        Source = 1;
                    }
                    deBusMessageRequest.Source = Source;
                    // The request's SourceAddress is used as the DeBus destination, i.e. the
                    // device being addressed.
                    deBusMessageRequest.Destination = (byte)transactionRequest.SourceAddress;

                    DeBusMessage deBusMessageResponse = null;

                    // Workaround for "CommandRequestMessage.NoCommandRequest", because "WaitAll" in
                    // DtmOperation.cs "RunOperation" does not work without a previous "write" operation.
                    if (transactionRequest.CommandNumber == 255)
                    {
                        // Command 255 is answered without any write. It returns a message already
                        // buffered under source 0, or a blank message with command 255 if none is
                        // there.
                        DeBusMessage deBusMessageExisting = CommunicationController.DeviceModel.DeBusMessageHandling.Find((byte)0);
                        if(deBusMessageExisting == null)
                        {
                            deBusMessageExisting = new DeBusMessage();
                            deBusMessageExisting.Command = 255;
                        }
                        deBusMessageResponse = deBusMessageExisting;
                    }
                    else
                    {
                        // Delete existing response with same "Source" adress to prevent that the wrong response is returned
                        CommunicationController.DeviceModel.DeBusMessageHandling.Delete(deBusMessageRequest.Source);

                        // If the write fails, the response stays null and the caller gets the
                        // timeout response.
                        if (CommunicationController.DeviceModel.DeBusMessageHandling.Write(deBusMessageRequest))
                        {
                            // Waits for a reply carrying the same Source: up to 5000 ms for
                            // commands 63 and 136, and 2000 ms for all others.
                            deBusMessageResponse = CommunicationController.DeviceModel.DeBusMessageHandling.Find(deBusMessageRequest.Source, GetDefaultCommandWaitTime(deBusMessageRequest.Command));
                                                
                            if (deBusMessageResponse == null)
                            {
                                log.Debug(string.Format("Error occured. Debus message not found (command: {0})!", deBusMessageRequest.Command));

                                // When no matching reply arrived, only commands 1 and 11 get
                                // special handling; every other command falls through to the
                                // timeout response.
                                switch (deBusMessageRequest.Command)
                                {
                                    case 1:
                                        // Only command 1 whose data begins with 0xBB 0xBB takes
                                        // the next message read. Other command 1 requests sleep 2
                                        // s and still end in the timeout response.
                                        if ((deBusMessageRequest.Data != null) && (deBusMessageRequest.Data.Length > 1) && (deBusMessageRequest.Data[0] == 0xbb) && (deBusMessageRequest.Data[1] == 0xbb))
                                        {
                                            // WriteWorkSave 19K Hangs up after movement to a new location
                                            // use the message as it was read from the device
                                            deBusMessageResponse = CommunicationController.DeviceModel.DeBusMessageHandling.Read();
                                            // With nothing to read, the request itself is returned
                                            // as the response, so its command, data and source are
                                            // echoed back.
                                            if (deBusMessageResponse == null)
                                            {
                                                // Normally this should not happen
                                                deBusMessageResponse = deBusMessageRequest;
                                            }
                                        }
                                        else
                                        {
                                            // Waiting Time ToolID
                                            Thread.Sleep(2000);
                                        }
                                        break;
                                    case 11:
                                        // Command 11 takes the next message read, whatever its
                                        // Source; if that is null, the timeout response follows.
                                        deBusMessageResponse = CommunicationController.DeviceModel.DeBusMessageHandling.Read();
                                        break;
                                    default:
                                        // Do nothing
                                        break;
                                }
                            }
                        }
                        else
                        {
                            log.Debug(string.Format("Writing of DeBus message failed! {0}", deBusMessageRequest));
                            deBusMessageResponse = null;
                        }
                    }

                    if (deBusMessageResponse != null)
                    {
                        // Command, data, error code and source are copied from the DeBus reply,
                        // and NumberOfMessages reports how many messages remain buffered.
                        TRFIDTransactionResponse response = new TRFIDTransactionResponse()
                        {
                            BurstFrame = false,
                            CommandNumber = deBusMessageResponse.Command,
                            CommunicationData = deBusMessageResponse.Data
                        };

                        response.CommunicationReference = System.Guid.Empty;
                        response.ErrorInformation = null;
                        response.ErrorCode = deBusMessageResponse.Error;
                        response.Id = null;
                        response.SourceAddress = deBusMessageResponse.Source;
                        response.Status = new TRFIDStatus()
                        {
                            CommandStatus = null,
                            CommunicationStatus = 0,
                            DeviceStatus = 0
                        };
                        response.NumberOfMessages = CommunicationController.DeviceModel.DeBusMessageHandling.NumberOfBufferedMessages;

                        _trfidTransactionRequestIsRunning = false;
                        return response;
                    }
                    else
                    {
                        TRFIDTransactionResponse response = new TRFIDTransactionResponse()
                        {
                            BurstFrame = false,
                            CommandNumber = 255,
                            CommunicationData = null
                        };

                        response.CommunicationReference = System.Guid.Empty;
                        response.ErrorCode = 0;
                        response.ErrorInformation = new CommunicationError();
                        response.Id = null;
                        response.NumberOfMessages = 0;
                        response.SourceAddress = -1;
                        response.Status = new TRFIDStatus()
                        {
                            CommandStatus = null,
                            CommunicationStatus = 0,
                            DeviceStatus = 0
                        };

                        response.ErrorInformation.ErrorCode = "1000";
                        response.ErrorInformation.ErrorDescriptor = "Communication timeout";
                        response.ErrorInformation.DtmSystemGuiLabel = DtmComponent.RuntimeInformation.DtmSystemGuiLabel;
                        _trfidTransactionRequestIsRunning = false;

                        return response;
                    }
                }
                catch (Exception ex)
                {
                    // Returning null here makes ProcessCommunicationRequest throw
                    // FdtOperationFailedException for the whole list.
                    _trfidTransactionRequestIsRunning = false;

                    log.Error("Error occured!", ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Reply wait in milliseconds: 5000 for commands 63 and 136, and 2000 for every other
        /// command.
        /// </summary>
        private int GetDefaultCommandWaitTime(byte commandNo)
        {
            if (commandNo == 63 || commandNo == 136) // 136 = FirmWareUpdate 
            {
                return 5000;
            }
            
            return 2000;
        }
    }
}
