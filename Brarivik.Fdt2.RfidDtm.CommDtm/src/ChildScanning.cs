using System;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.Dtm.Infrastructure;
using log4net;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt;
using Fdt.Dtm;
using Fdt.Communication;

namespace Brarivik.Fdt2.RfidDtm.CommDtm
{
    /// <summary>
    /// Implements the standardized interface for device scanning.
    /// Sends the read address command to the currently connected device and returns the device ID.
    /// </summary>
    public sealed class ChildScanning : Fdt.Dtm.CommonComponent.Contract.Topology.IChildScanning
    {
        /// <summary>
        /// The log4net logging instance.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(typeof(ChildScanning));

        /// <summary>
        /// The FDT DTM component instance.
        /// </summary>
        private readonly Fdt.Dtm.CommonComponent.Contract.IDtmComponent _dtmComponent;

        /// <summary>
        /// Local reference of the device model.
        /// </summary>
        private readonly DeviceModel _deviceModel;

        #region Constructor
        /// <summary>
        /// Instantiate a local device scan manager
        /// </summary>
        /// <param name="dtmComponent">The FDT DTM component instance.</param>
        /// <param name="deviceModel">Reference to the device model.</param>
        public ChildScanning(Fdt.Dtm.CommonComponent.Contract.IDtmComponent dtmComponent, DeviceModel deviceModel)
        {
            // Every scan is started through this component, so a missing one is rejected here
            // rather than at the first scan.
            _dtmComponent = dtmComponent ?? throw new ArgumentNullException("dtmComponent");
            _deviceModel = deviceModel;
        }

        /// <summary>
        /// This method starts asynchronous read addresss.
        /// </summary>
        /// <param name="channelId">The ID of the channel where the attached devices will be scanned.</param>
        /// <param name="request">The scan request.</param>
        /// <param name="progress">Callback for progress updates.</param>
        /// <param name="callback">Callback for the completion of the operation.</param>
        /// <param name="asyncState">Custom data that is passed to the callbacks.</param>
        /// <returns>A <see cref="IAsyncResult">IAsyncResult</see> representing the asynchronous request</returns>
        public IAsyncResult BeginScanRequest(string channelId, Fdt.Communication.ScanRequest request, Fdt.ProgressCallback<FdtList<DeviceScanInfo>> progress, AsyncCallback callback, object asyncState)
        {
            // The operation object is also the IAsyncResult returned to the caller. EndScanRequest
            // and CancelScanRequest cast it back to this exact generic type. The lambda adapts the
            // plain (percent, list) progress to the FDT callback and passes asyncState along.
            var operation = new DtmOperation<FdtList<DeviceScanInfo>>(
                "CommDTM.ChildScanning.BeginScanRequest",
                (context, cancellationToken) =>
                {
                    return ProcessScanRequest(
                        channelId,
                        request,
                        (percent, intermediateResult) => progress(
                            new ProgressInfo<FdtList<DeviceScanInfo>>(percent, intermediateResult),
                            asyncState),
                        cancellationToken);
                },
                callback,
                asyncState);

            _dtmComponent.DtmOperation.Start(operation, Fdt.Dtm.CommonComponent.Contract.DtmOperations.DtmOperationExecutionType.Contract);

            return operation;
        }

        /// <summary>
        /// Cancels the ongoing (asynchronous) scanning of the currently connected device to read its ID.
        /// </summary>
        /// <param name="asyncResult">An <see cref="IAsyncResult">IAsyncResult</see> that represents the executed scanning request.</param>
        public void CancelScanRequest(IAsyncResult asyncResult)
        {
            // Only the object returned by BeginScanRequest may be passed here. Any other
            // IAsyncResult fails the cast below with InvalidCastException.
            if (asyncResult == null)
            {
                throw new ArgumentNullException("asyncResult");
            }

            ((DtmOperation)((DtmOperation<FdtList<DeviceScanInfo>>)asyncResult)).Cancel();
        }

        /// <summary>
        /// Asynchronous read address of the device
        /// </summary>
        /// <param name="asyncResult">An <see cref="IAsyncResult">IAsyncResult</see> that represents the scan request.</param>
        /// <returns>The <see cref="FdtList{DeviceScanInfo}">FdtList of DeviceScanInfo</see> for the channel containing the devices found during the scan, or <c>null</c> if the scan was cancelled.</returns>
        public FdtList<DeviceScanInfo> EndScanRequest(IAsyncResult asyncResult)
        {
            FdtList<DeviceScanInfo> retVal = null;
            try
            {
                // Any exception from the operation is logged and swallowed here, including
                // cancellation or a failed cast. A null result can therefore mean cancelled,
                // failed or no device found.
                retVal = ((DtmOperation<FdtList<DeviceScanInfo>>)asyncResult).GetResult();
            }
            catch (Exception ex)
            {
                log.Error("ProcessScanREquest message returned an invalid request result!", ex);
            }

            return retVal;
        }
        #endregion

