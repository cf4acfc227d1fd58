/*
 * Event data for error events: a list of per-device IbtpStatus results, empty by default.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Brarivik.Protocols.Ibtp
{
   public class IbtpErrorArgs : EventArgs
   {
      public IbtpErrorArgs()
      {
      }

      public List<IbtpStatus> StatusList { get; set; } = new List<IbtpStatus>();
   }
}
