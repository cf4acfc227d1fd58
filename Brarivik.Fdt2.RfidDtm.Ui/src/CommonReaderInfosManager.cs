/*
 * Polls the reader's status over the RFID communication and shows transmit and reverse power in
 * the info view. StartStopContinousReadOfCommonValues toggles a two-second DispatcherTimer. Each
 * tick awaits GetTransmitAndReversePowerAsync, which sends a status request, decodes the reply
 * into a ReaderStatus and pushes it to the view. The first failed read turns polling off, blanks
 * the power fields, unchecks the power button and logs an error. _continousReadStarted and the
 * timer's IsEnabled are always set together, so the flag tells whether polling is on.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Fdt2.RfidDtm.Ui.Models.ReaderStatus;
using log4net;
using Brarivik.Model.DataModel.Resources;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    /// <summary>
    /// Manages the handling of the common reader values.
    /// </summary>
    internal class CommonReaderInfosManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CommonReaderInfosManager));

        /// <summary>
        /// Command code sent in the request built by GetTransmitAndReversePowerAsync to ask the
        /// reader for its status.
        /// </summary>
        private const int GetReaderStatusCode = 13;

        #region Members

        
        private readonly IFeatureReaderCommonValues _infosView;
        private readonly IBasicUiButtons _basicButtons;
        private readonly IFeatureLogView _logView;
        private readonly IResourceServer _resources;
        /// <summary>
        /// Built once in the private constructor and never replaced. It raises ticks only while
        /// IsEnabled is true.
        /// </summary>
        private readonly DispatcherTimer _pollTimer;

        /// <summary>
        /// Starts false, so the first toggle starts polling. It always holds the same value as
        /// _pollTimer.IsEnabled.
        /// </summary>
        private bool _continousReadStarted;
        private readonly IRfidCommunication _communication;


        #endregion


        /// <summary>
        /// Runs first through this() in the public constructor, so the timer and its Tick handler
        /// exist before any dependency is checked. A null argument then throws, and the timer is
        /// left disabled.
        /// </summary>
        private CommonReaderInfosManager()
        {
            _communication = null;
            _pollTimer = new DispatcherTimer();
            _pollTimer.Tick += pollTimer_Tick;
            _pollTimer.Interval = new TimeSpan(0, 0, 0, 2);
        }

        /// <param name="readerInfosView">
        /// The user interface common values manager has to work with.
        /// </param>
        /// <param name="logView">The log view.</param>
        public CommonReaderInfosManager(IRfidCommunication communication, 
            IFeatureReaderCommonValues readerInfosView, 
            IResourceServer resources, 
            IBasicUiButtons basicButtons,
            IFeatureLogView logView)
            : this()
        {
            log.Debug("Initialization of common reader values manager..");

            // Each dependency is checked in turn. The first null one throws ArgumentNullException,
            // and no later field is assigned.
            _communication = communication ?? throw new System.ArgumentNullException("communication", "RFID communicator must be set!");
            _resources = resources ?? throw new System.ArgumentNullException("resources", "Resource server must be set!");
            _basicButtons = basicButtons ?? throw new System.ArgumentNullException("basicButtons", "Basic buttons view must be set!");
            _infosView = readerInfosView ?? throw new System.ArgumentNullException("readerInfosView", "Info View must be set!");
            _logView = logView ?? throw new System.ArgumentNullException("logView", "Log view must be set!");
        }


        public void StartStopContinousReadOfCommonValues()
        {
            // The log text is chosen before the flag flips. It names the action about to happen,
            // which is "Stopping" when polling was on.
            log.Debug(_continousReadStarted
                ? "Stopping continious read of Reader status..."
                : "Starting continious read of Reader status...");
            _continousReadStarted = !_continousReadStarted;
            _pollTimer.IsEnabled = _continousReadStarted;
        }

        /// <summary>
        /// Returns true only when a reply was decoded and written to the view. A null reply or any
        /// exception gives false. Because errors are caught here, the timer handler only needs to
        /// check the result.
        /// </summary>
        public async Task<bool> GetTransmitAndReversePowerAsync()
        {
            try
            {
                log.Debug("Reading Reader status...");

                var response =
                    await _communication.SendRequestAsync(new CommandRequestMessage(GetReaderStatusCode), false);
                
                if (response == null)
                {
                    // No reply leaves the view untouched. The caller treats this like any other
                    // failure.
                    return false;
                }

                var status = ReaderStatus.Create(System.Linq.Enumerable.ToArray(response.Buffer), false);
                // In Field0 mode the units of all three powers are blanked, so their ToString
                // values appear without a unit.
                if (status.RfMode == RfMode.Field0)
                {
                    status.TransmitPower.Unit = string.Empty;
                    status.ReversePower.Unit = string.Empty;
                    status.JammerPower.Unit = string.Empty;
                }
                
                // The whole status goes to the view before the two power strings are set from the
                // same object.
                _infosView.AddStatus(status);
                _infosView.ReversePower = status.ReversePower.ToString();
                _infosView.TransmitPower = status.TransmitPower.ToString();

                return true;
            }
            catch (Exception ex)
            {
                log.Error("Error occured while reading/converting response from UHF Reader!", ex);
                return false;
            }
        }

        #region Private

        /// <summary>
        /// Async void Tick handler. A false result from the status read is the only thing that
        /// stops polling from inside this class.
        /// </summary>
        private async void pollTimer_Tick(object sender, EventArgs e)
        {
            if (!await GetTransmitAndReversePowerAsync())
            {
                // The first failed read stops polling. The flag is cleared. The power fields are
                // cleared, the power button is unchecked, and an error is logged, so the UI does
                // not show a running reader.
                _continousReadStarted = false;
                _pollTimer.IsEnabled = _continousReadStarted;
                _infosView.TransmitPower = string.Empty;
                _infosView.ReversePower = string.Empty;
                _basicButtons.SetButtonStatus(ERfidBasicButton.PowerButton, ERfidBasicButtonProperty.IsChecked, false);
                _logView.AddLog(ELogType.Error, _resources.GetText("IDS_RFID_COMMON_VAL_ERR_READ"));
            }
        }

        #endregion
    }
}
