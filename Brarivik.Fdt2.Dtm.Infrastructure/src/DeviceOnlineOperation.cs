/*
 * Transfers a device's data model to and from the connected device through the controller's
 * IDataModelCommunication. A read or write begins by going online and then runs as a DtmOperation
 * on the operation thread. That operation starts a communication job and polls every 50 ms until
 * the job's result callback fires or cancellation is requested. The matching End call waits for
 * the result, always goes offline, and throws when the transfer failed, so each Begin must be
 * paired with its End. The job id and the finished flag are fields shared by all transfers of an
 * instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using log4net;
using Brarivik.Model.DataModel;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    /// <summary>
    /// Implements the online operations of a DeviceModel; status reads do not go online and report
    /// no status flags.
    /// </summary>
    public class DeviceOnlineOperation : IOnlineOperation
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DeviceOnlineOperation));

        private readonly DeviceModel _deviceModel;
        /// <summary>
        /// Null when the controller does not implement IDataModelCommunication, because it is
        /// obtained with an "as" cast.
        /// </summary>
        private readonly IDataModelCommunication _modelCommunication;
        /// <summary>
        /// Identifies the most recent job, so Cancel stops whichever transfer started last.
        /// </summary>
        private string _jobId;
        /// <summary>
        /// Set false when an operation starts and true by the job's result callback; the polling
        /// loops wait on it.
        /// </summary>
        private bool _jobFinished;
        public event DeviceStatusChangedEventHandler DeviceStatusChanged;

        public SupportedTransfer SupportedTransfers => SupportedTransfer.ReadFromDevice | SupportedTransfer.WriteToDevice;

        public DeviceOnlineOperation(DeviceModel deviceModel)
        {
            if (deviceModel == null)
            {
                throw new ArgumentNullException(nameof(deviceModel));
            }

            _modelCommunication = deviceModel.CommunicationController as IDataModelCommunication;
            _deviceModel = deviceModel;
        }

        /// <summary>
        /// Goes online before the operation is queued; EndReadDataFromDevice goes offline again.
        /// </summary>
        public IAsyncResult BeginReadDataFromDevice(ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            _modelCommunication.GoOnline();

            DtmOperation<bool> operation = new DtmOperation<bool>(
                "ReadDataFromConnectedDevice",
                (context, cancellationToken) =>
                {
                    _jobFinished = false;
                    // Intermediate progress from the job is wrapped into a ProgressInfo together
                    // with the caller's state; a null progress delegate is skipped.
                    return ReadDataFromDataModel((percent, intermediateResult) =>
                    {
                        progress?.Invoke(new ProgressInfo<bool>(percent, intermediateResult), asyncState);
                    }, cancellationToken);
                },
                callback,
                asyncState);

            _deviceModel.DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.OperationThread);
            return operation;
        }

        [SuppressMessage("ReSharper", "ParameterTypeCanBeEnumerable.Local", Justification = "Private method, ReSharper detects only incorrect interfaces")]
        private bool ReadDataFromDataModel(Action<int, bool> progress, DtmOperationCancellationToken cancellationToken)
        {
            bool success = false;
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            // The three parameter kinds are combined with a bitwise OR, so a single job reads all
            // of them; the "false" argument selects reading.
            _jobId = _modelCommunication.ReadWriteModel(
                Guid.NewGuid().ToString(),
                null,
                _deviceModel.InstanceDataModel,
                eParameterKind.Tool_Paras | eParameterKind.Tool_Paras_x_Const_Konf | eParameterKind.Ident_Experts,
                false, //read
                progress,
                (resultString, resultArguments) =>
                {
                    // Any result string other than exactly "SUCCESS" leaves success false, but the
                    // job is still marked finished so the wait below ends.
                    if (resultString == "SUCCESS")
                    {
                        success = true;
                    }

                    _jobFinished = true;
                });

            // Cancellation ends the wait without waiting for the job result; the job itself is
            // stopped by CancelJob in the Cancel methods.
            while (!_jobFinished && !cancellationToken.IsCancellationRequested)
            {
                Thread.Sleep(50);
            }

            // A cancelled read returns without storing data, even when the job had already
            // succeeded.
            if (!success || cancellationToken.IsCancellationRequested)
            {
                log.Warn("Error reading complete data from device (parameters, DtmKind Parameters and data points for identification)!");
                return success;
            }

            _deviceModel.DeviceDataset.modelData = _deviceModel.InstanceDataModel.Spec.GetModelData(eParameterKind.Tool_Paras_x_Const_Konf);
            _deviceModel.SaveDataSet();
            _deviceModel.UpdateVariables();

            log.Info("Read complete data successfully from device (parameters, DtmKind Parameters and data points for identification).");
            return success;
        }

        public void CancelReadDataFromDevice(IAsyncResult asyncResult)
        {
            // Cancels both the communication job and the DtmOperation; a result of another type is
            // ignored by the "as" cast.
            _modelCommunication.CancelJob(_jobId);
            (asyncResult as DtmOperation<bool>)?.Cancel();
        }

        public void EndReadDataFromDevice(IAsyncResult asyncResult)
        {
            EndTransfer(asyncResult, "Reading the data from the device");
        }

        /// <summary>
        /// Waits for a transfer, so the connection is closed after it, and hands a failure on to the frame.
        /// </summary>
        private void EndTransfer(IAsyncResult asyncResult, string transfer)
        {
            bool success;
            try
            {
                // GetResult waits for the operation and rethrows its failure; the finally block
                // still takes the device offline in that case.
                success = ((DtmOperation<bool>)asyncResult).GetResult();
            }
            finally
            {
                _modelCommunication.GoOffline();
            }

            // A false result, including one caused by cancellation, becomes an
            // FdtOperationFailedException, for example "Writing the data to the device failed.".
            if (!success)
            {
                throw new FdtOperationFailedException(transfer + " failed.");
            }
        }

        public IAsyncResult BeginWriteDataToDevice(ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            _modelCommunication.GoOnline();

            DtmOperation<bool> operation = new DtmOperation<bool>(
                "WriteDataToConnectedDevice",
                (context, cancellationToken) =>
                {
                    _jobFinished = false;
                    return WriteDataToDatamodel((percent, intermediateResult) =>
                    {
                        progress?.Invoke(new ProgressInfo<bool>(percent, intermediateResult), asyncState);
                    }, cancellationToken);
                },
                callback,
                asyncState);

            _deviceModel.DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.OperationThread);
            return operation;
        }

        /// <summary>
        /// Unlike the read, this only reports success and stores nothing locally. Cancellation
        /// leaves success as it was when the wait ended.
        /// </summary>
        private bool WriteDataToDatamodel(Action<int, bool> progress, DtmOperationCancellationToken cancellationToken)
        {
            bool success = false;
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            // Same job as the read, with "true" selecting writing.
            _jobId = _modelCommunication.ReadWriteModel(
                Guid.NewGuid().ToString(),
                null,
                _deviceModel.InstanceDataModel,
                eParameterKind.Tool_Paras | eParameterKind.Tool_Paras_x_Const_Konf | eParameterKind.Ident_Experts,
                true, //write
                progress,
                (resultString, resultArguments) =>
                {
                    if (resultString == "SUCCESS")
                    {
                        success = true;
                    }

                    _jobFinished = true;
                });

            while (!_jobFinished && !cancellationToken.IsCancellationRequested)
            {
                Thread.Sleep(50);
            }

            if (success)
            {
                log.Info("Complete data successfully written to device (parameters, DtmKind Parameters and data points for identification).");
            }
            else
            {
                log.Warn("Error writing complete data to device!");
            }

            return success;
        }

        public void CancelWriteDataToDevice(IAsyncResult asyncResult)
        {
            _modelCommunication.CancelJob(_jobId);
            (asyncResult as DtmOperation<bool>)?.Cancel();
        }

        public void EndWriteDataToDevice(IAsyncResult asyncResult)
        {
            EndTransfer(asyncResult, "Writing the data to the device");
        }

        /// <summary>
        /// Does not touch the communication; the operation only checks for cancellation.
        /// </summary>
        public IAsyncResult BeginReadDeviceStatus(ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            DtmOperation<DeviceStatus> operation = new DtmOperation<DeviceStatus>(
                "GetStatusFromDevice",
                (context, cancellationToken) =>
                {
                    _jobFinished = false;
                    return GetDeviceStatus(cancellationToken);
                },
                callback,
                asyncState);

            _deviceModel.DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.OperationThread);
            return operation;
        }

        private DeviceStatus GetDeviceStatus(DtmOperationCancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                // A cancelled status read yields null instead of a status.
                return null;
            }

            return new DeviceStatus(StatusFlag.None);
        }

        public DeviceStatus EndReadDeviceStatus(IAsyncResult asyncResult)
        {
            // Yields null when the result is not a DtmOperation<DeviceStatus>.
            return (asyncResult as DtmOperation<DeviceStatus>)?.GetResult();
        }
    }
}
