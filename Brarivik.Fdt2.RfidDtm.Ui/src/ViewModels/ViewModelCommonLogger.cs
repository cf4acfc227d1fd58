/*
 * Keeps a list of log lines for a view, each tagged with an icon chosen from its log type, and
 * offers one toolbar button that empties the list. The constructor sets English column headers as
 * placeholders. Initialize must then be called with a resource server; it builds the toolbar and
 * replaces the headers and caption with localized text. AddLog appends an entry and focuses it,
 * and the focus setter re-evaluates whether the clear button is enabled. CleanUp empties the
 * toolbar again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using log4net;
using Brarivik.Fdt2.RfidDtm.Ui.Entities;
using Brarivik.Fdt2.RfidDtm.Ui.Helpers;
using Brarivik.Fdt2.RfidDtm.Ui.Interfaces;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Ui.BaseViewModel;

namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
    internal class ViewModelCommonLogger : BaseViewModel, IFeatureLogView, IViewModelHeader
    {
        #region DependendyProperties

        /// <summary>
        /// The toolbar collection is held through GetValue/SetValue under this class as owner, not
        /// in a backing field, and the constructor assigns each instance its own collection.
        /// </summary>
        public static readonly DependencyProperty ToolbarItemsMainProperty =
            DependencyProperty.Register(nameof(ToolbarItemsMain), typeof(ObservableCollection<UiToolbarCommand>), typeof(ViewModelCommonLogger));

        #endregion DependendyProperties

        #region Definitions

        private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelCommonLogger));

        #endregion Definitions

        #region Fields

        /// <summary>
        /// Created once in the constructor and never replaced, so bindings to LogEntries stay
        /// attached and clearing empties it in place.
        /// </summary>
        private readonly ObservableCollection<LogEntry> _logEntries;
        private string _header;
        private string _headerTimeStamp;
        private string _headerLogType;
        private string _headerMessage;
        private LogEntry _focusedLogEntry;
        /// <summary>
        /// Built in BuildToolbarMain, so it stays null until Initialize has run.
        /// </summary>
        private UiToolbarCommand _commandClearLogEntries;
        private IResourceServer _resourceServer;
        private string _mainToolbarCaption;

        #endregion Fields

        #region Properties

        public ObservableCollection<UiToolbarCommand> ToolbarItemsMain
        {
            get => (ObservableCollection<UiToolbarCommand>)GetValue(ToolbarItemsMainProperty);
            set => SetValue(ToolbarItemsMainProperty, value);
        }

        public string MainToolbarCaption
        {
            get => _mainToolbarCaption;
            set => SetProperty(ref _mainToolbarCaption, value);
        }

        public ObservableCollection<LogEntry> LogEntries => _logEntries;

        public LogEntry FocusedLogEntry
        {
            get => _focusedLogEntry;
            // Every assignment, even of the same entry, makes the clear button re-query
            // OnCanClearLogEntries. This uses _commandClearLogEntries, so setting a focus before
            // Initialize throws NullReferenceException.
            set
            {
                SetProperty(ref _focusedLogEntry, value);
                _commandClearLogEntries.RaiseCanExecuteChanged();
            }
        }

        public string HeaderLogType
        {
            get => _headerLogType;
            set => SetProperty(ref _headerLogType, value);
        }

        public string HeaderTimeStamp
        {
            get => _headerTimeStamp;
            set => SetProperty(ref _headerTimeStamp, value);
        }

        public string HeaderMessage
        {
            get => _headerMessage;
            set => SetProperty(ref _headerMessage, value);
        }

        #endregion Properties

        #region Methods

        public ViewModelCommonLogger()
        {
            _logEntries = new ObservableCollection<LogEntry>();
            ToolbarItemsMain = new ObservableCollection<UiToolbarCommand>();

            // English texts shown until Initialize loads the localized ones.
            HeaderMessage = "Message";
            HeaderLogType = "Type";
            HeaderTimeStamp = "Date/Time";
            Header = " ";

            SetLanguage(Thread.CurrentThread.CurrentUICulture);
        }

        public void Initialize(IResourceServer resourceServer)
        {
            // Stored first because BuildToolbarMain reads its caption from the resource server.
            _resourceServer = resourceServer ?? throw new ArgumentNullException(nameof(resourceServer));

            BuildToolbarMain();

            HeaderTimeStamp = _resourceServer.GetText("IDS_RFID_LOGGER_HEADER_TIMESTAMP");
            HeaderLogType = _resourceServer.GetText("IDS_RFID_LOGGER_HEADER_LOGTYPE");
            HeaderMessage = _resourceServer.GetText("IDS_RFID_LOGGER_HEADER_MESSAGE");
            Header = _resourceServer.GetText("IDS_RFID_COMMON_LOGGER_HEADER");

            MainToolbarCaption = _resourceServer.GetText("IDS_RFID_BASIC_TOOLBAR_CAPTION_COMMON_LOGGER");
        }
        
        /// <summary>
        /// Information and any type not listed below get the information icon; for example,
        /// ELogType.SentData gets the send-data frame.
        /// </summary>
        public void AddLog(ELogType logType, string message)
        {
            LogEntry le = new LogEntry { LogType = logType, Message = message };
            switch (le.LogType)
            {
                case ELogType.Warning:
                    le.Image = ItemImagesHelper.GetImageFrame(ItemImage.LogWarning);
                    break;
                case ELogType.Error:
                    le.Image = ItemImagesHelper.GetImageFrame(ItemImage.LogError);
                    break;
                case ELogType.ReceivedData:
                    le.Image = ItemImagesHelper.GetImageFrame(ItemImage.LogReceiveData);
                    break;
                case ELogType.SentData:
                    le.Image = ItemImagesHelper.GetImageFrame(ItemImage.LogSendData);
                    break;
                case ELogType.Information:
                default:
                    le.Image = ItemImagesHelper.GetImageFrame(ItemImage.LogInformation);
                    break;
            }
            LogEntries.Add(le);
            // Focusing the new entry also refreshes the clear button, so it becomes enabled once
            // the first entry is added.
            FocusedLogEntry = _logEntries.Last();
        }

        public void ClearLogView()
        {
            _logEntries.Clear();
        }

        private void ClearToolbar()
        {
            // Works on a snapshot. Items with sub-items have those lists emptied first, then the
            // main collection itself is cleared.
            List<UiToolbarCommand> items = ToolbarItemsMain.ToList().FindAll(x => x.SubItems.Count > 0);
            foreach (UiToolbarCommand item in items)
            {
                item.SubItems.Clear();
            }
            ToolbarItemsMain.Clear();
        }


        private void BuildToolbarMain()
        {
            ClearToolbar();

            // The only toolbar button: OnClearLogEntries runs on click and OnCanClearLogEntries
            // decides whether it is enabled. Both glyph sizes use the same image.
            _commandClearLogEntries = new UiToolbarCommand(
                OnClearLogEntries, OnCanClearLogEntries,
                ERfidBasicCommandAction.Custom,
                ERfidItemType.Button,
                true, true, false)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_CLEAR_LOG_ENTRIES"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.Clear),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.Clear),
            };
            ToolbarItemsMain.Add(_commandClearLogEntries);
        }

        private bool OnCanClearLogEntries(object parameter)
        {
            // Enabled only while at least one entry exists; the check is re-run whenever
            // FocusedLogEntry is set.
            return _logEntries.Count > 0;
        }

        private void OnClearLogEntries(object parameter)
        {
            _logEntries.Clear();
        }

        public void CleanUp()
        {
            // Removes the toolbar items only; log entries are kept.
            ClearToolbar();
        }

        /// <summary>
        /// Starts as a single space in the constructor and becomes the localized header in
        /// Initialize.
        /// </summary>
        public string Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }

        #endregion Methods
    }
}
