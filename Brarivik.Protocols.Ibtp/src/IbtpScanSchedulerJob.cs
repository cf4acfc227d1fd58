/*
 * Holds one queued scan request: a device's MAC and IP address and the IbtpCommunication that
 * IbtpScanScheduler calls to query it.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Ibtp
{
   public class IbtpScanSchedulerJob
   {
      public PhysicalAddress MacAddress { get; set; }
      public IPAddress IpAddress { get; set; }
      public IbtpCommunication IbtpCommunication { get; set; }

      public IbtpScanSchedulerJob(IPAddress ipAddress, PhysicalAddress macAddress, IbtpCommunication argeeCommunication)
      {
         MacAddress = macAddress;
         IpAddress = ipAddress;
         IbtpCommunication = argeeCommunication;
      }
   }
}
