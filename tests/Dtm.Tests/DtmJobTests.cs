using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;
using Brarivik.Fdt2.Dtm.Infrastructure;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using Fdt;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Network;
using FdtFrame;
using Xunit;

namespace Dtm.Tests
{
    /// <summary>The jobs of the two RFID DTMs, run from the frame stand-in against the DeBus reader stand-in.</summary>
    [Collection("Dtm")]
    public class DtmJobTests
    {
        private readonly DtmFixture _fixture;

        public DtmJobTests(DtmFixture fixture)
        {
            _fixture = fixture;
        }

        private static T WaitFor<T>(Func<T> value, Func<T, bool> done, int milliseconds = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            T current = value();
            while (!done(current) && DateTime.Now < end)
            {
                Thread.Sleep(20);
                current = value();
            }
            return current;
        }

        private static void Connect(DtmInstance device)
        {
            var response = (ConnectResponseMessage)device.SendUiMessages(new ConnectRequestMessage()).Single();
            Assert.False(response.ErrorOccured, response.ErrorMessage);
        }

        [Fact]
        public void Catalogue_BothDtmsListTheirTypeFromTheRegistryAndDatabase_WithBitmapAndIcon()
        {
            var frame = new Frame(_fixture.DtmRoot, Path.Combine(_fixture.Folder, "catalogue"));
            foreach (var (configuration, name, version, image) in new[]
            {
                (typeof(Brarivik.Fdt2.RfidDtm.CommDtm.Configuration.DtmConfiguration), "TRFIDCOMM", "1.0.0", "trfidcomm.png"),
                (typeof(Brarivik.Fdt2.RfidDtm.DeviceDtm.Configuration.DtmConfiguration), "TRFIDREADER", "2.1", "trfidreader.png"),
            })
            {
                var dtm = frame.LoadDtm(configuration);
                var type = dtm.GetDeviceTypes().Single();
                Assert.Equal(name, type.Identity.Name);
                Assert.Equal(version, type.Identity.Version);
                Assert.Equal(type.Identity.Id, dtm.Configuration.GetDeviceType(type.Identity.Id).Identity.Id);

                var bitmapId = dtm.Resources.GetFdtBitmaps(type.Identity.Id).Single().BitmapId;
                Assert.Equal(image, bitmapId);
                using (var bitmap = dtm.Resources.GetBitmap(bitmapId))
                    Assert.Equal(16, bitmap.Width);
                using (var icon = dtm.Resources.GetIcon(dtm.Resources.GetFdtIcons(type.Identity.Id).Single().IconId))
                    Assert.Equal(16, icon.Width);
            }
            Assert.Equal(new Guid("00000002-0002-0002-0000-000000000000"),
                frame.LoadDtm(typeof(Brarivik.Fdt2.RfidDtm.DeviceDtm.Configuration.DtmConfiguration)).GetDeviceTypes().Single().Identity.Id);
        }

        [Fact]
        public void Instance_DeviceUnderCommChannel_DatasetIsCreatedSavedAndLoadedBack()
        {
            using (var rig = _fixture.NewRig())
            {
                Assert.Equal("Channel 1", rig.Comm.CommunicationChannels.Single().Id);
                Assert.True(File.Exists(Path.Combine(rig.Device.DatasetFolder, DeviceDataset.PersistencyKey)));
                Rig.SetModelValue(rig.Device, "Power", "33");
                var address = new TRFIDDeviceAddress(0x3F);
                ((IDeviceModel)rig.Device.Model).NetworkData.SetAddressInfo(new AddressInfo(TRFIDBasicInfo.ProtocolId) { DeviceAddresses = new FdtList<DeviceAddress>(new DeviceAddress<TRFIDDeviceAddress>(1, address)) });

                rig.Frame.Reload(rig.Device);
                rig.Frame.Reload(rig.Comm);

                var dataset = ((DeviceModel)rig.Device.Model).DeviceDataset;
                Assert.Equal("TRFIDREADER", dataset.moduleType);
                Assert.Equal(4660, dataset.deviceTypeId);
                Assert.Equal("63", dataset.DeviceAddresses.DeviceAddresses.Single().Address);
                Assert.Equal("33", Rig.GetModelValue(rig.Device, "Power"));
                // The channel keeps its child: a third DTM is refused only once two are on it.
                Assert.Contains(rig.Device.DtmSystemTag, ((DeviceModelWithChannels)rig.Comm.Model).ChildSubTopology.GetChannelTopology()[rig.Channel]);
                // Instance data is served with the frame's component.
                var instanceData = rig.Device.Model.InstanceData;
                Assert.NotNull(instanceData.EndGetDataInfo(instanceData.BeginGetDataInfo(null, null, null)));
            }
        }

