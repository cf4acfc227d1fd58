using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;


namespace TorvoTo.JallaFen.Api.Connection
{
    /// <summary>
    /// Central class which provides convenient interface for connecting to a board via different interfaces.
    /// </summary>
    public class Connector : ModelBase
    {
        Dictionary<InterfaceType, IConnectionInterface> connectionInterfaces;

        /// <summary>
        /// Triggers whenever the connection was lost.
        /// </summary>
        public event Action Disconnected;


        /// <summary>
        /// Gets the RS232 connection interface.
        /// </summary>
        public RS232ConnectionInterface RS232ConnectionInterface => GetConnectionInterface(InterfaceType.RS232) as RS232ConnectionInterface;

        /// <summary>
        /// Gets the CAN connection interface.
        /// </summary>
        public CANConnectionInterface CANConnectionInterface => GetConnectionInterface(InterfaceType.CAN) as CANConnectionInterface;

        /// <summary>
        /// Gets the Ethernet connection interface.
        /// </summary>
        public EthernetConnectionInterface EthernetConnectionInterface => GetConnectionInterface(InterfaceType.Ethernet) as EthernetConnectionInterface;

        /// <summary>
        /// Gets a value indicating whether any <see cref="IConnectionInterface"/> is available for connecting.
        /// </summary>
        public bool HasConnectionInterfaces => connectionInterfaces.Any();

        /// <summary>
        /// Gets a value indicating whether a selected connection can be connected to.
        /// </summary>
        public bool Available => SelectedConnectionInterface?.SelectedConnection != null;

        /// <summary>
        /// Gets a value indicating whether a selected <see cref="IConnectionInterface"/> is connected.
        /// </summary>
        public bool IsConnected => SelectedConnectionInterface?.SelectedConnection?.IsConnected == true;

        bool connecting;

        /// <summary>
        /// Gets a value indicating whether a selected <see cref="IConnectionInterface"/> is trying to connect.
        /// </summary>
        public bool Connecting { get => connecting; private set => OnPropertyChanged(ref connecting, value); }

        /// <summary>
        /// Gets the selected <see cref="IConnectionInterface"/>.
        /// </summary>
        public IConnectionInterface SelectedConnectionInterface => connectionInterfaces.Values.FirstOrDefault(connectionInterface => connectionInterface.Selected);


        /// <summary>
        /// Constructor which initializes the connection interfaces for convenient access.
        /// </summary>
        /// <param name="interfaceTypes">Connection interface types to instantiate.</param>
        public Connector(params InterfaceType[] interfaceTypes)
        {
            connectionInterfaces = new Dictionary<InterfaceType, IConnectionInterface>();
            connecting = false;

            var availableInterfaceTypes = ConnectionInterfaceBase.GetAvailableConnectionInterfaceTypes();
            // If All appears anywhere in the list, it overrides the other entries and every
            // discovered type is created.
            var typesToInitialize = interfaceTypes.Contains(InterfaceType.All) ? availableInterfaceTypes.Keys.ToArray() : interfaceTypes;
            foreach (var type in typesToInitialize)
            {
                // Duplicate entries in the params array are skipped, so each type is created at
                // most once.
                if (connectionInterfaces.ContainsKey(type)) continue;
                if (!availableInterfaceTypes.TryGetValue(type, out Type connectionInterfaceType))
                    continue;

                IConnectionInterface connectionInterface;
                // A type that cannot be constructed, for example because its constructor throws
                // while listing ports, is left out rather than failing the whole Connector.
                try { connectionInterface = (IConnectionInterface)Activator.CreateInstance(connectionInterfaceType); } catch (Exception) { continue; }
                // Internal-only types are filtered after construction because the attribute is
                // checked on both the requested enum value and the value the instance reports.
                // Those instances are dropped without being subscribed.
                if (type.HasAttribute<InternalUsageAttribute>() || connectionInterface.InterfaceType.HasAttribute<InternalUsageAttribute>()) continue;

                // The subscription is made before any Selected is set below, so the handler that
                // enforces a single selection runs for the initial choice.
                if (connectionInterface is INotifyPropertyChanged notifyingInterface) notifyingInterface.PropertyChanged += OnConnectionInterfacePropertyChanged;
                // A failed transmit on the selected port goes through the full Disconnect path,
                // which closes the port and raises Disconnected.
                connectionInterface.TransmittingFailed += Disconnect;
                connectionInterfaces[type] = connectionInterface;
            }

            if (HasConnectionInterfaces)
            {
                // Ethernet is preferred as the default. Otherwise the first remaining entry is
                // selected, which depends on dictionary order.
                if (connectionInterfaces.TryGetValue(InterfaceType.Ethernet, out IConnectionInterface ethernetConnectionInterface))
                {
                    ethernetConnectionInterface.Selected = true;
                }
                else
                {
                    connectionInterfaces.Values.First().Selected = true;
                }
            }
        }

