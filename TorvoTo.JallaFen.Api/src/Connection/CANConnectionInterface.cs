/*
 * Holds CAN bus settings for one connection and keeps the sample points and the data baud rate
 * adjusted to what the current baud rates accept, raising change notifications through
 * OnPropertyChanged. Connect copies the settings onto the selected CAN port, builds a classic or
 * FD interface config whose bit-segment timings come from each baud rate's time-quanta count and a
 * sample point, and then awaits the base connect. GetParameters and SetParameters move the
 * settings into and out of a serializable snapshot, and SetParameters picks the port by name. The
 * available ports are built from the interfaces listed by the Kvaser factory.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using TorvoTo.InterfaceDrivers.Common;
using TorvoTo.InterfaceDrivers.Kvaser;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.Connection
{
    [ConnectionInterface(InterfaceType.CAN)]
    public class CANConnectionInterface : ConnectionInterfaceBase
    {
        /// <summary>
        /// Serializable snapshot of the interface's settings, with the same defaults as the
        /// matching backing fields, so a new snapshot and a new interface start out equal.
        /// </summary>
        [Serializable]
        public class CANConnectionInterfaceParameters
        {
            public string SelectedPortName { get; set; }
            public CANProtocolType ProtocolType { get; set; } = EnumUtils.GetDefaultValue<CANProtocolType>();
            
            public SamplePoint ArbitrationSamplePoint { get; set; } = EnumUtils.GetDefaultValue<SamplePoint>();
            public CANDeviceArbitrationBaudRate ArbitrationBaudRate { get; set; } = EnumUtils.GetDefaultValue<CANDeviceArbitrationBaudRate>();

            public SamplePoint DataSamplePoint { get; set; } = EnumUtils.GetDefaultValue<SamplePoint>();
            public CANDeviceDataBaudRate DataBaudRate { get; set; } = EnumUtils.GetDefaultValue<CANDeviceDataBaudRate>();

            public uint TXId { get; set; } = 291;
            public bool TXUseExtendedId { get; set; }
            public bool TXCANFD { get; set; }

            public uint RXId { get; set; } = 801;
            public bool RXUseExtendedId { get; set; }
            public bool RXCANFD { get; set; }
        }

        private CANProtocolType _protocolType = EnumUtils.GetDefaultValue<CANProtocolType>();
        public CANProtocolType ProtocolType
        {
            get => _protocolType;
            set => OnPropertyChanged(ref _protocolType, value);
        }

        private SamplePoint _arbitrationSamplePoint = EnumUtils.GetDefaultValue<SamplePoint>();
        public SamplePoint ArbitrationSamplePoint
        {
            get => _arbitrationSamplePoint;
            // The assigned value is stored only after ToNearestAcceptableFor adjusts it for the
            // current arbitration rate, so reading the property back can give a different value
            // than the one assigned.
            set => OnPropertyChanged(ref _arbitrationSamplePoint, value.ToNearestAcceptableFor(ArbitrationBaudRate));
        }
        
        private CANDeviceArbitrationBaudRate _arbitrationBaudRate = EnumUtils.GetDefaultValue<CANDeviceArbitrationBaudRate>();
        public CANDeviceArbitrationBaudRate ArbitrationBaudRate
        {
            get => _arbitrationBaudRate;
            set
            {
                OnPropertyChanged(ref _arbitrationBaudRate, value);

                // Assigning these properties to themselves reruns their setters, which adjusts the
                // stored sample point and data rate for the new arbitration rate. The DataBaudRate
                // setter then adjusts DataSamplePoint in turn.
                ArbitrationSamplePoint = ArbitrationSamplePoint;
                DataBaudRate = DataBaudRate;
            }
        }

        private SamplePoint _dataSamplePoint = EnumUtils.GetDefaultValue<SamplePoint>();
        public SamplePoint DataSamplePoint
        {
            get => _dataSamplePoint;
            set => OnPropertyChanged(ref _dataSamplePoint, value.ToNearestAcceptableFor(DataBaudRate));
        }

        private CANDeviceDataBaudRate _dataBaudRate = EnumUtils.GetDefaultValue<CANDeviceDataBaudRate>();

        public CANDeviceDataBaudRate DataBaudRate
        {
            get => _dataBaudRate;
            set
            {
                // The data rate is adjusted against the arbitration rate, not against itself, so
                // it depends on ArbitrationBaudRate being set first.
                OnPropertyChanged(ref _dataBaudRate, value.ToNearestAcceptableFor(ArbitrationBaudRate));

                // Re-adjusts the stored data sample point for the data rate that was just stored.
                DataSamplePoint = DataSamplePoint;
            }
        }

        private uint _txId = 291;

        public uint TXId
        {
            get => _txId;
            set => OnPropertyChanged(ref _txId, value);
        }

        private bool _txUseExtendedId;

        public bool TXUseExtendedId
        {
            get => _txUseExtendedId;
            set => OnPropertyChanged(ref _txUseExtendedId, value);
        }

        private bool _txCANFD;

        public bool TXCANFD
        {
            get => _txCANFD;
            set => OnPropertyChanged(ref _txCANFD, value);
        }
        
        private uint _rxId = 801;

        public uint RXId
        {
            get => _rxId;
            set => OnPropertyChanged(ref _rxId, value);
        }

        private bool _rxUseExtendedId;

        public bool RXUseExtendedId
        {
            get => _rxUseExtendedId;
            set => OnPropertyChanged(ref _rxUseExtendedId, value);
        }

        private bool _rxCANFD;

        public bool RXCANFD
        {
            get => _rxCANFD;
            set => OnPropertyChanged(ref _rxCANFD, value);
        }

        public override async Task<bool> Connect()
        {
            // If no connection is selected, or the selection is not a CAN port, the method returns
            // false and nothing is connected.
            if (SelectedConnection is CAN canPort)
            {
                // All port settings are written before base.Connect is awaited.
                canPort.CANInterfaceConfig = CANInterfaceConfig();

                canPort.TXId = TXId;
                canPort.TXExtId = TXUseExtendedId;
                // The FD flags reach the port only in CANFD mode. In classic mode the stored
                // TXCANFD and RXCANFD keep their values, but the port receives false.
                canPort.TXCANFD = ProtocolType == CANProtocolType.CANFD && TXCANFD;

                canPort.RXId = RXId;
                canPort.RXExtId = RXUseExtendedId;
                canPort.RXCANFD = ProtocolType == CANProtocolType.CANFD && RXCANFD;

                return await base.Connect();
            }

            return false;
        }

        private CanInterfaceConfig CANInterfaceConfig()
        {
            CanInterfaceConfig newConfig;
            if (ProtocolType == CANProtocolType.CANFD)
            {
                var (tseg1, tseg2) = GetTimingValuesFor(DataBaudRate, DataSamplePoint);

                // The FD config uses the non-ISO FD type, and its data-phase synchronization jump
                // width equals the data-phase tseg2.
                newConfig = new CanFDInterfaceConfig
                {
                    FDType = FDType.NonISO,
                    DataPhaseBaudRate = (int)DataBaudRate,
                    Tseg1_FD = tseg1,
                    Tseg2_FD = tseg2,
                    SynchronizationJumpWidth_FD = tseg2
                };
            }
            else
            {
                newConfig = new CanInterfaceConfig();
            }
            
            // Arbitration timing is set after the branch, so it applies to both the classic and
            // the FD config.
            var (arbitrationTseg1, arbitrationTseg2) = GetTimingValuesFor(ArbitrationBaudRate, ArbitrationSamplePoint);

            newConfig.Tseg1 = arbitrationTseg1;
            newConfig.Tseg2 = arbitrationTseg2;
            newConfig.BaudRate = (int)ArbitrationBaudRate;
            newConfig.WriteTimeout = 1000;
            newConfig.TxEcho = false;
            // As in the data phase, the synchronization jump width is set equal to tseg2.
            newConfig.SynchronizationJumpWidth = arbitrationTseg2;
            
            return newConfig;
        }

        public CANConnectionInterfaceParameters GetParameters()
        {
            // If no connection is selected, the saved port name is an empty string. The other
            // values are read from the properties, so they are the values already adjusted by the
            // setters.
            return new CANConnectionInterfaceParameters
            {
                SelectedPortName = SelectedConnection?.PortName ?? string.Empty,

                ProtocolType = ProtocolType,

                ArbitrationSamplePoint = ArbitrationSamplePoint,
                ArbitrationBaudRate = ArbitrationBaudRate,
                
                DataSamplePoint = DataSamplePoint,
                DataBaudRate = DataBaudRate,

                TXId = TXId,
                TXUseExtendedId = TXUseExtendedId,
                TXCANFD = TXCANFD,

                RXId = RXId,
                RXUseExtendedId = RXUseExtendedId,
                RXCANFD =RXCANFD
            };
        }

        public void SetParameters(CANConnectionInterfaceParameters parameters)
        {
            // The first port whose name matches is selected. If none matches, SelectedConnection
            // keeps its current value.
            foreach (var canBus in AvailableConnections)
            {
                if (canBus.PortName == parameters.SelectedPortName)
                {
                    SelectedConnection = canBus;
                    break;
                }
            }

            ProtocolType = parameters.ProtocolType;

            // Each baud rate is assigned before its sample point, so the saved sample point is
            // clamped against the saved rate, not the current one.
            ArbitrationBaudRate = parameters.ArbitrationBaudRate;
            ArbitrationSamplePoint = parameters.ArbitrationSamplePoint;

            // Because the arbitration rate was restored above, the saved data rate is adjusted
            // against the restored arbitration rate and not the previous one.
            DataBaudRate = parameters.DataBaudRate;
            DataSamplePoint = parameters.DataSamplePoint;
            
            TXId = parameters.TXId;
            TXUseExtendedId = parameters.TXUseExtendedId;
            TXCANFD = parameters.TXCANFD;

            RXId = parameters.RXId;
            RXUseExtendedId = parameters.RXUseExtendedId;
            RXCANFD = parameters.RXCANFD;
        }

        protected override ObservableCollection<IPort> CollectAvailableConnections()
        {
            var ports = new ObservableCollection<IPort>();

            // Each interface from the factory is wrapped in its own CAN port, so the list is
            // rebuilt from scratch each time this runs.
            foreach (var canInterface in KvaserCanInterface.Factory.GetInterfaces())
            {
                ports.Add(new CAN(canInterface as KvaserCanInterface));
            }
            
            return ports;
        }

        /// <summary>
        /// Splits a bit into segments: tseg2 is the share of time quanta after the sample point,
        /// and tseg1 takes the rest minus one quantum, so tseg1 + tseg2 + 1 always equals the
        /// total. For example, with 16 quanta and a sample value of 0.75, tseg2 = round(4) = 4 and
        /// tseg1 = 16 - 4 - 1 = 11. Math.Round rounds halves to even by default, so with 10 quanta
        /// and 0.75, 2.5 becomes tseg2 = 2 and tseg1 = 7.
        /// </summary>
        internal static (int tseg1, int tseg2) GetTimingValuesFor<T>(T baudRate, SamplePoint samplePoint) where T: Enum
        {
            var totalTimeQuanta = baudRate.GetAttributeOfType<CANBaudRatePropertiesAttribute>().TimeQuantaCount;

            var syncMultiplier = samplePoint.GetAttributeOfType<SamplePointPropertiesAttribute>().Value;

            var tseg2 = (int) Math.Round(totalTimeQuanta * (1 - syncMultiplier));
            var tseg1 = totalTimeQuanta - tseg2 - 1;
            
            return (tseg1, tseg2);
        }
    }
}
