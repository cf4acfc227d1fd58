/*
 * Configures an Ethernet connection by holding an IP address and a port number, copying them onto
 * a single Ethernet port object just before connecting, and exporting or importing them through a
 * serializable parameters class. The list of available connections holds only that one port
 * instance. The values pushed in Connect therefore reach the same object that the base class
 * connects. When importing, an address that fails ParseUtils.IsIPAddress is ignored, and a port
 * number outside 1 to 65535 falls back to 8000.
 */
using TorvoTo.InterfaceDrivers.Common;
using TorvoTo.InterfaceDrivers.Kvaser;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using NLog;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using EthPort = TorvoTo.JallaFen.Api.Connection.Ports.Ethernet;
using IPort = TorvoTo.JallaFen.Api.Connection.Ports.IPort;

namespace TorvoTo.JallaFen.Api.Connection
{
    [ConnectionInterface(InterfaceType.Ethernet)]
    public class EthernetConnectionInterface : ConnectionInterfaceBase
    {
        private const ushort cDefaultEthernetPort = 8000;
        private const int cMaxEthernetPort = 65535;

        private string _ipAddressStr;
        /// <summary>
        /// IP Address of the ethernet port
        /// </summary>
        public string IPAddressStr
        {
            get => _ipAddressStr;
            set => OnPropertyChanged(ref _ipAddressStr, value, NoRevertOnError());
        }

        private ushort _ethernetPort;
        /// <summary>
        /// Port number of the ethernet port
        /// </summary>
        public ushort EthernetPort
        {
            get => _ethernetPort;
            set => OnPropertyChanged(ref _ethernetPort, value, NoRevertOnError());
        }

        // Created by the field initializer, which runs before the base constructor lists the
        // available connections.
        private EthPort _ethernetConnection = new EthPort();

        public EthernetConnectionInterface()
        {
            // Assigns the backing fields directly, so no property-change notification is raised
            // while the object is still being built.
            _ipAddressStr = ParseUtils.ParseIPAddressFromBytes(EthernetInterface.cDefaultIPAddress);
            _ethernetPort = cDefaultEthernetPort;
        }

        public override async Task<bool> Connect()
        {
            // A null selection also fails this type pattern, so Connect returns false without
            // calling the base connect when nothing is selected.
            if (SelectedConnection is EthPort port)
            {
                port.IPAddressStr = IPAddressStr;
                port.EthernetPort = EthernetPort;
            }
            else
            {
                return false;
            }
            // The address and port are copied first so that the base connect opens the port with
            // the current settings.
            return await base.Connect();
        }

        public EthernetConnectionInterfaceParameters GetParameters()
        {
            return new EthernetConnectionInterfaceParameters()
            {
                IPAddress = IPAddressStr,
                EthernetPort = EthernetPort
            };
        }

        public void SetParameters(EthernetConnectionInterfaceParameters parameters)
        {
            // An invalid address leaves the current address as it is; it is not reset to the
            // default.
            if (ParseUtils.IsIPAddress(parameters.IPAddress))
            {
                IPAddressStr = parameters.IPAddress;
            }
            // EthernetPort is a ushort, so the upper bound always holds and only 0 is replaced: 0
            // becomes 8000, while 502 is kept.
            EthernetPort = (parameters.EthernetPort >= 1 && parameters.EthernetPort <= cMaxEthernetPort) ? parameters.EthernetPort : cDefaultEthernetPort;
        }

        protected override ObservableCollection<IPort> CollectAvailableConnections()
        {
            // Returns the same port instance on every call, which is the object Connect
            // configures.
            return new ObservableCollection<IPort>() { _ethernetConnection };
        }

        [Serializable]
        public class EthernetConnectionInterfaceParameters
        {
            public string IPAddress { get; set; }
            public ushort EthernetPort { get; set; }
        }
    }
}
