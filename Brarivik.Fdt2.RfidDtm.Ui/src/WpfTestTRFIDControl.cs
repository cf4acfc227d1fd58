using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Fdt2.RfidDtm.Ui.Entities;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Brarivik.Fdt2.Ui.ConfigContainer;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using Fdt;
using Fdt.Dtm;
using log4net;
using Microsoft.Win32;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    /// <summary>
    /// Control of the RFID test function (20002): hosts the BasicUi screen, is the screen's way to
    /// the reader (IRfidCommunication) and carries out the screen's actions with the tag actions,
    /// firmware update and reader information managers.
    /// </summary>
    public class WpfTestTRFIDControl : WpfFunction, IRfidCommunication
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WpfTestTRFIDControl));

        /// <summary>Time between two polls while "poll all" is on.</summary>
        private const int PollIntervalMs = 500;

        private readonly BasicUi _basicUi;
        private RfidCommunication _communication;
        private RfidTagActionsManager _tagActionsManager;
        private FirmwareUpdateManager _firmwareUpdateManager;
        private CommonReaderInfosManager _readerInfosManager;
        private CancellationTokenSource _pollAll;

        public WpfTestTRFIDControl()
        {
            _basicUi = new BasicUi();
            Content = _basicUi;
            _basicUi.OnRequestAction += BasicUi_OnRequestAction;
        }

        #region IRfidCommunication

        Task<CommandResponseMessage> IRfidCommunication.SendRequestAsync(CommandRequestMessage request, CancellationToken token, bool checkForEmptyResponseBuffer) =>
            _communication.SendRequestAsync(request, token, checkForEmptyResponseBuffer);

        Task<CommandResponseMessage> IRfidCommunication.SendRequestAsync(CommandRequestMessage request, bool checkForEmptyResponseBuffer) =>
            _communication.SendRequestAsync(request, checkForEmptyResponseBuffer);

        Task IRfidCommunication.HandlePollingOperationAsync(CommandResponseMessage response) => _communication.HandlePollingOperationAsync(response);

        Task IRfidCommunication.ParseTagData(CommandResponseMessage response) => _communication.ParseTagData(response);

        #endregion

        /// <summary>Loads the dataset of the DTM; its answer sets up the screen and the managers.</summary>
        public override void OnDtmFunctionInit()
        {
            DtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage> { new DatasetLoadRequestMessage() }, null, CallbackLoadDataModel, null);
        }

        private void CallbackLoadDataModel(IAsyncResult handle)
        {
            FdtList<DtmResponseMessage> responses;
            try
            {
                responses = DtmUiMessaging.EndSendMessages(handle);
            }
            catch (Exception ex)
            {
                log.Error("An error occurred when loading the dataset!", ex);
                return;
            }

            DispatchCall(() =>
            {
                if (!(responses.FirstOrDefault() is DatasetLoadResponseMessage))
                {
                    log.Error("InvalidMessageTypeMessage in CallbackLoadDataModel");
                    return;
                }

                _basicUi.Initialize(Path.Combine(GuiComponent.DtmRootPath, "CommonResource"));
                var resources = _basicUi.ResourceServer;
                _communication = new RfidCommunication(DtmUiMessaging, _basicUi.RfidTagActions, action => DispatchCall(action));
                _tagActionsManager = new RfidTagActionsManager(this, _basicUi.RfidTagActions, resources, _basicUi, _basicUi.LogView);
                _firmwareUpdateManager = new FirmwareUpdateManager(DtmUiMessaging, DtmOperation, resources, _basicUi.LogView, _basicUi.FirmwareUpdate);
                _readerInfosManager = new CommonReaderInfosManager(this, _basicUi.ReaderCommonInformations, resources, _basicUi, _basicUi.LogView);
                _basicUi.LoadLayoutSettings();
                IsUiInitialized = true;
            });
        }

        private async void BasicUi_OnRequestAction(object sender, ActionRequestEventArgs e)
        {
            try
            {
                await HandleActionAsync(e);
            }
            catch (Exception ex)
            {
                log.Error($"Action {e.Action} failed!", ex);
                _basicUi.LogView.AddLog(ELogType.Error, ex.Message);
            }
        }

        private async Task HandleActionAsync(ActionRequestEventArgs e)
        {
            // Sub-items of the toolbar carry their action as custom id.
            var action = e.Action == ERfidBasicCommandAction.Custom ? (ERfidBasicCommandAction)e.CustomActionId : e.Action;
            switch (action)
            {
                case ERfidBasicCommandAction.PollSelected:
                    await _communication.PollTagsAsync();
                    break;
                case ERfidBasicCommandAction.PollAll:
                    if (e.IsChecked)
                    {
                        StartPollAll();
                    }
                    else
                    {
                        _pollAll?.Cancel();
                    }
                    break;
                case ERfidBasicCommandAction.Flush:
                    _basicUi.RfidTagActions.ClearTagList();
                    break;
                case ERfidBasicCommandAction.ExportToExcel:
                    var save = new SaveFileDialog { Filter = "Comma-seperated values|*.csv" };
                    if (save.ShowDialog() == true)
                    {
                        _basicUi.ExportTaglistToCsv(save.FileName);
                    }
                    break;
                case ERfidBasicCommandAction.ReaderGetStatus:
                case ERfidBasicCommandAction.ReadDeviceInformationsCommonValues:
                    await _readerInfosManager.GetTransmitAndReversePowerAsync();
                    break;
                case ERfidBasicCommandAction.StartStopContinousReadingCommonValues:
                    _readerInfosManager.StartStopContinousReadOfCommonValues();
                    break;
                case ERfidBasicCommandAction.ReaderGetVersion:
                case ERfidBasicCommandAction.ReadDeviceInformationsFirmwareUpdate:
                    await _firmwareUpdateManager.GetDeviceInformationsAsync();
                    break;
                case ERfidBasicCommandAction.SelectUhfFirmwareFile:
                    var open = new OpenFileDialog { Filter = "Firmware|*.hex;*.txt|*.*|*.*" };
                    if (open.ShowDialog() == true)
                    {
                        await _firmwareUpdateManager.LoadFileAsync(open.FileName);
                    }
                    break;
                case ERfidBasicCommandAction.UpdateRfidFirmware:
                    await _firmwareUpdateManager.UpdateFirmwareAsync();
                    break;
                case ERfidBasicCommandAction.SaveDockingAndGridLayout:
                    _basicUi.SaveLayoutSettings();
                    break;
                case ERfidBasicCommandAction.ResetDockingUiAndGridLayout:
                    _basicUi.ResetUiLayout();
                    break;
                default:
                    // Trigger, poll/report mode, resets, HF diagnosis, DeBus logging and the
                    // personalization have no reader commands in this code base.
                    log.Warn($"Action {action} is not supported!");
                    _basicUi.LogView.AddLog(ELogType.Warning, $"{action}: not supported");
                    break;
            }
        }

        private void StartPollAll()
        {
            _pollAll?.Cancel();
            var cancel = _pollAll = new CancellationTokenSource();
            Task.Run(async () =>
            {
                while (!cancel.IsCancellationRequested)
                {
                    await _communication.PollTagsAsync();
                    await Task.Delay(PollIntervalMs);
                }
            });
        }

        public override void OnDtmFunctionClose(ProgressCallback progress, object asyncState)
        {
            _pollAll?.Cancel();
            _tagActionsManager?.Dispose();
            _basicUi.OnRequestAction -= BasicUi_OnRequestAction;
            _basicUi.SaveLayoutSettings();
            _basicUi.CleanUp();
        }
    }
}
