using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.Connection;

//
// Zusammenfassung:
//     Interface to a device.
public interface IConnectionInterface
{
	//
	// Zusammenfassung:
	//     Raised when transmitting to the device fails.
	event Action TransmittingFailed;

	//
	// Zusammenfassung:
	//     Type of this interface such as RS232.
	InterfaceType InterfaceType { get; }

	//
	// Zusammenfassung:
	//     Get/set if this interface is selected. Only the selected will be
	//     connected. If interface is already connected, it will be disconnected
	//     immediately when setting this to false.
	bool Selected { get; set; }

	//
	// Zusammenfassung:
	//     Available ports to this device.
	ObservableCollection<IPort> AvailableConnections { get; }

	//
	// Zusammenfassung:
	//     Currently selected port.
	IPort SelectedConnection { get; set; }

	//
	// Zusammenfassung:
	//     Refresh list of available ports/links.
	void RefreshAvailableConnections();

	//
	// Zusammenfassung:
	//     Select a port by the name.
	bool SelectConnection(string connectionPortName);

	//
	// Zusammenfassung:
	//     Tries to connect. Return false if no possible connection.
	Task<bool> Connect();

	//
	// Zusammenfassung:
	//     Disconnects from device.
	void Disconnect();
}
