using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.RfidDtm.Communication;
using Brarivik.Model.DataModel;
using Xunit;

namespace DtmUi.Tests
{
    /// <summary>The parameter read/write engine of the device DTM and its helpers.</summary>
    [Collection("Module")]
    public class ClientCommunicationTests
    {
        private readonly ModuleFixture _db;

        public ClientCommunicationTests(ModuleFixture db) { _db = db; }

        [Fact]
        public void WaitJobFinished_ReturnsForAJobThatALaterJobFinishedAfter()
        {
            var communication = new ClientCommunication();
            var module = _db.LoadModule();
            string first = communication.ReadWriteModel(eParameterKind.eParamKindAllKinds, module.Spec, false, (s, j) => { }, "first", null);
            communication.ReadWriteModel(eParameterKind.eParamKindAllKinds, module.Spec, false, (s, j) => { }, "second", null);
            while (communication.IsRunning())
            {
                Thread.Sleep(50);
            }

            Assert.True(Task.Run(() => communication.WaitJobFinished(first)).Wait(5000));
        }

        [Fact]
        public void ReadWriteModel_FinishesAJobWhoseFinishActionFailsAsFailedAndRunsTheNextJob()
        {
            var communication = new ClientCommunication();
            var module = _db.LoadModule();
            var results = new List<string>();
            string first = communication.ReadWriteModel(eParameterKind.eParamKindAllKinds, module.Spec, false,
                (s, j) => { results.Add(j.JobID + " " + s); if (results.Count == 1) throw new InvalidOperationException("screen closed"); }, "first", null);
            string second = communication.ReadWriteModel(eParameterKind.eParamKindAllKinds, module.Spec, false, (s, j) => results.Add(j.JobID + " " + s), "second", null);

            Assert.True(Task.Run(() => communication.WaitJobFinished(second)).Wait(5000));
            Assert.Equal(new[] { "first SUCCESS", "first FAILED", "second SUCCESS" }, results);
        }

        [Fact]
        public void ReadWriteModel_AJobThatTheDeviceFailsLeavesTheQueuedJobToRun()
        {
            string path = Path.Combine(_db.Folder, "Commands.db");
            File.Copy(_db.DevicePath, path, true);
            using (var connection = new SQLiteConnection("Data Source=" + path))
            using (var cmd = connection.CreateCommand())
            {
                connection.Open();
                cmd.CommandText = "ALTER TABLE Parameters ADD COLUMN cmdRead TEXT; UPDATE Parameters SET cmdRead = '9' WHERE ParameterId = 'Length'";
                cmd.ExecuteNonQuery();
            }
            var module = new CBase_Module();
            module.SetSourcePath(path);
            Assert.True(module.Load("TESTMOD"));
            var queued = new ManualResetEventSlim();
            int requests = 0;
            var results = new List<string>();
            var communication = new ClientCommunication
            {
                // the device does not answer the first request
                TRFIDServer = r => queued.Wait(5000) && Interlocked.Increment(ref requests) == 1 ? throw new TimeoutException() : new TRFIDTransactionResponse { CommunicationData = new byte[] { 10, 0 } }
            };
            communication.ReadWriteModel(eParameterKind.eParamKindAllKinds, module.Spec, false, (s, j) => results.Add(j.JobID + " " + s), "first", null);
            string second = communication.ReadWriteModel(eParameterKind.eParamKindAllKinds, module.Spec, false, (s, j) => results.Add(j.JobID + " " + s), "second", null);
            queued.Set();

            Assert.True(Task.Run(() => communication.WaitJobFinished(second)).Wait(5000));
            Assert.Equal(new[] { "first FAILED", "second SUCCESS" }, results);
        }

        [Fact]
        public void CancelJob_WithNoJobRunningDoesNothing()
        {
            new ClientCommunication().CancelJob("job");
        }

        [Fact]
        public void FirstItem_TakesTheItemsOfAListOneByOne()
        {
            string list = "A;BC;D";
            Assert.Equal(new[] { "A", "BC", "D", "" }, new[] { helpers.firstitem(ref list, ";"), helpers.firstitem(ref list, ";"), helpers.firstitem(ref list, ";"), list });
        }
    }
}
