/*
 * Conversion helpers between IPv4 addresses, integers, MAC byte arrays and text, reached through
 * one shared instance. IpstrToLong parses dotted text and passes the address to IpAddressToLong,
 * whose swap flag chooses which byte is most significant. IpAddrString goes the other way, from a
 * number back to dotted text.
 */
using System;
using System.Linq;
using System.Net;

namespace Brarivik.Protocols.Ibtp
{
	public class IbtpHelpers
	{
		private static IbtpHelpers _singleIbtpHelpersInstance;
		public int LanguageId = 7;

		public const int AddrmodeRestore = 0;
		public const int AddrmodeBootp = 300;
		public const int AddrmodeDhcp = 400;
		public const int AddrmodePgm = 500;
		public const int AddrmodeEipPgmDhcp = 600;
		public const int AddrmodeProfinet = 700;
		private IbtpHelpers()
		{
		}

		/// <summary>
		/// The instance is created on first access and reused afterwards. Because the constructor
		/// is private, this property is the only way to get an instance.
		/// </summary>
		public static IbtpHelpers HelpersInstance => _singleIbtpHelpersInstance ?? (_singleIbtpHelpersInstance = new IbtpHelpers());

		public string IpAddrString(long ipAsLong)
		{
			return IPAddress.TryParse(ipAsLong.ToString(), out var ipAddress) ? ipAddress.ToString() : "";
		}

		public string MacIdString(byte[] macByteArray)
		{
			// Each byte becomes two uppercase hex digits, joined by colons: {0x00, 0x1D, 0x9C,
			// 0x0A, 0x4B, 0x21} gives "00:1D:9C:0A:4B:21", and an empty array gives an empty
			// string.
			return string.Join(":",
				macByteArray.Select(z => z.ToString("X2")).ToArray());
		}

		public string Char2Hex(byte charAsByte)
		{
			// Decodes the single byte as UTF-8 text: 0x41 gives "A", while a byte above 0x7F is
			// not a complete UTF-8 sequence and decodes to the replacement character U+FFFD.
			return System.Text.Encoding.UTF8.GetString(new byte[]
			{
				charAsByte
			}, 0, 1);
		}

		public long IpstrToLong(string ipAddressAsString, bool swap)
		{
			// IPAddress.Parse throws FormatException on text that is not an address, unlike the
			// TryParse used in IpAddrString.
			IPAddress ipAddress = IPAddress.Parse(ipAddressAsString);
			return IpAddressToLong(ipAddress, swap);
		}

		public long IpAddressToLong(IPAddress ipAddress)
		{
			return IpAddressToLong(ipAddress, false);
		}

		public long IpAddressToLong(IPAddress ipAddress, bool swap)
		{
			// Only the first four bytes are read. The double arithmetic stays exact because the
			// largest result, 4294967295, is far below 2^53, and the long return type keeps that
			// value positive.
			var bytes = ipAddress.GetAddressBytes();
			double resultAsDouble;

			if (swap)
			{
				resultAsDouble = (bytes[0] * Math.Pow(2, 24)) + (bytes[1] * Math.Pow(2, 16)) + (bytes[2] * Math.Pow(2, 8)) + bytes[3];
			}
			else
			{
				resultAsDouble = (bytes[3] * Math.Pow(2, 24)) + (bytes[2] * Math.Pow(2, 16)) + (bytes[1] * Math.Pow(2, 8)) + bytes[0];
			}
			return Convert.ToInt64(Math.Round(resultAsDouble, 0));
		}
	}
}
