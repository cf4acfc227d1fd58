using System;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.ResponseMessages;

namespace TorvoTo.JallaFen.Api.Connection.Ports
{
	//
	// Zusammenfassung:
	//     Port to a device.
	public interface IPort
	{
		//
		// Zusammenfassung:
		//     When a TX message was sent but not acknowledged (send failure).
		event Action TransmittingFailed;

		//
		// Zusammenfassung:
		//     Response received from device.
		event Action<ResponseMessage> ResponseReceived;

		//
		// Zusammenfassung:
		//     Is connected to the device.
		bool IsConnected { get; }

		//
		// Zusammenfassung:
		//     Name of the port.
		string PortName { get; }

		/// <summary>
		/// Tries to connect to the device and returns false when no connection is possible; Send
		/// and ResponseReceived are only meaningful once IsConnected is true.
		/// </summary>
		Task<bool> Connect();

		//
		// Zusammenfassung:
		//     Disconnects from device.
		void Disconnect();

		//
		// Zusammenfassung:
		//     Transmits a message to device.
		void Send(MessageId id, byte[] data);
	}
}
