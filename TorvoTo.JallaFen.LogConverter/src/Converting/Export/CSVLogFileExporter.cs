/*
 * Turns log entries into semicolon-separated rows whose 22 fields line up with the columns from
 * ConstructFileHeader. Each row starts with the two timestamps, then channel and frame type, and
 * then branches on SENT or CAN frame type. Each branch fills only the columns its type uses and
 * pads the rest with empty fields, so every handled type yields exactly 22 fields. Three static
 * helpers append enum values, flag bits and runs of blanks to one shared list. The
 * exportValuesAsText flag picks between readable texts and raw forms.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using System.Collections.Generic;
using System.Linq;
using TorvoTo.JallaFen.LogConverter.Models.DataSource;
using TorvoTo.JallaFen.LogConverter.Misc;

namespace TorvoTo.JallaFen.LogConverter.Converting.Export
{
    public class CSVLogFileExporter : LogFileExporterBase
    {
        public override ExportOutputType ExportOutputType => ExportOutputType.Csv;
        /// <summary>
        /// Uses the description|pattern form that file dialog filters expect.
        /// </summary>
        public override string OutputFileFilter => "Comma-Separated Values (*.csv)|*.csv";

        public override string ConstructFileHeader()
        {
            // This column order is the contract for ConstructLogEntryLine: the 1-based numbers in
            // its trailing comments index into this list, so adding or moving a column means
            // changing the padding counts in every branch there.
            var lColumns = new List<string>()
            {
                "C-Time 1h",
                "RTC-Time",
                "CH",
                "Type",
                "Direction",
                "Error Type",
                "CRC",
                "Status",
                "Nibble Count",
                "Serial Data",
                "Slow CH ID",
                "Slow Data",
                "Fast CH-Message Code",
                "Fixed 0xF1",
                "Flag: RTR",
                "Flag: FDF",
                "Flag: BRS",
                "Flag: ESI",
                "Flag: EXT",
                "CAN-ID",
                "DLC",
                "Data"
            };
            return string.Join(";", lColumns);
        }

        public override string ConstructLogEntryLine(LogEntry logEntry, bool exportValuesAsText)
        {
            var lLogEntryItems = new List<string>();

            // Hours come from the truncated TotalHours, so they keep counting past 24, and the
            // TimeSpan format adds only minutes, seconds and microseconds; e.g. 1 day 2 h 5 min
            // 3.25 s gives 26:05:03.250000.
            lLogEntryItems.Add($"{(ulong)logEntry.ChannelTimestamp.TotalHours}{logEntry.ChannelTimestamp.ToString(cChannelTimestampFormat)}");   // 1
            // The format keeps whole seconds only, so any fraction is dropped.
            lLogEntryItems.Add($"{logEntry.RtcTimestamp.ToString(cRTCTimestampFormat)}");                                                       // 2

            if (logEntry.IsSENTFrameRelated)
            {
                //SENT Log Entry

                UpdateLogEntryItemsWithValue(logEntry.SENTChannelId.Value, lLogEntryItems, exportValuesAsText);                                 // 3
                UpdateLogEntryItemsWithValue(logEntry.SENTFrameType.Value, lLogEntryItems, exportValuesAsText);                                 // 4

                // Each case pads its row to 22 fields; a frame type not listed here leaves the row
                // at four fields.
                switch (logEntry.SENTFrameType.Value)
                {
                    case SENTFrameType.Fast:
                        UpdateLogEntryItemsWithValue(logEntry.FrameDirection, lLogEntryItems, exportValuesAsText);                              // 5

                        // Column 6 (Error Type) stays blank for good frames.
                        UpdateLogEntryWithEmptyValuesFor(1, lLogEntryItems);

                        lLogEntryItems.Add($"{logEntry.FastFrameCrc}");                                                                         // 7
                        lLogEntryItems.Add($"{logEntry.FastFrameStatus}");                                                                      // 8
                        lLogEntryItems.Add($"{logEntry.FastFrameNibbleCount}");                                                                 // 9
                        // Bytes become space-separated two-digit uppercase hex, e.g. {10, 255}
                        // gives 0x0A 0xFF; an empty array gives an empty field.
                        lLogEntryItems.Add($"{string.Join(" ", logEntry.FastFrameData.Select(dataByte => $"0x{dataByte:X2}"))}");               // 10

                        // Columns 11 to 22 (slow and CAN fields) stay blank.
                        UpdateLogEntryWithEmptyValuesFor(12, lLogEntryItems);
                        break;

                    case SENTFrameType.FastError:
                        lLogEntryItems.Add($"");  // 5

                        UpdateLogEntryItemsWithValue(logEntry.SENTErrorType, lLogEntryItems, exportValuesAsText);                               // 6
                        // The framing error code goes into column 7, the same column that holds
                        // the CRC of good fast frames.
                        UpdateLogEntryItemsWithValue(logEntry.FastFrameFramingErrorCode, lLogEntryItems, exportValuesAsText);                   // 7
                        // Columns 8 to 22: 7 + 15 = 22.
                        UpdateLogEntryWithEmptyValuesFor(15, lLogEntryItems);

                        break;

                    case SENTFrameType.Slow:
                        UpdateLogEntryItemsWithValue(logEntry.FrameDirection, lLogEntryItems, exportValuesAsText);                              // 5

                        // Columns 6 to 10 stay blank, so the slow ID lands in column 11.
                        UpdateLogEntryWithEmptyValuesFor(5, lLogEntryItems);

                        lLogEntryItems.Add($"{logEntry.SlowFrameId}");                                                                          // 11
                        lLogEntryItems.Add($"{logEntry.SlowFrameData}");                                                                        // 12

                        // Columns 13 to 22 stay blank.
                        UpdateLogEntryWithEmptyValuesFor(10, lLogEntryItems);
                        break;

                    case SENTFrameType.SlowError:
                        lLogEntryItems.Add($"");    // 5

                        UpdateLogEntryItemsWithValue(logEntry.SENTErrorType, lLogEntryItems, exportValuesAsText);                               // 6

                        // Columns 7 to 22 stay blank.
                        UpdateLogEntryWithEmptyValuesFor(16, lLogEntryItems);

                        break;
                }
            }
            else
            {
                //CAN Log Entry

                UpdateLogEntryItemsWithValue(logEntry.CANChannelId.Value, lLogEntryItems, exportValuesAsText);                                 // 3
                UpdateLogEntryItemsWithValue(logEntry.CANFrameType.Value, lLogEntryItems, exportValuesAsText);                                 // 4

                switch (logEntry.CANFrameType)
                {
                    case CANFrameType.CANFD:
                        UpdateLogEntryItemsWithValue(logEntry.FrameDirection, lLogEntryItems, exportValuesAsText);                              // 5

                        // Columns 6 to 14 (error type and all SENT fields) stay blank, so the
                        // first flag lands in column 15.
                        UpdateLogEntryWithEmptyValuesFor(9, lLogEntryItems);

                        var lFlags = logEntry.Flags;

                        // Flag bits: 0 FDF, 1 ERR (ESI), 2 BRS, 3 IDE (EXT), 4 RTR.
                        UpdateLogEntryItemsWithFlagState(lFlags.GetBit(4), "True", "False", lLogEntryItems, exportValuesAsText);                // 15
                        UpdateLogEntryItemsWithFlagState(lFlags.GetBit(0), "True", "False", lLogEntryItems, exportValuesAsText);                // 16
                        UpdateLogEntryItemsWithFlagState(lFlags.GetBit(2), "True", "False", lLogEntryItems, exportValuesAsText);                // 17
                        UpdateLogEntryItemsWithFlagState(lFlags.GetBit(1), "True", "False", lLogEntryItems, exportValuesAsText);                // 18
                        UpdateLogEntryItemsWithFlagState(lFlags.GetBit(3), "True", "False", lLogEntryItems, exportValuesAsText);                // 19

                        // The CAN ID is uppercase hex without padding, e.g. 291 gives 0x123.
                        lLogEntryItems.Add($"0x{logEntry.CANId:X}");                                                                            // 20
                        lLogEntryItems.Add($"{logEntry.DataLength}");                                                                           // 21
                        lLogEntryItems.Add($"{string.Join(" ", logEntry.CANFrameData.Select(dataByte => $"0x{dataByte:X2}"))}");                // 22
                        break;

                    case CANFrameType.CANFDError:
                        lLogEntryItems.Add($"");    // 5

                        UpdateLogEntryItemsWithValue(logEntry.CANErrorType, lLogEntryItems, exportValuesAsText);                               // 6
                        // Columns 7 to 22 stay blank, as in the SENT error rows.
                        UpdateLogEntryWithEmptyValuesFor(16, lLogEntryItems);

                        break;
                }
            }

            // Uses the same ';' as the header, so a full row has 21 separators.
            return string.Join(";", lLogEntryItems);
        }

        #region Helper Methods

        /// <summary>
        /// Text mode uses the GetDisplayName extension; raw mode uses interpolation, which gives
        /// the enum's ToString form, i.e. the member name for defined values.
        /// </summary>
        private static void UpdateLogEntryItemsWithValue<T>(T value, List<string> list, bool exportValuesAsText) where T : System.Enum
        {
            list.Add(exportValuesAsText ? value.GetDisplayName() : $"{value}");
        }

        /// <summary>
        /// Raw export writes 1 or 0; text export writes the caller's texts, here True or False.
        /// </summary>
        private static void UpdateLogEntryItemsWithFlagState(bool flagState, string flagTrueText, string flagFalseText, List<string> list, bool exportValuesAsText)
        {
            if (flagState)
            {
                list.Add(exportValuesAsText ? flagTrueText : "1");
            }
            else
            {
                list.Add(exportValuesAsText ? flagFalseText : "0");
            }
        }

        /// <summary>
        /// Appends count empty strings, each of which becomes an empty field between separators; a
        /// count of zero or less adds nothing.
        /// </summary>
        private static void UpdateLogEntryWithEmptyValuesFor(int count, List<string> list)
        {
            for (int i = 0; i < count; i++)
            {
                list.Add(string.Empty);
            }
        }

        #endregion
    }
}
