/*
 * P/Invoke declarations for the Windows IP helper functions SendARP and GetBestInterface, with
 * named Win32 error codes to compare their results against.
 */
using System;
using System.Runtime.InteropServices;

namespace Brarivik.Protocols.Ibtp
{
   public static class NativeMethods
   {
      internal const int NoError = 0;
      internal const int ErrorBadNetName = 67;
      internal const int ErrorBufferOverflow = 111;
      internal const int ErrorGenFailure = 31;
      internal const int ErrorInvalidParameter = 87;
      internal const int ErrorInvalidUserBuffer = 1784;
      internal const int ErrorNotFound = 1168;
      internal const int ErrorNotSupported = 50;

      /// <summary>
      /// phyAddrLen passes the MAC buffer size in and returns the bytes written. SetLastError keeps
      /// the Win32 error for Marshal.GetLastWin32Error.
      /// </summary>
      [DllImport("iphlpapi.dll", SetLastError = true)]
      internal static extern uint SendARP(uint destIp, uint srcIp, byte[] pMacAddr, ref int phyAddrLen);

      [DllImport("iphlpapi.dll", CharSet = CharSet.Auto)]
      public static extern int GetBestInterface(UInt32 destAddr, out UInt32 bestIfIndex);
   }
}
