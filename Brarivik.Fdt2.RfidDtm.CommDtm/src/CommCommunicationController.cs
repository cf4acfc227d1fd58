/*
 * Owns the serial link used by the RFID communication DTM. It opens the DeBus port on demand,
 * using the COM port and baud rate from the device dataset, and closes it when the parent channel
 * disconnects. While the port is open, every sent and received DeBus message is forwarded to the
 * UI as a log event. The _isOpenCommPort flag caches the open state between these calls.
 */
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;
using Brarivik.Fdt2.Dtm.Infrastructure;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using log4net;
using System;


namespace Brarivik.Fdt2.RfidDtm.CommDtm
{
    internal sealed class CommCommunicationController : CommunicationControllerWithChannels
    {
        static readonly ILog log = LogManager.GetLogger(typeof(CommCommunicationController));

        /// <summary>
        /// Result of the last OpenRealHW; it is cleared on parent disconnect, so the next
        /// transaction opens the port again.
        /// </summary>
        private bool _isOpenCommPort = false;

        public CommCommunicationController(IDtmComponent dtmComponent, DeviceModel deviceModel) :
            base(dtmComponent, deviceModel)
        {
        }
        
        /// <summary>
        /// Gets the device core instance as the communication DTM's DeviceModel instead of the general DeviceModel.
        /// </summary>
        public DeviceModel DeviceModel
        {
            get { return (DeviceModel)GetDeviceModel(); }
        }

        protected override void ParentChannelAbortCallback(AbortMessage abortMessage)
        {
            // Aborts from the parent channel always throw.
            throw new FdtOperationFailedException("ParentChannelAbortCallback is not supported by RFID communication DTM!");
        }

        /// <summary>
        /// The COM port name is "COM" plus the dataset value, e.g. "3" gives "COM3". A non-numeric
        /// baud rate makes Int32.Parse throw. Handlers are attached only when all three steps
        /// succeed, and the open flag keeps them from being attached twice.
        /// </summary>
        public bool OpenRealHW()
        {
            if (_isOpenCommPort)
            {
                return true;
            }

            log.Debug("Opening COM Port...");

            bool portOpened = DeviceModel.DeBusMessageHandling.SetComPortName(
                "COM" + DeviceModel.DeviceDataset.modelData["ConfigIdRS232;ConfigIdRS232;Comport"]);

            if (!DeviceModel.DeBusMessageHandling.SetBaudRate(Int32.Parse(DeviceModel.DeviceDataset.modelData["ConfigIdRS232;ConfigIdRS232;BaudRate"])))
            {
                portOpened = false;
            }

            if (!DeviceModel.DeBusMessageHandling.Open())
            {
                portOpened = false;
            }

            if (portOpened)
            {
                DeviceModel.DeBusMessageHandling.OnDeBusMessageSend += ReceiveDeBusMessageEvents;
                DeviceModel.DeBusMessageHandling.OnDeBusMessageReceived += ReceiveDeBusMessageEvents;
            }
            else
            {
                log.Error("Connecting to hardware failed! Please check COM port settings!");
                DtmComponent.Logger.LogError(this, "Connecting to hardware failed - Check COM port settings");
            }
            _isOpenCommPort = portOpened;
            return portOpened;
        }

        protected override void OnEndParentChannelDisconnect()
        {
            log.Debug("Closing COM Port and unsubscribing to DeBus communication message handler...");
            // The flag is cleared first, so a later OpenRealHW opens the port and subscribes the
            // handlers again.
            _isOpenCommPort = false;
            DeviceModel.DeBusMessageHandling.Close();
            DeviceModel.DeBusMessageHandling.OnDeBusMessageSend -= ReceiveDeBusMessageEvents;
            DeviceModel.DeBusMessageHandling.OnDeBusMessageReceived -= ReceiveDeBusMessageEvents;
        }
        

        private void ReceiveDeBusMessageEvents(object sender, Brarivik.Protocols.DeBus.SendDeBusMessageEventArgs e)
        {
            // Forwards an outgoing message to the UI log, tagged "Sent".
            DtmComponent.Functions.SendUiFunctionEvent(new TrfidLogEventMessage(e.DeBusMessage.Command, e.DeBusMessage.Data, "Sent", e.DeBusMessage.Destination, e.DeBusMessage.Source, e.DeBusMessage.Error, e.DeBusMessage.TimestampData));
        }

        private void ReceiveDeBusMessageEvents(object sender, Brarivik.Protocols.DeBus.ReceiveDeBusMessageEventArgs e)
        {
            // Forwards an incoming message to the UI log, tagged "Received".
            DtmComponent.Functions.SendUiFunctionEvent(new TrfidLogEventMessage(e.DeBusMessage.Command, e.DeBusMessage.Data, "Received", e.DeBusMessage.Destination, e.DeBusMessage.Source, e.DeBusMessage.Error, e.DeBusMessage.TimestampData));
        }

    }
}