        [Fact]
        public void InstanceData_CallsTheCallerBackWhenTheReadIsDone()
        {
            using (var rig = _fixture.NewRig())
            {
                var done = new ManualResetEventSlim();
                rig.Device.Model.InstanceData.BeginRead(new FdtList<Fdt.Dtm.DataAccess.ReadRequest>(), null, result => done.Set(), null);
                Assert.True(done.Wait(5000));
            }
        }

        [Fact]
        public void Topology_ChannelTakesTwoChildrenAtMost()
        {
            using (var rig = _fixture.NewRig())
            {
                var second = rig.Frame.CreateInstance(rig.DeviceDtm, rig.DeviceDtm.GetDeviceTypes().Single(), "second", rig.Comm, rig.Channel);
                Assert.Throws<FdtOperationFailedException>(() => rig.Frame.CreateInstance(rig.DeviceDtm, rig.DeviceDtm.GetDeviceTypes().Single(), "third", rig.Comm, rig.Channel));
                rig.Frame.Remove(second);
                rig.Frame.CreateInstance(rig.DeviceDtm, rig.DeviceDtm.GetDeviceTypes().Single(), "third", rig.Comm, rig.Channel);
            }
        }

        [Fact]
        public void Connect_ThroughCommDtmToReader_GoesOnlineAndOfflineAgain()
        {
            using (var rig = _fixture.NewRig())
            {
                var controller = rig.Device.Model.CommunicationController;
                Assert.Equal(CommunicationControllerState.CommunicationAllowed, controller.ConnectionStatus);

                Connect(rig.Device);

                Assert.Equal(CommunicationControllerState.Connected, controller.ConnectionStatus);
                Assert.Equal(DeviceTypeCheckResult.MatchFound, WaitFor(() => rig.Device.DeviceTypeCheckResult, r => r != null));
                Assert.Equal(new byte[] { 2, 9 }, rig.Reader.Received.ToArray());

                var response = (DisconnectResponseMessage)rig.Device.SendUiMessages(new DisconnectRequestMessage()).Single();
                Assert.False(response.ErrorOccured, response.ErrorMessage);
                Assert.Equal(CommunicationControllerState.CommunicationAllowed, controller.ConnectionStatus);
            }
        }

        [Fact]
        public void DeviceTypeCheck_WrongReader_IsReportedToTheParentAndDisconnects()
        {
            using (var rig = _fixture.NewRig())
            {
                rig.Reader.Memory[0x07] = 0x99;

                Connect(rig.Device);

                Assert.Equal(DeviceTypeCheckResult.MatchNotFound, WaitFor(() => rig.Device.DeviceTypeCheckResult, r => r != null));
                Assert.Equal(CommunicationControllerState.CommunicationAllowed, WaitFor(() => rig.Device.Model.CommunicationController.ConnectionStatus, s => s == CommunicationControllerState.CommunicationAllowed));
            }
        }

        [Fact]
        public void Scan_FindsTheReaderWithItsAddressAndType()
        {
            using (var rig = _fixture.NewRig())
            {
                var scanning = rig.Comm.Model.ChildCommunicationChannel.Scanning;
                var found = scanning.EndScanRequest(scanning.BeginScanRequest(rig.Channel, new ScanRequest(), (progress, state) => { }, null, null));

                var reader = (TRFIDDeviceScanInfo)found.Single().ScanInfo;
                Assert.Equal(0x3F, reader.Address.ShortAddress);
                Assert.Equal(0x1234, reader.DeviceTypeCode);
                Assert.Equal(TRFIDBasicInfo.ProtocolId, reader.BusProtocolId);
            }
        }

        [Fact]
        public void RawCommand_FromDeviceDtm_ReachesTheReaderAndItsAnswerComesBack()
        {
            using (var rig = _fixture.NewRig())
            {
                Connect(rig.Device);

                var response = (CommandResponseMessage)rig.Device.SendUiMessages(new CommandRequestMessage(2, new byte[0])).Single();

                Assert.Equal(0, response.CommErrorNumber);
                Assert.Equal(0, response.ErrorNumber);
                Assert.Equal(2, response.CommandNumber);
                Assert.Equal(BitConverter.GetBytes(rig.Reader.SerialNumber), response.Buffer.Take(4).ToArray());
                // The communication DTM logs the traffic for its DeBus log.
                Assert.NotNull(rig.Comm.WaitForUiEvent<TrfidLogEventMessage>(m => m.type == "Received" && m.cmdNb == 2, 2000));
            }
        }

        [Fact]
        public void RawCommand_NotConnected_AnswersWithACommunicationError()
        {
            using (var rig = _fixture.NewRig())
            {
                var response = (CommandResponseMessage)rig.Device.SendUiMessages(new CommandRequestMessage(2, new byte[0])).Single();

                Assert.Equal(4000, response.CommErrorNumber);
                Assert.Equal(255, response.CommandNumber);
                Assert.Empty(rig.Reader.Received);
            }
        }

