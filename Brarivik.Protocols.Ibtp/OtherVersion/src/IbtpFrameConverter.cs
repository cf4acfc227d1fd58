/*
 * Translates between raw IBTP datagrams, IbtpFrame objects and IbtpDevice descriptions.
 * ConvertByteArrayToIbtpFrame reads a fixed header, then a version-specific tail for versions 2, 3
 * and 4. ConvertIbtpFrameToByteArray writes the same offsets back, into 64 bytes for versions 2
 * and 3 and 255 bytes otherwise. ConvertIbtpFrameToIbtpDevice decodes gateway id bits and
 * capability flags from a parsed frame. Multi-byte numbers are little-endian on the wire, except
 * the GOM instance and size, whose bytes are reversed relative to BitConverter's host order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

using Brarivik.Common.Logging;
using Brarivik.Common.Types;

namespace Brarivik.Protocols.Ibtp
{
   public class IbtpFrameConverter
   {
      private static readonly ILog _log = LogManager.GetLogger(typeof(IbtpFrameConverter));
      private readonly IbtpHelpers _helpers;

      public IbtpFrameConverter()
      {
         _helpers = IbtpHelpers.HelpersInstance;
      }

      /// <summary>
      /// Builds the device from an already parsed frame: Name is always empty and Type is the
      /// NUL-trimmed ASCII device name. The MAC text uses colons, which are swapped for dashes so
      /// PhysicalAddress.Parse accepts it.
      /// </summary>
      public IbtpDevice ConvertIbtpFrameToIbtpDevice(IbtpFrame ibtpFrame, IPAddress networkCardIp)
      {
         var ibtpDevice = new IbtpDevice
                          {
                             Name = "",
                             Type = ConvertByteArrayToString(ibtpFrame.DeviceName),
                             Gateway = IPAddress.Parse(_helpers.IpAddrString(ibtpFrame.GatewayAddress)),
                             IpAddress = ibtpFrame.IpAddress,
                             MacAddress = PhysicalAddress.Parse(_helpers.MacIdString(ibtpFrame.Mac).Replace(":", "-")),
                             Modus = ibtpFrame.Mode,
                             NetworkAdapterIp = networkCardIp,
                             SubNetMask = ibtpFrame.SubNetMask,
                             Version = IPAddress.Parse(_helpers.IpAddrString(ibtpFrame.FwVersion)),
                             IbtpVersion = ibtpFrame.Ver.ToString(),
                             GatewayId = ibtpFrame.GatewayId,
                             Opcode = (IbtpDevice.OpcodeEnum)ibtpFrame.Opcode,
                          };

         // GetBytes yields host byte order, so on a little-endian host input[0] is the lowest
         // byte. Example: GatewayId 0x00A34000 gives bytes 00 40 A3 00. The protocol is then the
         // high nibble of 0xA3, which is 10, and bit 6 of input[1] (0x40) marks the device as
         // programmable.
         byte[] input = BitConverter.GetBytes(ibtpDevice.GatewayId);
         ibtpDevice.ProtocolFromGatewayId = (CommonEnums.ProtocolsEnum)(byte)((input[2] & 0xF0) >> 4);
         ibtpDevice.IsProgrammableFromGatewayId = (input[1] & 64) == 64;

         ibtpDevice.ManufacturerId = ibtpFrame.ManufacturerId;

         // BitArray numbers bits from the lowest bit of the first byte, so index 8 is the lowest
         // bit of the second byte. The flag reads below therefore need at least two capability
         // bytes.
         var bitArrayCapabilities = new BitArray(ibtpFrame.Capabilities);
         string bitStringCapabilities = "";
         // Walking from the highest index down prints the bits most significant first, matching
         // the hex text, which reverses the bytes. Example: {0x05, 0x01} logs as 0x0105 =
         // 0000000100000101.
         for (int x = bitArrayCapabilities.Count - 1; x >= 0; x--)
         {
            bitStringCapabilities += bitArrayCapabilities[x] ? "1" : "0";
         }
         _log.Debug("IP = " + ibtpDevice.IpAddress + ", " +
                    "MAC = " + _helpers.MacIdString(ibtpFrame.Mac) + ", " +
                    "Capabilities = 0x" + BitConverter.ToString(ibtpFrame.Capabilities.Reverse().ToArray()).Replace("-", "").ToUpper(CultureInfo.InvariantCulture) + " = " + bitStringCapabilities);
         // In that example bits 0, 2 and 8 are set, so power reset, wink and factory reset are
         // true and the other flags are false.
         ibtpDevice.SupportsPowerReset = bitArrayCapabilities[0];
         ibtpDevice.SupportsWink = bitArrayCapabilities[2];
         ibtpDevice.SupportsLegacyFactoryReset = bitArrayCapabilities[3];
         ibtpDevice.SupportsGomRead = bitArrayCapabilities[6];
         ibtpDevice.SupportsGomWrite = bitArrayCapabilities[6];
         ibtpDevice.SupportsNetworkReset = bitArrayCapabilities[7];
         ibtpDevice.SupportsFactoryReset = bitArrayCapabilities[8];

         ibtpDevice.ReceivedDateTime = ibtpFrame.ReceivedDateTime;

         return ibtpDevice;
      }

      /// <summary>
      /// A buffer too short for a direct index throws, and the catch below still returns the frame
      /// filled up to that point. Skip and Take never throw; they just return fewer bytes.
      /// </summary>
      public IbtpFrame ConvertByteArrayToIbtpFrame(byte[] byteArray)
      {
         var ibtpFrame = new IbtpFrame();
         try
         {
            // The upper bytes are multiplied as long so a high byte of 0xFF cannot overflow int.
            // Example: bytes 78 56 34 12 give 0x12345678.
            ibtpFrame.Cookie = Convert.ToUInt32(byteArray[0] + byteArray[1] * 256 + byteArray[2] * 65536L + byteArray[3] * 16777216L);
            ibtpFrame.Ver = byteArray[4];
            ibtpFrame.Opcode = byteArray[5];
            ibtpFrame.Cmd = byteArray[6];
            ibtpFrame.Err = byteArray[7];
            // The address bytes arrive lowest octet first, so they are reversed into the network
            // order IPAddress expects.
            ibtpFrame.IpAddress = new IPAddress(byteArray.Skip(8).Take(4).Reverse().ToArray());
            ibtpFrame.SubNetMask = new IPAddress(byteArray.Skip(12).Take(4).Reverse().ToArray());
            ibtpFrame.GatewayAddress = Convert.ToUInt32(byteArray[16] + byteArray[17] * 256 + byteArray[18] * 65536L + byteArray[19] * 16777216L);
            byteArray.Skip(20).Take(6).ToArray().CopyTo(ibtpFrame.Mac, 0);
            ibtpFrame.Mode = new int?(byteArray[26] + byteArray[27] * 256);
            ibtpFrame.Typecode = byteArray[28] + byteArray[29] * 256;
            _log.Debug("IBTP frame converted with MAC = " + _helpers.MacIdString(ibtpFrame.Mac));
            switch (ibtpFrame.Ver)
            {
               // Version 2 carries no capabilities, firmware version or name, so DeviceName
               // becomes an empty array.
               case 2:
                  ibtpFrame.DeviceName = ConvertStringToByteArray("");
                  ibtpFrame.Spare = byteArray.Skip(62).Take(2).ToArray();
                  return ibtpFrame;
               // Version 3 has two capability bytes, a 16-byte name at 36 and a 10-byte host id at
               // 52, ending at byte 63.
               case 3:
                  ibtpFrame.Capabilities = new[] { byteArray[30], byteArray[31] };
                  ibtpFrame.FwVersion = Convert.ToUInt32(byteArray[32] + byteArray[33] * 256 + byteArray[34] * 65536L + byteArray[35] * 16777216L);
                  ibtpFrame.DeviceName = byteArray.Skip(36).Take(16).ToArray();
                  ibtpFrame.Hostid = byteArray.Skip(52).Take(10).ToArray();
                  ibtpFrame.Spare = byteArray.Skip(62).Take(2).ToArray();
                  return ibtpFrame;
               // Version 4 widens capabilities to four bytes and adds gateway id and manufacturer
               // id ahead of a 64-byte name, a 32-byte host id and a spare area from 140.
               case 4:
                  ibtpFrame.Capabilities = new[] { byteArray[30], byteArray[31], byteArray[32], byteArray[33] };
                  ibtpFrame.FwVersion = Convert.ToUInt32(byteArray[34] + byteArray[35] * 256 + byteArray[36] * 65536L + byteArray[37] * 16777216L);
                  ibtpFrame.GatewayId = Convert.ToUInt32(byteArray[38] + byteArray[39] * 256 + byteArray[40] * 65536L + byteArray[41] * 16777216L);
                  ibtpFrame.ManufacturerId = Convert.ToUInt16(byteArray[42] + byteArray[43] * 256);
                  ibtpFrame.DeviceName = byteArray.Skip(44).Take(64).ToArray();
                  ibtpFrame.Hostid = byteArray.Skip(108).Take(32).ToArray();
                  ibtpFrame.Spare = byteArray.Skip(140).Take(116).ToArray();
                  // Commands 12 and 13 reuse the start of the spare area for GOM data: a 4-byte
                  // uid, instance, size, then 64 data bytes from 148. Spare therefore overlaps
                  // them.
                  if (ibtpFrame.Cmd == 12 || ibtpFrame.Cmd == 13)
                  {
                     ibtpFrame.GomUid = byteArray.Skip(140).Take(4).ToArray();
                     ibtpFrame.GomInstance = BitConverter.ToInt16(byteArray.Skip(144).Take(2).Reverse().ToArray(), 0);
                     ibtpFrame.GomSize = BitConverter.ToInt16(byteArray.Skip(146).Take(2).Reverse().ToArray(), 0);
                     ibtpFrame.GomData = byteArray.Skip(148).Take(64).ToArray();
                  }
                  return ibtpFrame;
               // Unknown versions return with only the common header fields filled.
               default:
                  return ibtpFrame;
            }
         }
         catch (Exception ex)
         {
            _log.Debug("ERROR: Failed to convert byte array to IBTP frame");
            _log.Debug(ex.ToString());
            return ibtpFrame;
         }
      }

      /// <summary>
      /// Writes the header at the same offsets the parser reads, then the tail for the frame's
      /// version. An unknown version yields the 255-byte buffer with only the header.
      /// </summary>
      public byte[] ConvertIbtpFrameToByteArray(IbtpFrame ibtpFrame)
      {
         var byteArray = new byte[255];
         if (ibtpFrame.Ver == 2 || ibtpFrame.Ver == 3)
         {
            byteArray = new byte[64];
         }
         // Each byte is taken by dividing and masking, so 0x12345678 becomes 78 56 34 12, the
         // inverse of the parse.
         byteArray[0] = Convert.ToByte(ibtpFrame.Cookie & 255u);
         byteArray[1] = Convert.ToByte(ibtpFrame.Cookie / 256u & 255u);
         byteArray[2] = Convert.ToByte(ibtpFrame.Cookie / 65536u & 255u);
         byteArray[3] = Convert.ToByte(ibtpFrame.Cookie / 16777216u & 255u);
         byteArray[4] = ibtpFrame.Ver;
         byteArray[5] = ibtpFrame.Opcode;
         byteArray[6] = ibtpFrame.Cmd;
         byteArray[7] = ibtpFrame.Err;
         // A null address leaves its four bytes zero; otherwise the octets are reversed back to
         // lowest-first.
         ibtpFrame.IpAddress?.GetAddressBytes().Reverse().ToArray().CopyTo(byteArray, 8);
         ibtpFrame.SubNetMask?.GetAddressBytes().Reverse().ToArray().CopyTo(byteArray, 12);
         byteArray[16] = Convert.ToByte(ibtpFrame.GatewayAddress & 255u);
         byteArray[17] = Convert.ToByte(ibtpFrame.GatewayAddress / 256u & 255u);
         byteArray[18] = Convert.ToByte(ibtpFrame.GatewayAddress / 65536u & 255u);
         byteArray[19] = Convert.ToByte(ibtpFrame.GatewayAddress / 16777216u & 255u);
         ibtpFrame.Mac.CopyTo(byteArray, 20);
         // Without a Mode value, bytes 26 and 27 stay zero.
         if (ibtpFrame.Mode.HasValue)
         {
            byteArray[26] = Convert.ToByte(ibtpFrame.Mode.Value & 255);
            byteArray[27] = Convert.ToByte(ibtpFrame.Mode.Value / 256 & 255);
         }
         byteArray[28] = Convert.ToByte(ibtpFrame.Typecode & 255);
         byteArray[29] = Convert.ToByte(ibtpFrame.Typecode / 256 & 255);
         switch (ibtpFrame.Ver)
         {
            case 2:
               ibtpFrame.Spare.Take(34).ToArray().CopyTo(byteArray, 30);
               return byteArray;
            case 3:
               byteArray[30] = ibtpFrame.Capabilities[0];
               byteArray[31] = ibtpFrame.Capabilities[1];
               byteArray[32] = Convert.ToByte(ibtpFrame.FwVersion & 255u);
               byteArray[33] = Convert.ToByte(ibtpFrame.FwVersion / 256u & 255u);
               byteArray[34] = Convert.ToByte(ibtpFrame.FwVersion / 65536 & 255);
               byteArray[35] = Convert.ToByte(ibtpFrame.FwVersion / 16777216 & 255);
               ibtpFrame.DeviceName.Take(16).ToArray().CopyTo(byteArray, 36);
               ibtpFrame.Hostid.Take(10).ToArray().CopyTo(byteArray, 52);
               ibtpFrame.Spare.Take(2).ToArray().CopyTo(byteArray, 62);
               return byteArray;
            case 4:
               byteArray[30] = ibtpFrame.Capabilities[0];
               byteArray[31] = ibtpFrame.Capabilities[1];
               byteArray[32] = ibtpFrame.Capabilities[2];
               byteArray[33] = ibtpFrame.Capabilities[3];
               byteArray[34] = Convert.ToByte(ibtpFrame.FwVersion & 255u);
               byteArray[35] = Convert.ToByte(ibtpFrame.FwVersion / 256u & 255u);
               byteArray[36] = Convert.ToByte(ibtpFrame.FwVersion / 65536u & 255u);
               byteArray[37] = Convert.ToByte(ibtpFrame.FwVersion / 16777216u & 255u);
               // DeviceName and Hostid are copied whole, so their lengths decide how many bytes
               // are written from 44 and 108.
               ibtpFrame.DeviceName.CopyTo(byteArray, 44);
               ibtpFrame.Hostid.CopyTo(byteArray, 108);
               ibtpFrame.Spare.Take(115).ToArray().CopyTo(byteArray, 140);
               // The GOM fields are written after Spare, so for commands 12 and 13 they overwrite
               // spare bytes 140 to 211.
               if (ibtpFrame.Cmd == 12 || ibtpFrame.Cmd == 13)
               {
                  ibtpFrame.GomUid.CopyTo(byteArray, 140);
                  BitConverter.GetBytes(ibtpFrame.GomInstance).Reverse().ToArray().CopyTo(byteArray, 144);
                  BitConverter.GetBytes(ibtpFrame.GomSize).Reverse().ToArray().CopyTo(byteArray, 146);
                  ibtpFrame.GomData.CopyTo(byteArray, 148);
               }
               return byteArray;
            default:
               return byteArray;
         }
      }

      /// <summary>
      /// Sets only the command, the version taken from prot, and the MAC bytes; all other fields
      /// keep their IbtpFrame defaults.
      /// </summary>
      public IbtpFrame MakeIbtpFrame(PhysicalAddress macAddress, IPAddress ipAddress, IPAddress subNetMask, IPAddress gateway, byte cmd, byte prot)
      {
         var ibtpFrame = new IbtpFrame();
         ibtpFrame.Cmd = cmd;
         ibtpFrame.Ver = prot;
         ibtpFrame.Mac = macAddress.GetAddressBytes();

         return ibtpFrame;
      }

      /// <summary>
      /// Bytes outside ASCII decode as '?'. NULs are trimmed from both ends, so a zero-padded name
      /// field yields just its text.
      /// </summary>
      public string ConvertByteArrayToString(byte[] byteArray)
      {
         return Encoding.ASCII.GetString(byteArray).Trim('\0');
      }

      public byte[] ConvertStringToByteArray(string text)
      {
         return Encoding.ASCII.GetBytes(text);
      }
   }
}
