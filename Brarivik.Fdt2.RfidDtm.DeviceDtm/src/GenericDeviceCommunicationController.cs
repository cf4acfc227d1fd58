/*
 * Connects a device DTM to its parent TRFID communication channel and uses that link to check the
 * device type and to pass raw commands through. Connect and disconnect requests, the identity read
 * and the raw commands all take their address from the first entry in the device model's address
 * list. The device type check sends two transactions, each of which waits on
 * EndCommunicationRequest for its answer, and then compares the returned identity with the dataset
 * or with a module database. Model read/write jobs go to one shared ClientCommunication object,
 * which gets ReadRawGenericTRFIDCmd2 as its transport on every call. GoOnline and GoOffline
 * connect and disconnect synchronously.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;

using Fdt;
using Fdt.Communication;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm;
using Fdt.Dtm.Network;

using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;
using Brarivik.Fdt2.Dtm.Infrastructure;

namespace Brarivik.Fdt2.RfidDtm.DeviceDtm
{
    class GenericDeviceCommunicationController : CommunicationController, Brarivik.Model.DataModel.IDataModelCommunication
    {
        static readonly ILog log = LogManager.GetLogger(typeof(GenericDeviceCommunicationController));

        /// <summary>
        /// Created once in the constructor and shared by every ReadWriteModel and CancelJob call,
        /// so a later call replaces the data model and transport set by an earlier one.
        /// </summary>
        private readonly Communication.ClientCommunication _clientCommunication;

        public Communication.ClientCommunication ClientCommunication => _clientCommunication;

        private Dictionary<string, string> _mJobs = new Dictionary<string, string>();

        #region Constructor
        public GenericDeviceCommunicationController(Fdt.Dtm.CommonComponent.Contract.IDtmComponent dtmComponent, DeviceModel deviceModel)
             : base(dtmComponent, deviceModel)
        {
            _clientCommunication = new Communication.ClientCommunication();
        }
        #endregion

        #region Connect/Disconnect
        protected override ConnectRequest CreateParentChannelConnectRequest()
        {
            int address;
            // The address list must have at least one entry, and that entry must be a decimal
            // integer, or Int32.Parse throws before any request is built.
            address = Int32.Parse(DeviceModel.DeviceDataset.DeviceAddresses.DeviceAddresses[0].Address);
            return new TRFIDConnectRequest(
                TRFIDBasicInfo.ProtocolId,
                this.DtmComponent.RuntimeInformation.DtmSystemTag,
                new TRFIDDeviceAddress(address));
        }

        protected override DisconnectRequest CreateParentChannelDisconnectRequest()
        {
            TRFIDDisconnectRequest request = new TRFIDDisconnectRequest(CommunicationReference);
            // Copies the base class setting, so the parent channel decides whether open
            // transactions are dropped on disconnect.
            request.AbortPendingTransactions = AbortPendingTransactionsOnDisconnect;
            return request;
        }
        #endregion

        #region DeviceTypeCheck
        /// <summary>
        /// Returns MatchFound, MatchNotFound or NoAnswer; on any result but MatchFound, online
        /// functions are switched off through the device model.
        /// </summary>
        protected override DeviceTypeCheckResult DeviceTypeCheck(DtmOperationCancellationToken cancellationToken)
        {
            Logger.LogVerbose(this, "DeviceTypeCheck... ({0})", GetCommunicationState());

            DeviceTypeCheckResult res;

            try
            {
                byte[] deviceIdentity = ReadDeviceTypeIdentity();
                res = ValidateDeviceTypeIdentity(deviceIdentity) ? DeviceTypeCheckResult.MatchFound : DeviceTypeCheckResult.MatchNotFound;
            }
            catch (FdtInvalidStateException)
            {
                // Invalid state and aborted connection are rethrown to the caller, unlike other
                // errors, which count as no answer.
                throw;
            }
            catch (FdtConnectionAbortedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a malformed response or a failed transaction, is only
                // logged and becomes NoAnswer.
                log.Error(ex.Message);
                res = DeviceTypeCheckResult.NoAnswer;
            }

            if (res == DeviceTypeCheckResult.MatchNotFound || cancellationToken.IsCancellationRequested)
            {
                DisableCommunicationWithDevice("The connected device is invalid (not supported by this Dtm).");
                // Throws only if cancellation was requested; a plain mismatch falls through and
                // returns MatchNotFound.
                cancellationToken.ThrowIfCancellationRequested();
            }
            else if (res == DeviceTypeCheckResult.NoAnswer)
            {
                DisableCommunicationWithDevice("The connected device not found because of communication errors.");
            }

            return res;
        }
        /// <summary>
        /// Reads the two identity bytes as a little-endian 16-bit id: bytes 0x10 and 0x02 give 16 +
        /// (2 &lt;&lt; 8) = 528. Indexing needs at least two bytes, which ReadDeviceTypeIdentity
        /// always returns.
        /// </summary>
        protected virtual bool ValidateDeviceTypeIdentity(byte[] deviceIdentity)
        {
            /*---- Match needs to be evaluated ----*/
            int readDeviceTypeId = deviceIdentity[0] + (deviceIdentity[1] << 8);
            // Both ids zero marks the generic reader. It is accepted unless the module database
            // lists an enabled specific reader type with the id read from the device.
            if (DeviceModel.DeviceDataset.deviceTypeId == 0 && DeviceModel.DeviceDataset.subDeviceType == 0)
            {
                // PortDataset.deviceTypeId 0 possible to avoid Validation during scan mode
                string absoluteDatabaseFileLocation = DtmComponent.RuntimeInformation.DtmRootPath + @"\DTMresource\database\" + DeviceModel.DeviceDataset.databaseFile;
                // The database is opened, loaded and queried on every check in this branch, and
                // disposed when the block ends.
                using (var commDataModel = new Brarivik.Model.DataModel.CBase_Module())
                {
                    commDataModel.SetSourcePath(absoluteDatabaseFileLocation);
                    commDataModel.Load();
                    // readDeviceTypeId is an int, so only digits go into the query text.
                    String SQL = String.Format(@"Select ModuleType, FDTdeviceTypeId, FDTsubDeviceType from ModuleTypes where FDTdeviceTypeId = {0} and enable = ""#TRUE#""", readDeviceTypeId);
                    var rs = commDataModel.mDB.Execute(SQL);

                    if (rs.EOF)
                    {
                        // No enabled module type claims this id, so the generic reader is a valid
                        // match.
                        return true;
                    }
                    else
                    {                        
                        Logger.LogError(this, String.Format("The Generic UHF Reader is mounted in the device tree, but a connection to the {0} Reader was detected!", rs.GetValue(0)));
                        Logger.LogError(this, "Please mount the correct detected Reader or use the Topology Scan.");
                        return false;
                    }
                }
            }

            // Outside the generic case the device matches if its id equals either the configured
            // device type id or the sub device type.
            return
                DeviceModel.DeviceDataset.deviceTypeId == readDeviceTypeId ||
                DeviceModel.DeviceDataset.subDeviceType == readDeviceTypeId;
        }
        private DeviceModel DeviceModel => (DeviceModel)GetDeviceModel();
        private void DisableCommunicationWithDevice(string errorMessage)
        {
            Logger.LogVerbose(this, "DisableCommunicationWithDevice... ({0})", GetCommunicationState());

            DeviceModel.SetUseOfOnlineFunctionAllowed(false, errorMessage);
        }
        /// <summary>
        /// Sends two commands in sequence and returns the two bytes that follow the first byte of
        /// the second response's data.
        /// </summary>
        private byte[] ReadDeviceTypeIdentity()
        {
            if (!IsOnline)
            {
                // FdtInvalidStateException is one of the types DeviceTypeCheck rethrows instead of
                // turning it into NoAnswer.
                throw new FdtInvalidStateException("Cannot ReadDeviceTypeIdentity as DTM is not online.");
            }

            // This first transaction goes to source address 0, and its response is only used to
            // compare the reported address with the configured one.
            TRFIDTransactionRequest request = new TRFIDTransactionRequest(2) // Command 2
            {
                SourceAddress = 0
            };

            var requests = new FdtList<TransactionRequest>() { request };

            // Synchronous command execution:
            IAsyncResult asyncResult = ParentChannel.Communication.BeginCommunicationRequest(
                requests, CommunicationReference, null, null, null);
            var responses = ParentChannel.Communication.EndCommunicationRequest(asyncResult);
            // If this first response is missing or of another type, nothing is logged and the
            // method goes on to the identity request.
            if (responses.Count == 1 && responses.First() is TRFIDTransactionResponse)
            {
                TRFIDTransactionResponse response = (TRFIDTransactionResponse)responses.First();
                int addr;
                bool valid = Int32.TryParse(DeviceModel.DeviceDataset.DeviceAddresses.DeviceAddresses[0].Address, out addr);
                if (valid)
                {
                    // A mismatch is only logged and does not stop the check. Reported addresses 0
                    // and -1 are not treated as mismatches.
                    if (response.SourceAddress != addr && response.SourceAddress != 0 && response.SourceAddress != -1)
                    {
                        Logger.LogError(this, string.Format("Reader address '{0}' is not the same as the configured address in communication DTM '{1}'!",
                            response.SourceAddress, addr));
                    }
                }
                else
                {
                    Logger.LogError(this, "Invalid DeviceAddress object in device model!");
                }
            }

            // The identity request goes to the configured address, so an address that is not a
            // decimal integer throws here.
            request = new TRFIDTransactionRequest(9)
            {
                CommunicationData = new byte[] { 0x07, 0x40 },
                SourceAddress = Int32.Parse(DeviceModel.DeviceDataset.DeviceAddresses.DeviceAddresses[0].Address)
            };

            requests = new FdtList<TransactionRequest>() { request };

            // Synchronous command execution:
            asyncResult = ParentChannel.Communication.BeginCommunicationRequest(
                requests, CommunicationReference, null, null, null);
            responses = ParentChannel.Communication.EndCommunicationRequest(asyncResult);

            if (responses.Count == 1 && responses.First() is TRFIDTransactionResponse)
            {
                TRFIDTransactionResponse response = (TRFIDTransactionResponse)responses.First();

                byte[] buf = new byte[2];

                if (response.CommunicationData != null)
                {
                    // Copies response bytes 1 and 2. Data shorter than three bytes makes
                    // Array.Copy throw, which DeviceTypeCheck reports as NoAnswer.
                    Array.Copy(response.CommunicationData, 1, buf, 0, 2);
                }
                else
                {
                    log.Warn("trfidTransactionResponse.CommunicationData is null");
                }
                
                // When the response carries no data, buf stays {0, 0}, which
                // ValidateDeviceTypeIdentity reads as device type id 0.
                return buf;
            }
            else
            {
                throw new FdtOperationFailedException("Failed read device identification information because " +
                    "of invalid communication transaction response.");
            }
        }
        #endregion

        #region RawGenericCmd
        /// <summary>
        /// Returns all results through ref parameters. A sourceAddress of -1 selects the configured
        /// device address.
        /// </summary>
        public void ReadRawGenericTRFIDCmd(int sourceAddress, byte[] buf, ref int cmd, ref int errCode, ref byte[] retBuf, ref int numberOfMessages, ref int commErr, ref string commErrDesc)
        {
            // Reset before the early return, so a missing parent channel leaves errCode 0 and
            // every other output as the caller passed it.
            errCode = 0;

            TRFIDTransactionRequest request = new TRFIDTransactionRequest((Byte)cmd);

            request.CommunicationData = buf;
            request.SourceAddress = (sourceAddress == -1) ? Int32.Parse(DeviceModel.DeviceDataset.DeviceAddresses.DeviceAddresses[0].Address) : sourceAddress;

            if (ParentChannel == null)
            {
                return;
            }

            // Starting the request is outside the try block, so exceptions thrown here reach the
            // caller instead of being mapped to error codes.
            IAsyncResult asyncResult = ParentChannel.Communication.BeginCommunicationRequest(
                new FdtList<TransactionRequest>(request), CommunicationReference, null, null, null);

            try
            {
                FdtList<TransactionResponse> responses = ParentChannel.Communication.EndCommunicationRequest(asyncResult);

                // commErr and commErrDesc are only written when the response has error
                // information; otherwise they keep their incoming values. A non-numeric error code
                // makes Int32.Parse throw, which ends in the 5000 branch.
                if (responses[0].ErrorInformation != null)
                {
                    commErr = Int32.Parse(responses[0].ErrorInformation.ErrorCode);
                    commErrDesc = responses[0].ErrorInformation.ErrorDescriptor;
                }

                // An empty response list or a response of another type throws here, and the
                // general catch maps it to error 5000.
                retBuf = ((TRFIDTransactionResponse)responses[0]).CommunicationData;
                cmd = ((TRFIDTransactionResponse)responses[0]).CommandNumber;
                numberOfMessages = ((TRFIDTransactionResponse)responses[0]).NumberOfMessages;
                errCode = ((TRFIDTransactionResponse)responses[0]).ErrorCode;
            }
            catch (Fdt.FdtOperationFailedException ex)
            {
                // In each failure branch cmd and errCode are set to 255 and numberOfMessages to 0.
                // Only commErr tells the three cases apart: 4000 for operation failure, 3000 for
                // invalid state, 5000 for anything else.
                commErr = 4000;
                commErrDesc = "Communication error (4000)";
                cmd = 255;
                numberOfMessages = 0;
                errCode = 255;

                log.Error("Communication error occured!", ex);
            }
            catch (Fdt.FdtInvalidStateException ex)
            {
                commErr = 3000;
                commErrDesc = "Communication error";
                cmd = 255;
                numberOfMessages = 0;
                errCode = 255;

                log.Error("Communication error occured!", ex);
            }
            catch (Exception ex)
            {
                commErr = 5000;
                commErrDesc = "Communication error (5000)";
                cmd = 255;
                numberOfMessages = 0;
                errCode = 255;

                log.Error("Communication error occured!", ex);
            }
        }

        /// <summary>
        /// Unlike the ref-parameter variant, this method reports every failure by throwing. It
        /// serves as the transport that ReadWriteModel hands to ClientCommunication.
        /// </summary>
        public TRFIDTransactionResponse ReadRawGenericTRFIDCmd2(TRFIDTransactionRequest request)
        {
            if (request.SourceAddress == -1)
            {
                // This changes the caller's request object, so after the call it carries the
                // configured address instead of -1.
                request.SourceAddress = Int32.Parse(DeviceModel.DeviceDataset.DeviceAddresses.DeviceAddresses[0].Address);
            }

            FdtList<TransactionRequest> requests = new FdtList<TransactionRequest>(request);

            if (ParentChannel == null)
            {
                throw new Exception("this.ParentChannel is null!");
            }

            IAsyncResult asyncResult = ParentChannel.Communication.BeginCommunicationRequest(
                requests, CommunicationReference, null, null, null);

            FdtList<TransactionResponse> responses;

            try
            {
                responses = ParentChannel.Communication.EndCommunicationRequest(asyncResult);
            }
            catch (Exception ex)
            {
                // Any failure while waiting for the response is wrapped in
                // FdtOperationFailedException, and the original exception text goes into the
                // message.
                throw new FdtOperationFailedException(string.Format("Error reading device tag. Error: {0}", ex));
            }

            if (responses == null || responses.Count == 0)
            {
                throw new FdtOperationFailedException("TransactionResponse object list is null or empty!");
            }
            else
            {
                if (responses[0].ErrorInformation != null) 
                {
                    throw new FdtOperationFailedException("Error reading device tag. Error: " + responses[0].ErrorInformation.ErrorDescriptor);
                }
            }

            // The cast throws InvalidCastException if the parent returns a response that is not a
            // TRFID transaction response.
            return responses.Count > 0 ? (TRFIDTransactionResponse)responses[0] : null;
        }
        #endregion

        #region IDataModelCommunication
        public String ReadWriteModel(String invokeId, Brarivik.Model.DataModel.IBase_SpecModule commDataModel, object dataModel, Brarivik.Model.DataModel.eParameterKind kind, bool rw, Action<int, bool> progress, Action<String, Brarivik.Model.DataModel.tJobArgs4> finishedAction)
        {
            // The transport and data model are assigned again on every call before the job is
            // delegated, together with its invoke id, progress callback and finish callback.
            _clientCommunication.TRFIDServer = ReadRawGenericTRFIDCmd2;
            _clientCommunication.mCommDataModel = commDataModel;
            return _clientCommunication.ReadWriteModel(kind, dataModel, rw, finishedAction, invokeId, progress);
        }
        public bool WaitJobFinished(String jobId)
        {
            // Returns true at once and does not look at the given job id.
            return true;
        }
        public void CancelJob(String jobId)
        {
            _clientCommunication.CancelJob(jobId);
        }

        public void GoOnline()
        {
            if (CanConnect)
            {
                // Nothing happens when the base class reports that a connection cannot be made.
                Connect(synchronously: true);  // For Framework this seems to be synchronous. See dm operation!
            }
        }
        public void GoOffline()
        {
            // The disconnect is skipped while the client communication reports a running job, so
            // the connection stays up for that job.
            if (CanDisconnect && !_clientCommunication.IsRunning())
            {
                DtmOperation operation = new DtmOperation(
                    "ChildCommunication.Connect",
                    (op, cancellationToken) =>
                    {
                        Disconnect(false, synchronously: true);
                    });
                // The disconnect runs as a DTM operation that is started synchronously, so it
                // completes within this call.
                DtmComponent.DtmOperation.Start(operation, Fdt.Dtm.CommonComponent.Contract.DtmOperations.DtmOperationExecutionType.Synchronous);
            }
        }
        #endregion
    }
}
