/*
 * Result types for device commands: an ExecutionStatus, whose zero value Unknown is the default,
 * plus the device MAC and a message.
 */
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Ibtp
{
   public enum ExecutionStatus
   {
      Unknown = 0,
      Success = 1,
      Failure = 2,
      DeclinedIpConfigurationChange = 3,
      DeclinedWinkCommand = 4
   }

   public class IbtpStatus
   {
      public ExecutionStatus Status { get; set; }
      public PhysicalAddress Mac { get; set; }
      public string Message { get; set; }
   }

}
