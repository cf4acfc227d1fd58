/*
 * Declares the event signatures and the communication contract for IBTP devices. The contract has
 * events for newly found devices, received frames and error reports, commands that address one
 * device by MAC and IP address, and a request sent to all devices. Implementations are
 * IDisposable. IIbtpScanScheduler exposes only the device-found event.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Ibtp
{
   public delegate void FoundNewIbtpDeviceEventDelegate(object sender, IbtpDeviceEventArgs e);

   public delegate void FoundNewIbtpFrameEventDelegate(object sender, IbtpFrameEventArgs e);

   public delegate void ErrorMessagesEventDelegate(object sender, IbtpErrorArgs e);

   public interface IIbptCommunication : IDisposable
   {
      event FoundNewIbtpDeviceEventDelegate FoundNewIbtpDeviceEventHandler;

      event FoundNewIbtpFrameEventDelegate FoundNewIbtpFrameEventHandler;

      event ErrorMessagesEventDelegate ErrorMessagesEventHandler;

      void SetIpConfiguration(PhysicalAddress macAddress, IPAddress oldIpAddress, IPAddress newIpAddress, IPAddress subNetMask, IPAddress gateway);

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
