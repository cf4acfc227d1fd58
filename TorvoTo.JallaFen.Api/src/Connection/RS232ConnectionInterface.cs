/*
 * Configures a serial connection. The available connections are one RS232 port object per name
 * returned by SerialPort.GetPortNames, and the chosen baud rate is copied onto the selected port
 * just before the base class connects. Parameters are exported as the selected port's name and
 * baud rate. They are imported by matching that name against the ports currently available.
 */
using TorvoTo.InterfaceDrivers.Common;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using NLog;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.IO.Ports;
using System.Threading.Tasks;
using RS232Port = TorvoTo.JallaFen.Api.Connection.Ports.RS232;
using IPort = TorvoTo.JallaFen.Api.Connection.Ports.IPort;

namespace TorvoTo.JallaFen.Api.Connection
{
    [ConnectionInterface(InterfaceType.RS232)]
    public class RS232ConnectionInterface : ConnectionInterfaceBase
    {
        private RS232BaudRate _baudRate;
        /// <summary>
        /// Baud rate for all transmissions
        /// </summary>
        public RS232BaudRate BaudRate
        {
            get => _baudRate;
            set => OnPropertyChanged(ref _baudRate, value, NoRevertOnError());
        }

        public override async Task<bool> Connect()
        {
            // A null or non-RS232 selection fails this pattern, so Connect returns false without
            // calling the base connect.
            if (SelectedConnection is RS232Port port)
            {
                port.BaudRate = BaudRate;
            }
            else
            {
                return false;
            }
            return await base.Connect();
        }

        public RS232ConnectionInterfaceParameters GetParameters()
        {
            // When nothing is selected, the name is exported as an empty string.
            return new RS232ConnectionInterfaceParameters()
            {
                SelectedPortName = SelectedConnection?.PortName ?? String.Empty,
                BaudRate = BaudRate
            };
        }

        public void SetParameters(RS232ConnectionInterfaceParameters parameters)
        {
            // The first port whose name matches becomes the selection; if none matches, the
            // current selection is kept, and the baud rate is applied either way.
            foreach (IPort port in AvailableConnections)
            {
                if (port.PortName == parameters.SelectedPortName)
                {
                    SelectedConnection = port;
                    break;
                }
            }
            BaudRate = parameters.BaudRate;
        }

        protected override ObservableCollection<IPort> CollectAvailableConnections()
        {
            var ports = new ObservableCollection<IPort>();
            // The list reflects only the serial ports present when it is collected.
            string[] availablePorts = SerialPort.GetPortNames();
            foreach (string portName in availablePorts)
            {
                var port = new RS232Port(portName);
                ports.Add(port);
            }
            return ports;
        }

        [Serializable]
        public class RS232ConnectionInterfaceParameters
        {
            public string SelectedPortName { get; set; }
            public RS232BaudRate BaudRate { get; set; }
        }

        public RS232ConnectionInterface()
        {
            // Set through the property rather than the field, so the change goes through
            // OnPropertyChanged.
            BaudRate = EnumUtils.GetDefaultValue<RS232BaudRate>();
        }
    }
}
