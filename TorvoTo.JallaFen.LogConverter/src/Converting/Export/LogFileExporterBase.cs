/*
 * Defines what each exporter supplies: its output type, its file filter, a header and a line for
 * each log entry, along with the timestamp formats they share.
 */
using TorvoTo.JallaFen.LogConverter.Models.DataSource;
using TorvoTo.JallaFen.LogConverter.Misc;

namespace TorvoTo.JallaFen.LogConverter.Converting.Export
{
    public abstract class LogFileExporterBase
    {
        /// <summary>
        /// Covers only minutes and below, because callers put the total hours in front of it.
        /// </summary>
        protected const string cChannelTimestampFormat = @"\:mm\:ss\.ffffff";
        protected const string cRTCTimestampFormat = @"yyyy-MM-dd HH:mm:ss";

        public abstract ExportOutputType ExportOutputType { get; }
        public abstract string OutputFileFilter { get; }

        public abstract string ConstructFileHeader();
        public abstract string ConstructLogEntryLine(LogEntry logEntry, bool exportValuesAsText);
    }
}
