/*
 * Serves as the base for connection interfaces. A derived class supplies the port list through
 * CollectAvailableConnections, and this base keeps that list and the chosen port in step. Each
 * time the selection changes, the chosen port's TransmittingFailed is rewired to this object's own
 * event. The constructor refreshes the list at once, so the override runs before any derived
 * constructor body and cannot rely on state set there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;


namespace TorvoTo.JallaFen.Api.Connection
{
    /// <summary>
    /// Provides common functionality for all connection interfaces.
    /// </summary>
    public abstract class ConnectionInterfaceBase : ModelBase, IConnectionInterface
    {
        bool selected;
        IPort selectedConnection;


        /// <summary>
        /// Triggers whenever transmitting data to the board failed. Usually indicates that the connection was lost.
        /// </summary>
        public event Action TransmittingFailed;


        /// <summary>
        /// Gets all connection interface types which are currently available in the solution from the same assembly.
        /// </summary>
        /// <returns>Dictionary of types which are derived from <see cref="IConnectionInterface"/> grouped by their <see cref="InterfaceType"/>.</returns>
        public static Dictionary<InterfaceType, Type> GetAvailableConnectionInterfaceTypes()
        {
            var availableInterfaceTypes = new Dictionary<InterfaceType, Type>();
            var interfaceType = typeof(IConnectionInterface);
            // Only concrete types in the assembly that declares IConnectionInterface are scanned;
            // implementations in other assemblies never appear here.
            var controllerTypes = interfaceType.Assembly.GetTypes().Where(t => interfaceType.IsAssignableFrom(t) && !t.IsAbstract);
            foreach (var controllerType in controllerTypes)
            {
                var attribute = controllerType.GetCustomAttribute<ConnectionInterfaceAttribute>();
                if (attribute == null)
                    continue;

                // When several types carry the same InterfaceType, the first one met in the scan
                // is kept and later ones are skipped.
                if (availableInterfaceTypes.ContainsKey(attribute.InterfaceType))
                    continue;

                availableInterfaceTypes.Add(attribute.InterfaceType, controllerType);
            }

            return availableInterfaceTypes;
        }


        /// <inheritdoc/>
        public virtual InterfaceType InterfaceType => GetType().GetCustomAttribute<ConnectionInterfaceAttribute>()?.InterfaceType ?? default(InterfaceType);

        /// <inheritdoc/>
        public bool Selected { get => selected; set => OnPropertyChanged(ref selected, value); }

        /// <inheritdoc/>
        public ObservableCollection<IPort> AvailableConnections { get; private set; }

        /// <inheritdoc/>
        public IPort SelectedConnection
        {
            get => selectedConnection;
            set
            {
                // A port that is not in the current list is ignored silently, keeping the old
                // selection and raising no change notification.
                if (value != null && !AvailableConnections.Contains(value)) return;
                // Detaching from the old port first keeps a replaced port from still raising
                // TransmittingFailed through this interface.
                if (selectedConnection != null) selectedConnection.TransmittingFailed -= OnTransmittingFailed;
                selectedConnection = value;
                if (value != null) value.TransmittingFailed += OnTransmittingFailed;
                InvokePropertyChanged(nameof(SelectedConnection));
            }
        }


        /// <summary>
        /// Default constructor. Initializes properties.
        /// </summary>
        public ConnectionInterfaceBase()
        {
            selected = false;
            selectedConnection = null;
            RefreshAvailableConnections();
        }

        /// <summary>
        /// Performs the actual collection of available connections.
        /// </summary>
        /// <returns>The collection of available connections.</returns>
        protected abstract ObservableCollection<IPort> CollectAvailableConnections();

        /// <inheritdoc/>
        public void RefreshAvailableConnections()
        {
            var currentSelectedConnection = SelectedConnection;

            // Skip if already connected
            if (currentSelectedConnection?.IsConnected ?? false) return;

            AvailableConnections = CollectAvailableConnections();
            InvokePropertyChanged(nameof(AvailableConnections));

            if (currentSelectedConnection == null)
            {
                SelectedConnection = AvailableConnections.FirstOrDefault();
            }
            else
            {
                // Ports are matched by name, not by reference. For example, if "COM3" was chosen
                // and reappears, the new COM3 entry is selected; otherwise the first port is
                // chosen, or null when the list is empty.
                var equal = AvailableConnections.FirstOrDefault(x => x.PortName == currentSelectedConnection.PortName);
                SelectedConnection = equal ?? AvailableConnections.FirstOrDefault();
            }
        }

        /// <inheritdoc/>
        public bool SelectConnection(string connectionPortName)
        {
            // On duplicate names the first match wins; with no match the selection stays unchanged
            // and false is returned.
            var selectedConnection = AvailableConnections.FirstOrDefault(availableConnection => availableConnection.PortName == connectionPortName);
            if (selectedConnection != null)
            {
                SelectedConnection = selectedConnection;
                return true;
            }
            return false;
        }

        /// <inheritdoc/>
        public virtual async Task<bool> Connect()
        {
            // With no port selected this returns false instead of throwing.
            if (SelectedConnection != null) return await SelectedConnection.Connect();
            return false;
        }

        /// <inheritdoc/>
        public void Disconnect() => SelectedConnection?.Disconnect();

        /// <summary>
        /// Relays the selected port's failure to subscribers of this interface, who see it without
        /// knowing which port failed.
        /// </summary>
        void OnTransmittingFailed() => TransmittingFailed?.Invoke();
    }
}
