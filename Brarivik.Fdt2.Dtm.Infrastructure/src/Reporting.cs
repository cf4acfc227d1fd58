/*
 * Generates a single fixed XHTML report. BeginGenerateReport queues a DtmOperation that checks the
 * report id, writes a constant body to TestReport.xhtml in the given directory and returns the
 * file name. EndGenerateReport returns that name or rethrows the operation's failure. Reports is
 * an empty ReportInfo created in the constructor.
 */
using System;
using System.IO;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Reporting;
using log4net;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    public sealed class Reporting : IReporting
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Reporting));
        /// <summary>
        /// The only report id this class accepts; any other id makes the operation fail.
        /// </summary>
        private const int ReportId = 1;
        private const string ReportContent =
            "<body><h1>This is a test report created using DTM Common Component!</h1></body>";
        private const string ReportFileName = "TestReport.xhtml";
        private readonly DeviceModel _deviceModel;

        public Reporting(DeviceModel deviceModel)
        {
            _deviceModel = deviceModel;
            Reports = new ReportInfo();
        }

        public IAsyncResult BeginGenerateReport(int reportId, Uri directoryPath, ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            // The caller's callback is passed to the operation, but asyncState and progress are
            // not.
            DtmOperation<string> operation = new DtmOperation<string>("GenerateReport",
                (context, cancelToken) =>
            {
                if (reportId != ReportId)
                {
                    throw new FdtOperationFailedException("Invalid report id found.");
                }
                // File.CreateText overwrites an existing file of that name, so each run replaces
                // the previous report in the directory.
                StreamWriter writer = File.CreateText(Path.Combine(directoryPath.LocalPath, ReportFileName));
                writer.WriteLine(ReportContent);
                writer.Close();
                writer.Dispose();
                // Only the file name is returned, without the directory; the caller combines it
                // with directoryPath.
                return ReportFileName;
            },
                callback);
            _deviceModel.DtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.OperationThread);
            return operation;
        }

        public void CancelGenerateReport(IAsyncResult asyncResult)
        {
            ((DtmOperation<string>)asyncResult).Cancel();
        }

        /// <summary>
        /// Throws InvalidCastException for a result that did not come from BeginGenerateReport, and
        /// rethrows an FdtOperationFailedException raised for an unknown report id.
        /// </summary>
        public string EndGenerateReport(IAsyncResult asyncResult)
        {
            return ((DtmOperation<string>)asyncResult).GetResult();
        }

        public ReportInfo Reports { get; }
    }
}
