using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Brarivik.Model.Common.ExtensionLib;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.IdentArea;
using UiToolbarCommand = Brarivik.Model.Ui.ConfigContainer.Models.UiToolbarCommand;

namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
    /// <summary>One DeBus frame of the log: who sent it to whom, command, error and data.</summary>
    public class DebusLogEntry
    {
        public DateTime TimeStamp { get; set; } = DateTime.Now;

        /// <summary>Time stamp of the reader (ms, little-endian), empty when the frame had none.</summary>
        public string ReaderTime { get; set; }

        public byte Source { get; set; }

        public byte Destination { get; set; }

        public int Command { get; set; }

        public byte Error { get; set; }

        public int NumberOfMessages { get; set; }

        public string Data { get; set; }
    }

    /// <summary>
    /// View model of the DeBus log: the logged frames, the toolbar (logging on/off, export, clear,
    /// copy) and the ident header texts.
    /// </summary>
    public class ViewModelDebusLogger : Brarivik.Model.Ui.BaseViewModel.BaseViewModel
    {
        private readonly IViewIdentArea _identArea;
        private IResourceServer _resourceServer;
        private Action<object> _actionHandler;
        private Action _copyToClipboard;

        public ViewModelDebusLogger(IViewIdentArea identArea)
        {
            _identArea = identArea;
        }

        public ObservableCollection<DebusLogEntry> LogEntries { get; } = new ObservableCollection<DebusLogEntry>();

        public ObservableCollection<UiToolbarCommand> ToolbarItems { get; } = new ObservableCollection<UiToolbarCommand>();

        /// <summary>Sets the texts and builds the toolbar; the copy command copies the shown log.</summary>
        public void Initialize(IResourceServer resourceServer, Action copyToClipboard)
        {
            _resourceServer = resourceServer ?? throw new ArgumentNullException(nameof(resourceServer));
            _copyToClipboard = copyToClipboard;
            BuildToolbar();
        }

        public void RegisterToolbarActionHandler(Action<object> actionHandler)
        {
            _actionHandler = actionHandler;
            BuildToolbar();
        }

        private void BuildToolbar()
        {
            ToolbarItems.Clear();
            if (_resourceServer == null)
                return;
            ToolbarItems.Add(new UiToolbarCommand(Execute, null, ECommandAction.LoggingStartStop, EBarItemType.CheckButton) { Caption = _resourceServer.GetText("IDS_RFID_DEBUS_LOGGING") });
            ToolbarItems.Add(new UiToolbarCommand(Execute, null, ECommandAction.ExportToExcel, EBarItemType.Button) { Caption = _resourceServer.GetText("IDS_RFID_EXPORT_TO_EXCEL") });
            ToolbarItems.Add(new UiToolbarCommand(Execute, null, ECommandAction.ClearList, EBarItemType.Button) { Caption = _resourceServer.GetText("IDS_RFID_CLEAR_LIST") });
            ToolbarItems.Add(new UiToolbarCommand(x => _copyToClipboard?.Invoke(), null, ECommandAction.CUSTOM, EBarItemType.Button) { Caption = _resourceServer.GetText("IDS_COPY_CLIP") });
        }

        private void Execute(object command)
        {
            _actionHandler?.Invoke(command);
        }

        /// <summary>A frame of the DTM's communication log (source, destination, command, error, data, reader time).</summary>
        public void AddLogEntry(byte source, byte destination, byte command, byte error, byte[] data, byte[] timestamp)
        {
            LogEntries.Add(new DebusLogEntry
            {
                Source = source,
                Destination = destination,
                Command = command,
                Error = error,
                NumberOfMessages = 1,
                Data = (data ?? new byte[0]).ToHexHumanString(" "),
                ReaderTime = timestamp == null || timestamp.Length < 4 ? string.Empty : BitConverter.ToUInt32(timestamp, 0).ToString(CultureInfo.InvariantCulture)
            });
        }

        /// <summary>An answer of the DTM to a command (command, error, number of messages, data as text).</summary>
        public void AddLogEntry(int numberOfMessages, int command, byte error, string data)
        {
            LogEntries.Add(new DebusLogEntry { Command = command, Error = error, NumberOfMessages = numberOfMessages, Data = data });
        }

        public void ClearDebusLog()
        {
            LogEntries.Clear();
        }

        /// <summary>Shows (or hides) the preliminary-version mark with the version in the ident header.</summary>
        public void SetDisplayPreliminaryVersion(bool enable, string additionalText)
        {
            if (_identArea == null)
                return;
            _identArea.LabelPreliminaryVersion = enable
                ? (additionalText + " " + (_resourceServer?.GetText("IDS_PRELIMINARY_VERSION") ?? "Preliminary version")).Trim()
                : string.Empty;
        }
    }
}