        IConnectionInterface GetConnectionInterface(InterfaceType interfaceType) => connectionInterfaces.TryGetValue(interfaceType, out IConnectionInterface connectionInterface) ? connectionInterface : null;


        /// <summary>
        /// Indicates whether a connection interface of the given type has been successfully initialized.
        /// </summary>
        /// <param name="interfaceType">Requested interface type</param>
        /// <returns>True if an instance is available, false otherwise</returns>
        public bool HasConnectionInterface(InterfaceType interfaceType) => connectionInterfaces.ContainsKey(interfaceType);

        /// <summary>
        /// Gets a connection interface of the given type.
        /// </summary>
        /// <param name="interfaceType">Interface type to use.</param>
        /// <returns>The interface requested or null if no such interface is available.</returns>
        public IConnectionInterface SelectInterface(InterfaceType interfaceType)
        {
            if (connectionInterfaces.TryGetValue(interfaceType, out IConnectionInterface connectionInterface))
            {
                // Setting Selected triggers OnConnectionInterfacePropertyChanged, which clears
                // every other interface. If the interface is already selected, it may not notify,
                // and nothing changes.
                connectionInterface.Selected = true;
                return connectionInterface;
            }
            return null;
        }


        /// <summary>
        /// Connects to the selected <see cref="IConnectionInterface"/>.
        /// </summary>
        /// <returns>True if the connection could be established, false otherwise.</returns>
        public async Task<bool> Connect()
        {
            // A second call while the first is still awaiting returns false at once, instead of
            // starting a parallel connect.
            if (Connecting) return false;
            if (SelectedConnectionInterface == null) return false;
            Connecting = true;
            bool connected;
            try { connected = await SelectedConnectionInterface.Connect(); }
            finally { Connecting = false; }
            if (connected) InvokePropertyChanged(nameof(IsConnected));
            return connected;
        }

        /// <summary>
        /// Disconnects from the selected <see cref="IConnectionInterface"/> and triggers the <see cref="Disconnected"/> event.
        /// </summary>
        public void Disconnect()
        {
            SelectedConnectionInterface?.Disconnect();
            // Disconnected is raised every time, even when nothing was selected or connected,
            // because this is also the TransmittingFailed handler.
            Disconnected?.Invoke();
            InvokePropertyChanged(nameof(IsConnected));
            // Connecting is cleared last, so a lost connection during an attempt leaves the flag
            // reset.
            Connecting = false;
        }

        void OnConnectionInterfacePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ConnectionInterfaceBase senders are handled. Other IConnectionInterface
            // implementations do not take part in the single-selection rule.
            if (!(sender is ConnectionInterfaceBase connectionInterface)) return;

            switch (e.PropertyName)
            {
                case nameof(ConnectionInterfaceBase.Selected):

                    // Deselection is ignored. Only a newly selected interface clears the others,
                    // so all of them may end up unselected.
                    if (connectionInterface.Selected)
                    {
                        // Only one interface can be selected at a time
                        foreach (var interfaceImplementation in connectionInterfaces.Values)
                        {
                            // Interfaces are compared by InterfaceType rather than by reference,
                            // so the sender itself is skipped.
                            if (interfaceImplementation.InterfaceType != connectionInterface.InterfaceType)
                                interfaceImplementation.Selected = false;
                        }
                        InvokePropertyChanged(nameof(SelectedConnectionInterface));
                        InvokePropertyChanged(nameof(Available));
                        InvokePropertyChanged(nameof(IsConnected));
                    }

                    break;

                case nameof(ConnectionInterfaceBase.SelectedConnection):

                    InvokePropertyChanged(nameof(Available));
                    InvokePropertyChanged(nameof(IsConnected));

                    break;

                default:

                    break;
            }
        }
    }
}
