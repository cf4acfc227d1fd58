/*
 * Defines the contracts for talking to devices over this protocol. Listeners subscribe to
 * device-found, frame and error events, and each command method addresses a device by its MAC and
 * IP address. Implementations are disposable. A separate scheduler contract exposes only the
 * device-found event.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using Brarivik.Common.Types.Structs;

namespace Brarivik.Protocols.Ibtp
{
	public interface IIbptCommunication : IDisposable
	{
		event FoundNewIbtpDeviceEventDelegate FoundNewIbtpDeviceEventHandler;
		
		event FoundNewIbtpFrameEventDelegate FoundNewIbtpFrameEventHandler;

		event ErrorMessagesEventDelegate ErrorMessagesEventHandler;

		void SetIpConfiguration(PhysicalAddress macAddress, IPAddress oldIpAddress, IPAddress newIpAddress, IPAddress subNetMask,
			IPAddress gateway);

		void Wink(PhysicalAddress macAddress, IPAddress ipAddress);

		void Reset(PhysicalAddress macAddress, IPAddress ipAddress);

		void LegacyFactoryReset(PhysicalAddress macAddress, IPAddress ipAddress);
		void SendRequestAll();
	}

	public interface IIbtpScanScheduler
	{
	    event FoundNewIbtpDeviceEventDelegate FoundNewIbtpDeviceEventHandler;
	}
}
