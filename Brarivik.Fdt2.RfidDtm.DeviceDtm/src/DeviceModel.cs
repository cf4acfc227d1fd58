using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;
using Brarivik.Fdt2.Dtm.Infrastructure;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.Topology;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Network;
using log4net;
using Microsoft.Win32;

namespace Brarivik.Fdt2.RfidDtm.DeviceDtm
{
    /// <summary>
    /// Dataset of the RFID device DTM: the device's address and the type ids it must answer with.
    /// </summary>
    [DataContract]
    [KnownType(typeof(DeviceAddress<TRFIDDeviceAddress>))]
    public class DeviceDtmDataset : DeviceDataset
    {
    }

    /// <summary>
    /// Device model of the RFID device DTM: an RFID reader below the communication DTM. Its
    /// parameters are read and written through the parent channel (012 ClientCommunication).
    /// </summary>
    public class DeviceModel : Brarivik.Fdt2.Dtm.Infrastructure.DeviceModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DeviceModel));

        /// <summary>Id of the parameter editor user interface function.</summary>
        public const int ParameterFunctionId = 11;

        /// <summary>Id of the licence page user interface function.</summary>
        public const int LicenseFunctionId = 20;

        /// <summary>Id of the RFID test user interface function.</summary>
        public const int RfidTestFunctionId = 20002;

        private IOnlineOperation _onlineOperations;

        public DeviceModel()
        {
            _networkDataContainer = new DeviceNetworkData(this);
            AddKnownUiMessageType(typeof(CommandRequestMessage));
            AddKnownUiMessageType(typeof(CommandResponseMessage));
            AddKnownUiMessageType(typeof(ResponseStateMessage));
        }

        public override IOnlineOperation OnlineOperations => _onlineOperations ?? (_onlineOperations = new DeviceOnlineOperation(this));

        public override ChildCommunicationChannel ChildCommunicationChannel => null;

        protected override IEnumerable<int> OnlineFunctions => Enumerable.Empty<int>();

        private GenericDeviceCommunicationController Controller => (GenericDeviceCommunicationController)CommunicationController;

        protected override DeviceDataset CreateDataset()
        {
            var type = GetActiveTypeConfiguration();
            string nameId = type.Identity.Id.ToString().Substring(9, 4);
            var dataset = new DeviceDtmDataset
            {
                databaseFile = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\Database", nameId, ""),
                moduleType = type.Identity.Name,
                datasetId = type.DatasetFormatId.Value,
                DeviceAddresses = new AddressInfo(TRFIDBasicInfo.ProtocolId)
            };
            dataset.DeviceAddresses.DeviceAddresses.Add(new DeviceAddress<TRFIDDeviceAddress>(1, new TRFIDDeviceAddress(0)));
            using (var module = new CBase_Module())
            {
                module.SetSourcePath(System.IO.Path.Combine(DtmComponent.RuntimeInformation.DtmRootPath, "DTMresource", "database", dataset.databaseFile));
                if (!module.Load(dataset.moduleType))
                {
                    throw new FdtOperationFailedException("Module type " + dataset.moduleType + " not found in " + dataset.databaseFile);
                }

                dataset.deviceTypeId = Convert.ToInt32(module.Spec.desc["FDTdeviceTypeId"]);
                dataset.subDeviceType = Convert.ToInt32(module.Spec.desc["FDTsubDeviceType"]);
                dataset.modelData = module.Spec.GetModelData(eParameterKind.All);
            }

            return dataset;
        }

        protected override Type GetDatasetType() => typeof(DeviceDtmDataset);

        protected override ICommunicationController CreateCommunicationController()
        {
            return new GenericDeviceCommunicationController(DtmComponent, this);
        }

        protected override void OnInitialize(DatasetState datasetState, FdtList<ChangedTopologyNodes> newChildTopology)
        {
        }

        protected override FunctionInfo CreateFunctions()
        {
            return new FunctionInfo(new FunctionItem[]
            {
                new DtmFunction(ParameterFunctionId, "Parameter", "Parameters of the reader").CreateNewUiFunction(),
                new DtmFunction(LicenseFunctionId, "Licence", "Licence of the DTM").CreateNewUiFunction(),
                new DtmFunction(RfidTestFunctionId, "RFID test", "Tag and reader actions").CreateNewUiFunction()
            });
        }

        protected override FunctionResult ExecuteCommandFunction(int functionId, IEnumerable<FunctionArgument> parameters, Action<string, int> progress, DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
        {
            throw new FdtInvalidArgumentException("The RFID device DTM has no command function " + functionId + ".");
        }

        protected override DtmResponseMessage ProcessUiMessage(DtmRequestMessage requestMessage, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, DtmOperationContext asyncOperationContext, DtmOperationCancellationToken cancellationToken)
        {
            if (requestMessage is CommandRequestMessage)
            {
                return ProcessCommandRequestMessage((CommandRequestMessage)requestMessage);
            }

            if (requestMessage is DataModelRequestMessage)
            {
                return ProcessDataModelRequestMessage((DataModelRequestMessage)requestMessage);
            }

            if (requestMessage is DtmRequestStateMessage)
            {
                bool online = Controller.ConnectionStatus == Fdt.Dtm.CommonComponent.Contract.CommunicationControllerState.Connected;
                return new DtmResponseStateMessage((int)(online ? DtmState.Online : DtmState.Offline), (int)(online ? OnlineState.Online : OnlineState.Offline));
            }

            return base.ProcessUiMessage(requestMessage, progressCallback, asyncOperationContext, cancellationToken);
        }

        /// <summary>A raw command from the user interface: sent to the reader, its answer returned.</summary>
        private DtmResponseMessage ProcessCommandRequestMessage(CommandRequestMessage message)
        {
            int command = message.CommandNumber;
            int errorCode = 0;
            byte[] buffer = null;
            int numberOfMessages = 0;
            int commError = 0;
            string commErrorDescription = string.Empty;
            Controller.ReadRawGenericTRFIDCmd(message.SourceAddress, message.Buffer, ref command, ref errorCode, ref buffer, ref numberOfMessages, ref commError, ref commErrorDescription);
            return new CommandResponseMessage(command, buffer, errorCode, numberOfMessages, commError, commErrorDescription, message.SourceAddress);
        }

        /// <summary>
        /// Reads or writes the parameters the user interface names; the values go back as a
        /// DataModelResponseMessage event once the job has finished.
        /// </summary>
        private DtmResponseMessage ProcessDataModelRequestMessage(DataModelRequestMessage message)
        {
            string invokeId = message.InvokeId;
            bool doWrite = message.DoWrite;
            eParameterKind kind = message.Kind;
            if (doWrite && message.mData != null)
            {
                message.LoadModel(InstanceDataModel);
            }

            string jobId = Controller.ReadWriteModel(invokeId, InstanceDataModel, message.mData, kind, doWrite, null,
                (status, job) => SendUiMessage(new DataModelResponseMessage(InstanceDataModel, kind, doWrite, status, invokeId)));
            return new ResponseStateMessage(string.IsNullOrEmpty(jobId) || jobId == "ERROR" ? "ERROR" : "STARTED", invokeId, doWrite);
        }

        /// <summary>The address the parent gives the device is stored in the dataset.</summary>
        private sealed class DeviceNetworkData : INetworkData
        {
            private readonly DeviceModel _model;

            public DeviceNetworkData(DeviceModel model)
            {
                _model = model;
            }

            public IEnumerable<BusCategory> ActiveProtocols => new[] { TRFIDBasicInfo.CreateBusCategory(BusCategory.CategoryType.BusCategory) };

            public AddressInfo GetAddressInfo(Guid protocolId)
            {
                return protocolId == TRFIDBasicInfo.ProtocolId ? _model.DeviceDataset?.DeviceAddresses : null;
            }

            public void SetAddressInfo(AddressInfo addressInfo)
            {
                _model.DeviceDataset.DeviceAddresses = addressInfo;
                _model.SaveDataSet();
            }
        }
    }
}
