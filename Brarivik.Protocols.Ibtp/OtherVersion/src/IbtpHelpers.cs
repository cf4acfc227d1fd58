/*
 * Shared formatting and conversion helpers for IBTP values, reached through one lazily created
 * instance, plus named address-mode constants.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;

namespace Brarivik.Protocols.Ibtp
{
   public class IbtpHelpers
   {
      private static IbtpHelpers _singleIbtpHelpersInstance;

      public const int AddrmodeRestore = 0;
      public const int AddrmodeBootp = 300;
      public const int AddrmodeDhcp = 400;
      public const int AddrmodePgm = 500;
      public const int AddrmodeEipPgmDhcp = 600;
      public const int AddrmodeProfinet = 700;

      private IbtpHelpers()
      {
      }

      public static IbtpHelpers HelpersInstance
      {
         get
         {
            // The instance is created on first access and reused afterwards; the constructor is
            // private, so this is the only way to obtain one.
            return _singleIbtpHelpersInstance ?? (_singleIbtpHelpersInstance = new IbtpHelpers());
         }
      }

      public int LanguageId = 7;

      public string IpAddrString(long ipAsLong)
      {
         IPAddress ipAddress;

         // The number's decimal text is handed to IPAddress.TryParse, and text it rejects gives an
         // empty string.
         return IPAddress.TryParse(ipAsLong.ToString(), out ipAddress) ? ipAddress.ToString() : "";
      }

      public string MacIdString(byte[] macByteArray)
      {
         // Each byte becomes two uppercase hex digits, so {0x00, 0x1A, 0x2B} gives 00:1A:2B.
         return string.Join(":", macByteArray.Select(z => z.ToString("X2")).ToArray());
      }

      public string Char2Hex(byte charAsByte)
      {
         return Encoding.UTF8.GetString(new[] { charAsByte }, 0, 1);
      }

      public long IpstrToLong(string ipAddressAsString, bool swap)
      {
         IPAddress ipAddress = IPAddress.Parse(ipAddressAsString);

         return IpAddressToLong(ipAddress, swap);
      }

      public long IpAddressToLong(IPAddress ipAddress)
      {
         return IpAddressToLong(ipAddress, false);
      }

      public long IpAddressToLong(IPAddress ipAddress, bool swap)
      {
         byte[] ipBytes = ipAddress.GetAddressBytes();

         double ipAsLong;
         if (swap)
         {
            ipAsLong = ipBytes[0] * Math.Pow(2, 24) + ipBytes[1] * Math.Pow(2, 16) + ipBytes[2] * Math.Pow(2, 8) + ipBytes[3];
         }
         else
         {
            ipAsLong = ipBytes[3] * Math.Pow(2, 24) + ipBytes[2] * Math.Pow(2, 16) + ipBytes[1] * Math.Pow(2, 8) + ipBytes[0];
         }
         return Convert.ToInt64(Math.Round(ipAsLong, 0));
      }
   }
}
