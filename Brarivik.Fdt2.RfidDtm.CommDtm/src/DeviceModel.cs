using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;
using Brarivik.Fdt2.Dtm.Infrastructure;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Model.DataModel;
using Brarivik.Protocols.DeBus;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Network;
using log4net;
using Microsoft.Win32;

namespace Brarivik.Fdt2.RfidDtm.CommDtm
{
    /// <summary>
    /// Dataset of the RFID communication DTM: the serial port settings of the module model
    /// ("ConfigIdRS232;ConfigIdRS232;Comport" and ";BaudRate").
    /// </summary>
    [DataContract]
    public class CommDeviceDataset : DeviceDataset
    {
    }

    /// <summary>
    /// Device model of the RFID communication DTM: one channel with up to two RFID device DTMs;
    /// their transactions go to the reader as DeBus messages over a serial port.
    /// </summary>
    public class DeviceModel : DeviceModelWithChannels
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DeviceModel));

        /// <summary>Id of the DeBus log user interface function.</summary>
        public const int DeBusLogFunctionId = 20001;

        public DeviceModel()
        {
            ChannelName = "Channel";
            ChannelStartNumber = 1;
            InitialChannelCount = 1;
            SupportedBusCategory = TRFIDBasicInfo.CreateBusCategory(BusCategory.CategoryType.Slave);
            DeBusMessageHandling = new DeBusMessageHandling();
            AddKnownUiMessageType(typeof(CommandRequestMessage));
            AddKnownUiMessageType(typeof(CommandResponseMessage));
            AddKnownUiMessageType(typeof(TrfidLogEventMessage));
        }

        /// <summary>The serial DeBus line to the reader.</summary>
        public IDeBusMessageHandling DeBusMessageHandling { get; }

        protected override IEnumerable<int> OnlineFunctions => Enumerable.Empty<int>();

        protected override DeviceDataset CreateDataset()
        {
            var type = GetActiveTypeConfiguration();
            var dataset = new CommDeviceDataset
            {
                databaseFile = DatabaseFileOf(type.Identity.Id),
                moduleType = type.Identity.Name,
                datasetId = type.DatasetFormatId.Value
            };
            dataset.modelData = DefaultModelData(dataset);
            return dataset;
        }

        /// <summary>The module database of a device type: registry Database\&lt;name id&gt;, the name id being the type id's second group.</summary>
        internal static string DatabaseFileOf(Guid deviceTypeId)
        {
            string nameId = deviceTypeId.ToString().Substring(9, 4);
            return (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarivik\FDT2\Database", nameId, "");
        }

        /// <summary>The default values of every parameter of the dataset's module type.</summary>
        internal Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<string> DefaultModelData(DeviceDataset dataset)
        {
            using (var module = new CBase_Module())
            {
                module.SetSourcePath(System.IO.Path.Combine(DtmComponent.RuntimeInformation.DtmRootPath, "DTMresource", "database", dataset.databaseFile));
                if (!module.Load(dataset.moduleType))
                {
                    throw new FdtOperationFailedException("Module type " + dataset.moduleType + " not found in " + dataset.databaseFile);
                }

                return module.Spec.GetModelData(eParameterKind.All);
            }
        }

        protected override Type GetDatasetType() => typeof(CommDeviceDataset);

        protected override ICommunicationController CreateCommunicationController()
        {
            return new CommCommunicationController(DtmComponent, this);
        }

        protected override ChildCommunication CreateChildCommunication()
        {
            return new CommChildCommunication(DtmComponent, (CommCommunicationController)CommunicationController);
        }

        protected override void NewChildScanning()
        {
            _childScanning = new ChildScanning(DtmComponent, this);
        }

        protected override FunctionInfo CreateFunctions()
        {
            return new FunctionInfo(new FunctionItem[] { new DtmFunction(DeBusLogFunctionId, "DeBus log", "Log of the DeBus messages").CreateNewUiFunction() });
        }

        protected override FunctionResult ExecuteCommandFunction(int functionId, IEnumerable<FunctionArgument> parameters, Action<string, int> progress, DtmOperationContext context, DtmOperationCancellationToken cancellationToken)
        {
            throw new FdtInvalidArgumentException("The RFID communication DTM has no command function " + functionId + ".");
        }

        /// <summary>Hands the addresses to the children through the frame.</summary>
        public override AddressInfo SetChildrenAddresses(string channelId, FdtList<DeviceAddressInfo> addressList, SetDeviceAddressMethod setAddressMode)
        {
            foreach (var address in addressList)
            {
                SetDtmAddressInfo(address.DtmSystemTag, address.AddressInfo);
            }

            return addressList.LastOrDefault()?.AddressInfo;
        }

        protected override DtmResponseMessage ProcessUiMessage(DtmRequestMessage requestMessage, ProgressCallback<FdtList<DtmResponseMessage>> progressCallback, DtmOperationContext asyncOperationContext, DtmOperationCancellationToken cancellationToken)
        {
            if (requestMessage is CommandRequestMessage)
            {
                return ProcessTRfidCommandMessage((CommandRequestMessage)requestMessage);
            }

            return base.ProcessUiMessage(requestMessage, progressCallback, asyncOperationContext, cancellationToken);
        }

        /// <summary>
        /// Sends one command to the reader (source address -1: the address of the request's
        /// SourceAddress as given) and returns its answer as a CommandResponseMessage.
        /// </summary>
        public DtmResponseMessage ProcessTRfidCommandMessage(CommandRequestMessage message)
        {
            var request = new TRFIDTransactionRequest((byte)message.CommandNumber)
            {
                CommunicationData = message.Buffer,
                SourceAddress = message.SourceAddress
            };
            TRFIDTransactionResponse response = ((CommChildCommunication)_childCommunication).ProcessTrfidTransactionRequest(request);
            if (response == null)
            {
                return new CommandResponseMessage(message.CommandNumber, null, 255, 0, 5000, "Communication error (5000)", -1);
            }

            int commError = 0;
            string commErrorDescription = string.Empty;
            if (response.ErrorInformation != null)
            {
                int.TryParse(response.ErrorInformation.ErrorCode, out commError);
                commErrorDescription = response.ErrorInformation.ErrorDescriptor;
            }

            return new CommandResponseMessage(response.CommandNumber, response.CommunicationData, response.ErrorCode, response.NumberOfMessages, commError, commErrorDescription, response.SourceAddress);
        }

        protected override void Release(bool deleteInstance)
        {
            base.Release(deleteInstance);
            DeBusMessageHandling.Close();
            (DeBusMessageHandling as IDisposable)?.Dispose();
        }
    }
}
