using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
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
