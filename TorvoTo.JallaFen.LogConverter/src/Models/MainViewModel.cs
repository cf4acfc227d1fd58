/*
 * Acts as the view model for a log converter window. It loads a log file picked in an open dialog
 * into one shared LogFileInfo, then converts it to a file picked in a save dialog, filtering by
 * the flags in ExportSettingsViewModel and the per-channel ShouldBeExported values. Each operation
 * sets AppState and BusyIndicatorMessage on start and restores Idle and an empty message when it
 * completes normally. Timings and outcomes go to ApplicationLogData as timestamped lines.
 * ConvertLogFile relies on the file path stored by an earlier OpenLogFile, and conversion progress
 * reaches BusyIndicatorProgressPercent through a Progress<int>.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.LogConverter.Converting;
using TorvoTo.JallaFen.LogConverter.Misc;
using TorvoTo.JallaFen.LogConverter.Models.DataSource;
using TorvoTo.JallaFen.LogConverter.Models.FileWrappers;
using Microsoft.Win32;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace TorvoTo.JallaFen.LogConverter.Models
{
    /// <summary>
    /// Owns one converter, one LogFileInfo and one export settings view model for its whole
    /// lifetime, and each new load goes into the same LogFileInfo instance.
    /// </summary>
    public class MainViewModel: ModelBase
    {
        #region --- Properties ---

        public LogFileConverter LogFileConverter
        {
            get
            {
                return _logFileConverter;
            }
        }

        public AppState AppState
        {
            get
            {
                return _appState;
            }

            set
            {
                OnPropertyChanged(ref _appState, value);
            }
        }

        public string BusyIndicatorMessage
        {
            get
            {
                return _busyIndicatorMessage;
            }

            set
            {
                OnPropertyChanged(ref _busyIndicatorMessage, value);
            }
        }

        public int BusyIndicatorProgressPercent
        {
            get
            {
                return _busyIndicatorProgressPercent;
            }

            set
            {
                OnPropertyChanged(ref _busyIndicatorProgressPercent, value);
            }
        }

        public LogFileInfo OpenedLogFileInfo
        {
            get
            {
                return _openedLogFileInfo;
            }
        }

        public ExportSettingsViewModel ExportSettingsViewModel
        {
            get
            {
                return _exportSettingsViewModel;
            }
        }

        public ObservableCollection<string> ApplicationLogData
        {
            get
            {
                return _applicationLogData;
            }
        }

        #endregion

        #region --- Methods ---

        public async Task OpenLogFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Filter = Literals.LogFileFilter,
                CheckPathExists = true
            };

            bool? result = openFileDialog.ShowDialog();

            // A null dialog result counts as a cancel, the same as false.
            if(!result.GetValueOrDefault())
                return;

            // The using declaration keeps the wrapper open across the await, so it is disposed
            // only after loading finishes.
            using var logFile = new LogFileWrapper(openFileDialog.FileName);
            // IsFileReady writes the reason to the application log itself, so returning here needs
            // no further message.
            if (!IsFileReady(logFile))
                return;

            BusyIndicatorMessage = Literals.LoadingLogFileIndicatorMessage;
            AppState = AppState.LoadingLogFile;

            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            await OpenedLogFileInfo.LoadAsync(logFile);
            stopwatch.Stop();

            // Elapsed milliseconds divided by 1000f gives seconds, so 2350 ms is reported as 2.35.
            AddToApplicationLog($"Log file has loaded in {(stopwatch.ElapsedMilliseconds/1000f).ToString()} seconds. " +
                $"# Valid messages: {OpenedLogFileInfo.TotalValidMessagesCount}");
            // These lines are added only when the matching counter has recorded something, and
            // they rely on the counter's own string form for the details.
            if(OpenedLogFileInfo.UnsupportedMessagesCounter.HasAddedMessages)
            {
                AddToApplicationLog($"There're unsupported messages in the log file: {OpenedLogFileInfo.UnsupportedMessagesCounter}.");
            }
            if(OpenedLogFileInfo.MessagesWithReadingErrorsCounter.HasAddedMessages)
            {
                AddToApplicationLog($"There're messages with reading errors in the log file: {OpenedLogFileInfo.MessagesWithReadingErrorsCounter}.");
            }

            AppState = AppState.Idle;
            BusyIndicatorMessage = string.Empty;
        }

        public async Task ConvertLogFile()
        {
            // The save location defaults to the opened log's folder and base name, so
            // C:\logs\run1.log suggests run1 in C:\logs, with the extension coming from the
            // selected exporter's filter.
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = LogFileConverter.SelectedExporter.OutputFileFilter,
                InitialDirectory = Path.GetDirectoryName(OpenedLogFileInfo.FilePath),
                FileName = Path.GetFileNameWithoutExtension(OpenedLogFileInfo.FilePath),
            };

            bool? result = saveFileDialog.ShowDialog();

            if (!result.GetValueOrDefault())
                return;

            // The source is reopened by its stored path rather than kept open from loading,
            // because the loading wrapper was disposed when OpenLogFile ended.
            using var logFile = new LogFileWrapper(OpenedLogFileInfo.FilePath);
            if(!IsFileReady(logFile))
                return;
            // The output wrapper is created only after the source passes its check, and it goes
            // through the same readiness check.
            using var outputFile = new ExportedFileWrapper(saveFileDialog.FileName);
            if(!IsFileReady(outputFile))
                return;

            BusyIndicatorMessage = Literals.ConvertingLogFileIndicatorMessage;
            AppState = AppState.Converting;
            // Frame types are exported only if their dictionary entry is true, and channels only
            // if flagged ShouldBeExported. The results are hash sets, so repeated ids collapse
            // into one. SENT uses ChannelId and CAN uses CANChannelId.
            var exportSettings = new ExportSettings
            {
                SENTExportSettings = new()
                {
                    ExportedFrameTypes = ExportSettingsViewModel.SENTFrameTypesForExport
                        .Where(frameTypeEntry => frameTypeEntry.Value)
                        .Select(frameTypeEntry => frameTypeEntry.Key).ToHashSet(),
                    ExportedChannels = OpenedLogFileInfo.SENTChannelInfos.Values.Where(sentChannelInfo => sentChannelInfo.ShouldBeExported)
                        .Select(sentChannelInfo => sentChannelInfo.ChannelId).ToHashSet(),
                },
                CANExportSettings = new()
                {
                    ExportedFrameTypes = ExportSettingsViewModel.CANFrameTypesForExport
                        .Where(frameTypeEntry => frameTypeEntry.Value)
                        .Select(frameTypeEntry => frameTypeEntry.Key).ToHashSet(),
                    ExportedChannels = OpenedLogFileInfo.CANChannelInfos.Values.Where(canChannelInfo => canChannelInfo.ShouldBeExported)
                        .Select(canChannelInfo => canChannelInfo.CANChannelId).ToHashSet(),
                },
                ExportValuesAsText = ExportSettingsViewModel.ExportValuesAsText,
            };

            // Progress<int> captures the synchronization context at construction, so when this
            // runs on the UI thread, UpdateProgress reports come back on that thread.
            var progress = new Progress<int>(UpdateProgress);

            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            ConvertingResult convertingResult = await LogFileConverter.ConvertAsync(OpenedLogFileInfo, logFile, exportSettings, outputFile, progress);
            stopwatch.Stop();

            if(convertingResult.Success)
            {
                AddToApplicationLog($"Log file has exported in {(stopwatch.ElapsedMilliseconds / 1000f).ToString()} seconds. Total number of exported messages: {convertingResult.NumMessagesExported}");
            }
            else
            {
                // The disk-space hint is logged before the partial-export line, so the two appear
                // in that order.
                if(convertingResult.ErrorType == ConvertingErrorType.NotEnoughDiskSpace)
                {
                    AddToApplicationLog($"Please free up some disk space and try to export again.");
                }
                // A failed conversion still reports the elapsed time and exported versus total
                // messages, for example 500/2000.
                AddToApplicationLog($"Log file has exported in {(stopwatch.ElapsedMilliseconds / 1000f).ToString()} seconds. " +
                    $"Only a part has exported. Number of exported messages: {convertingResult.NumMessagesExported}/{convertingResult.TotalNumMessagesToExport}.");
            }

            AppState = AppState.Idle;
            BusyIndicatorMessage = string.Empty;
        }

        public void ClearApplicationLog()
        {
            _applicationLogData.Clear();
        }

        /// <summary>
        /// Returns true only for FileState.Ready. Otherwise it logs the path with a message chosen
        /// from the state, using the generic unknown text for any state other than in-use or
        /// not-exist.
        /// </summary>
        private bool IsFileReady(FileWrapper file)
        {
            if (file.FileState == FileState.Ready)
                return true;

            string fileStateString = file.FileState switch
            {
                FileState.ErrorFileInUse => Literals.LogFileIsInUse,
                FileState.ErrorNotExist => Literals.LogFileNotExist,
                _ => Literals.OpenLogFileErrorUnknown,
            };

            AddToApplicationLog(Literals.LogFilePathPrefix + file.FilePath + Literals.FileErrorLogMiddle + fileStateString);

            return false;
        }

        private void AddToApplicationLog(string addedString)
        {
            // The colons are escaped because TimeSpan custom formats need it, and hh is the hour
            // of the day from TimeOfDay, so a line reads like 14:05:09.
            _applicationLogData.Add(Literals.ApplicationLogTimestampPrefix + DateTime.Now.TimeOfDay.ToString("hh\\:mm\\:ss") + Literals.MergedString + addedString);
        }

        private void UpdateProgress(int value)
        {
            // Setting the property raises change notification through ModelBase, which lets the
            // busy indicator follow the converter's reported percentage.
            BusyIndicatorProgressPercent = value;
        }
        #endregion

        #region --- Fields ---

        private AppState _appState;
        private string _busyIndicatorMessage;
        private int _busyIndicatorProgressPercent;
        /// <summary>
        /// These readonly instances are created once and exposed through get-only properties, so
        /// bindings to them stay valid for the view model's lifetime.
        /// </summary>
        private readonly LogFileConverter _logFileConverter = new LogFileConverter();
        private readonly LogFileInfo _openedLogFileInfo = new LogFileInfo();
        private readonly ExportSettingsViewModel _exportSettingsViewModel = new ExportSettingsViewModel();
        private readonly ObservableCollection<string> _applicationLogData = new ObservableCollection<string>();
        #endregion
    }
}