        [Fact]
        public void Transaction_ParentTheFrameCannotGive_EndsWithTheDefaultResponse()
        {
            using (var rig = _fixture.NewRig())
            {
                // A reader at the top of the project: the frame has no parent DTM to give it.
                var lone = rig.Frame.CreateInstance(rig.DeviceDtm, rig.DeviceDtm.GetDeviceTypes().Single(), "RFID reader without parent");
                var transaction = System.Threading.Tasks.Task.Run(() => ((DeviceModel)lone.Model).SendTransactionAsDtmMessage(null, null));

                Assert.True(transaction.Wait(10000), "no answer within 10 s");
                Assert.IsType<DefaultResponseMessage>(transaction.Result);
            }
        }

        /// <summary>A device model whose command function reports its progress, as the base layer lets it.</summary>
        private sealed class ReportingModel : Brarivik.Fdt2.RfidDtm.DeviceDtm.DeviceModel
        {
            protected override FunctionResult ExecuteCommandFunction(int functionId, IEnumerable<FunctionArgument> parameters, Action<string, int> progress, DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
            {
                progress("half", 50);
                return new FunctionResult(true);
            }
        }

        [Fact]
        public void WithoutTheOptionalProgressCallback_CommandFunctionAndUploadEnd()
        {
            using (var rig = _fixture.NewRig())
            {
                var model = new ReportingModel();
                model.Initialize(rig.Device, DatasetState.Initialized, null, null);
                ICommandFunction function = model;
                Assert.True(function.EndExecute(function.BeginExecute(1, new FdtList<FunctionArgument>(), null, null, null)).Success);

                var online = rig.Device.Model.OnlineOperations;
                var upload = online.BeginReadDataFromDevice(null, null, null);
                bool ended = upload.AsyncWaitHandle.WaitOne(10000);
                if (!ended)
                    online.CancelReadDataFromDevice(upload);
                Assert.True(ended, "the upload does not end");
                online.EndReadDataFromDevice(upload);
            }
        }

        [Fact]
        public void Parameters_UploadReadsTheReaderAndDownloadWritesIt()
        {
            using (var rig = _fixture.NewRig())
            {
                var online = rig.Device.Model.OnlineOperations;
                online.EndReadDataFromDevice(online.BeginReadDataFromDevice((p, s) => { }, null, null));

                Assert.Equal("80", Rig.GetModelValue(rig.Device, "Power"));
                Assert.Equal("500", Rig.GetModelValue(rig.Device, "Cycle"));
                Assert.Equal("1", Rig.GetModelValue(rig.Device, "Mode"));

                Rig.SetModelValue(rig.Device, "Power", "42");
                Rig.SetModelValue(rig.Device, "Cycle", "1000");
                online.EndWriteDataToDevice(online.BeginWriteDataToDevice((p, s) => { }, null, null));

                Assert.Equal(new byte[] { 42, 0xE8, 0x03, 1 }, rig.Reader.Memory.Skip(0x10).Take(4).ToArray());
            }
        }

        [Fact]
        public void Parameters_EditorReadRequest_AnswersWithTheReadersValues()
        {
            using (var rig = _fixture.NewRig())
            {
                Connect(rig.Device);
                var request = new Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<string>();
                request.Add("", "Reader;Settings;Power");
                request.Add("", "Reader;Settings;Mode");

                var state = (ResponseStateMessage)rig.Device.SendUiMessages(new DataModelRequestMessage(request, Brarivik.Model.DataModel.eParameterKind.DeviceParam, false, "read-1")).Single();

                Assert.Equal("STARTED", state.Status);
                var response = rig.Device.WaitForUiEvent<DataModelResponseMessage>(m => m.InvokeId == "read-1", 5000);
                Assert.Equal("SUCCESS", response.Status);
                Assert.Equal("80", response.mData["Reader;Settings;Power"]);
            }
        }

        [Fact]
        public void Parameters_ReceivedValuesLoadIntoTheDownloadParameters()
        {
            var module = new Brarivik.Model.DataModel.CBase_Module();
            module.SetSourcePath(Path.Combine(_fixture.DtmRoot, "Brarivik", "TRFIDDevice", "DTMresource", "database", "TRFIDDevice.db"));
            Assert.True(module.Load("TRFIDREADER"));
            var power = module.Spec.channels["Reader"].groups["Settings"].parameters["Power"];
            var parameters = new Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<Brarivik.Model.DataModel.IBase_SpecParameter>();
            parameters.Add(power, "Reader;Settings;Power");
            var data = new Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<string>();
            data.Add("42", "Reader;Settings;Power");

            new DataModelRequestMessage(data, Brarivik.Model.DataModel.eParameterKind.DeviceParam, true).LoadModel(parameters);
            Assert.Equal("42", power.realvalueForStorage);
            data["Reader;Settings;Power"] = "43";
            new DataModelResponseMessage(data, Brarivik.Model.DataModel.eParameterKind.DeviceParam, false, "SUCCESS", "read-2").LoadModel(parameters);
            Assert.Equal("43", power.realvalueForStorage);
        }
    }
}