        #region Private functions

        /// <summary>
        /// This method reads the device address.
        /// </summary>
        /// <param name="channelId">The ID of the channel where the attached devices will be scanned.</param>
        /// <param name="request">The scan request.</param>
        /// <param name="progress">Callback for progress updates.</param>
        /// <param name="cancellationToken">The DTM operation cancellation token.</param>
        /// <returns>The <see cref="FdtList{DeviceScanInfo}">FdtList of DeviceScanInfo</see> for the channel containing the devices found during the scan, or <c>null</c> if no device was found.</returns>
        private FdtList<DeviceScanInfo> ProcessScanRequest(string channelId, Fdt.Communication.ScanRequest request, Action<int, FdtList<DeviceScanInfo>> progress, DtmOperationCancellationToken cancellationToken)
        {
            // Connect, read address and disconnect always run as one sequence. The disconnect
            // comes before the cancellation check, so a scan cancelled meanwhile still leaves the
            // device disconnected.
            _deviceModel.ProcessConnectRequestMessage(new Brarivik.Fdt2.Ui.Messages.RequestResponse.ConnectRequestMessage());
            // Message: Read address
            CommandRequestMessage commandReadAddress = new CommandRequestMessage(9, new byte[] { 0x07, 0x40 }, 0);
            // The reply must be a CommandResponseMessage. Any other type throws here, and
            // EndScanRequest then returns null.
            CommandResponseMessage responseMessageReadAddress;
            try
            {
                responseMessageReadAddress = (CommandResponseMessage)_deviceModel.ProcessTRfidCommandMessage(commandReadAddress);
            }
            finally
            {
                // Message: Disconnect
                _deviceModel.ProcessDisconnectRequestMessage(new Brarivik.Fdt2.Ui.Messages.RequestResponse.DisconnectRequestMessage(/*forceDisconnect*/false));
            }

            FdtList<DeviceScanInfo> responseScanList = new FdtList<DeviceScanInfo>();

            // Cancellation is only honoured after the exchange has finished, and the reply is then
            // discarded.
            cancellationToken.ThrowIfCancellationRequested();

            // A null Buffer means no device answered, and the result is null rather than an empty
            // list. A non-null Buffer needs at least three bytes, since index 2 is read below.
            if (responseMessageReadAddress.Buffer != null)
            {
                TRFIDDeviceAddress deviceAddress = new TRFIDDeviceAddress(responseMessageReadAddress.SourceAddress, "", "", TRFIDDeviceAddress.AddressingModeSelection.Undefined);

                Fdt.Dtm.Network.PhysicalLayer physicalLayer = TRFIDInfo.CreatePhysicalLayerFsk();
                // The value built from the reply is 256 * Buffer[2] + Buffer[1], with Buffer[2] as
                // the high byte. For example, Buffer[2] = 0x01 and Buffer[1] = 0x2C give 256 + 44
                // = 300.
                DeviceScanInfo<TRFIDDeviceScanInfo> deviceScanInfo = new DeviceScanInfo<TRFIDDeviceScanInfo>(
                                                                             new TRFIDDeviceScanInfo(
                                                                                TRFIDBasicInfo.ProtocolId,
                                                                                deviceAddress,
                                                                                /*X vendorId*/0,
                                                                                /*X deviceId*/0,
                                                                                16 * 16 * responseMessageReadAddress.Buffer[2] + responseMessageReadAddress.Buffer[1],
                                                                                /*X functionTag*/0,
                                                                                /*X locationTag*/0,
                                                                                /*X deviceTag*/0,
                                                                                /*X vendorName*/0,
                                                                                /*X deviceModel*/0,
                                                                                /*X deviceName*/0,
                                                                                physicalLayer,
                                                                            /*X udtClassId*/0));

                responseScanList.Add(deviceScanInfo);
                // Progress is reported once, at 100 percent, and only when a device was found.
                progress(100, responseScanList);
            }
            else
            {
                return null;
            }

            return responseScanList;
        }
        #endregion Private functions
    }
}
