/*
 * Converts a parsed log file into an exported text file through a selectable exporter.
 * ConvertAsync first adds up the message counts for the channels and frame types chosen in the
 * settings. It then streams raw entries from the source file into one reused LogEntry and skips
 * any the settings filter out. It writes one line per kept entry through the selected exporter and
 * reports percentage progress. The thread culture is switched to invariant while writing, and
 * write failures come back as flags in the ConvertingResult.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.LogConverter.Converting.Export;
using TorvoTo.JallaFen.LogConverter.Misc;
using TorvoTo.JallaFen.LogConverter.Models;
using TorvoTo.JallaFen.LogConverter.Models.DataSource;
using TorvoTo.JallaFen.LogConverter.Models.FileWrappers;
using TorvoTo.JallaFen.LogConverter.Utils;
using ModelBase = TorvoTo.JallaFen.LogConverter.Models.ModelBase;

namespace TorvoTo.JallaFen.LogConverter.Converting {
    public class LogFileConverter : ModelBase {
        private LogFileExporterBase selectedExporter;
        private readonly List<LogFileExporterBase> availableExporters = new ();

        public List<LogFileExporterBase> AvailableExporters => availableExporters;

        /// <summary>
        /// Only the CSV exporter is registered, and it starts out selected, so SelectedExporter is
        /// non-null until a caller assigns null.
        /// </summary>
        public LogFileConverter() {
            availableExporters.Add(new CSVLogFileExporter());
            selectedExporter = availableExporters[0];
        }

        public LogFileExporterBase SelectedExporter {
            get => selectedExporter;
            set => OnPropertyChanged(ref selectedExporter, value);
        }

        public async Task<ConvertingResult> ConvertAsync(LogFileInfo sourceFileInfo, LogFileWrapper sourceFile, ExportSettings settings, ExportedFileWrapper exportedFileWrapper, IProgress<int> progress) {
            progress.Report(0);

            int currReportedProgress = 0;
            var conversionResult = new ConvertingResult {
                NumMessagesExported = 0
            };

            // The expected total adds, for every exported SENT and CAN channel, the counts of its
            // exported frame types. A null count adds 0, and the sum is widened to long. For
            // example, counts {A: 10, B: null, C: 5} with only A and B exported give 10.
            conversionResult.TotalNumMessagesToExport =
                sourceFileInfo.SENTChannelInfos.Values.Where(sentChannelInfo => settings.SENTExportSettings.ExportedChannels.Contains(sentChannelInfo.ChannelId)).SelectMany(sentChannelInfo => sentChannelInfo.MessageCounts.Where(messageCountEntry => settings.SENTExportSettings.ExportedFrameTypes.Contains(messageCountEntry.Key)).Select(messageCountEntry => messageCountEntry.Value)).Sum(messageCount => (long)(messageCount ?? 0)) +
                sourceFileInfo.CANChannelInfos.Values.Where(canChannelInfo => settings.CANExportSettings.ExportedChannels.Contains(canChannelInfo.CANChannelId)).SelectMany(canChannelInfo => canChannelInfo.MessageCounts.Where(messageCountEntry => settings.CANExportSettings.ExportedFrameTypes.Contains(messageCountEntry.Key)).Select(messageCountEntry => messageCountEntry.Value)).Sum(messageCount => (long)(messageCount ?? 0));

            // The variable named oldCulture holds the invariant culture to apply, while curCulture
            // keeps the caller's culture so it can be put back after the loop.
            CultureInfo oldCulture = CultureInfo.InvariantCulture;
            CultureInfo curCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = oldCulture;

            // The do/while(false) block lets a missing exporter break straight to the culture
            // restore instead of returning early.
            do {
                if (SelectedExporter == null) {
                    conversionResult.Success = false;
                    break;
                }

                try {
                    var exportedStreamWriter = exportedFileWrapper.StreamWriter;

                    string fileHeader = SelectedExporter.ConstructFileHeader();
                    if (!string.IsNullOrEmpty(fileHeader)) {
                        await exportedStreamWriter.WriteLineAsync(fileHeader);
                    }

                    // One LogEntry is refilled for every raw record. Records that are null or not
                    // applied correctly are skipped and not counted.
                    var parsedLogEntry = new LogEntry();
                    await foreach (Dictionary<int, object> rawLogDataEntry in sourceFile.ReadRawLogData()) {
                        if (rawLogDataEntry != null && parsedLogEntry.ApplyFromRaw(rawLogDataEntry, false) == LogEntry.RawDataApplicationResult.AppliedCorrectly) {
                            if (parsedLogEntry.IsSENTFrameRelated) {
                                // The null-forgiving casts rely on SENT-related entries having
                                // both a channel and a frame type set. The same holds for CAN
                                // entries below.
                                if (!settings.SENTExportSettings.ExportedChannels.Contains((ChannelId)parsedLogEntry.SENTChannelId!) ||
                                    !settings.SENTExportSettings.ExportedFrameTypes.Contains((SENTFrameType)parsedLogEntry.SENTFrameType!)) {
                                    continue;
                                }
                            }

                            if (parsedLogEntry.IsCANFrameRelated) {
                                if (!settings.CANExportSettings.ExportedChannels.Contains((CANChannelId)parsedLogEntry.CANChannelId!) ||
                                    !settings.CANExportSettings.ExportedFrameTypes.Contains((CANFrameType)parsedLogEntry.CANFrameType!)) {
                                    continue;
                                }
                            }

                            await exportedStreamWriter.WriteLineAsync(SelectedExporter.ConstructLogEntryLine(parsedLogEntry, settings.ExportValuesAsText));
                            conversionResult.NumMessagesExported++;

                            // Progress is exported messages over the expected total, rounded to a
                            // percentage. For example, 50 of 200 gives 25. A value is reported
                            // only when it rises above the last reported one.
                            int currProgress = (int) Math.Round((float) conversionResult.NumMessagesExported / conversionResult.TotalNumMessagesToExport * 100);
                            if (currProgress > currReportedProgress) {
                                progress.Report(currProgress);
                                currReportedProgress = currProgress;
                            }
                        }
                    }

                    conversionResult.Success = true;
                } catch (Exception exception) {
                    conversionResult.Success = false;
                    // A disk-full exception becomes NotEnoughDiskSpace, and any other exception
                    // becomes GeneralError. Lines already written stay in the output stream.
                    conversionResult.ErrorType = exception.IsNotEnoughSpace() ? ConvertingErrorType.NotEnoughDiskSpace : ConvertingErrorType.GeneralError;
                }
            } while (false);

            // This puts back the culture saved before the loop, on both the success path and the
            // failure path.
            Thread.CurrentThread.CurrentCulture = curCulture;

            return conversionResult;
        }
    }
}
