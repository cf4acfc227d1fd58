/*
 * Holds reader version details as strings, parsed from a raw byte array by fixed offsets and
 * formatted as one line for display.
 */
using System;
using System.Linq;

namespace Brarivik.Protocols.Mtxp.Debus.Model {
	public class VersionInfo {
		public string SerialNumber { get; set; }
		public string ReaderType { get; set; }
		public string FirmwareVersion { get; set; }
		public string HardwareVersion { get; set; }

		public static VersionInfo FromBytes(byte[] bytes) {
			// Example: bytes 07 00 00 00 01 02 10 02 03 01 give serial "7" on a little-endian
			// machine, reader type "0102", firmware "02.10" and hardware "01.03". An empty array
			// leaves every property null.
			if( bytes.Any() )
				return new VersionInfo() {
					SerialNumber = BitConverter.ToInt32(bytes.Take(4).ToArray(), 0).ToString(),
					ReaderType = string.Join("", bytes.Skip(4).Take(2).ToArray().Select(x => x.ToString("D2"))),
					FirmwareVersion = string.Join(".", bytes.Skip(6).Take(2).Reverse().ToArray().Select(x => x.ToString("X2"))),
					HardwareVersion = string.Join(".", bytes.Skip(8).Take(2).Reverse().ToArray().Select(x => x.ToString("X2")))
				};
			else
				return new VersionInfo();
		}

		public override string ToString() {
			return "SerialNumber: " + SerialNumber + " | ReaderType: " + ReaderType + " | HardwareVersion: " + HardwareVersion + " | FirmwareVersion: " + FirmwareVersion;
		}
	}
}
