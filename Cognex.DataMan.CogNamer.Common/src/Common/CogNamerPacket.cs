using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// One CogNamer datagram. Layout: command (1 byte), flags (1), error code (1), length of the record
	/// area (2, big-endian), then the records, each as type (1), data length (2, big-endian) and data.
	/// </summary>
	public class CogNamerPacket
	{
		private const int HeaderLength = 5;
		private const int RecordHeaderLength = 3;

		private readonly List<CogNamerRecord> _records = new List<CogNamerRecord>();

		public CogNamerPacket(CommandType command, FlagType flags, ErrorCode error)
		{
			Command = command;
			Flags = flags;
			Error = error;
		}

		public CommandType Command { get; private set; }

		public FlagType Flags { get; private set; }

		public ErrorCode Error { get; private set; }

		public IEnumerable<CogNamerRecord> Records => _records;

		public void AddRecord(CogNamerRecord record)
		{
			_records.Add(record);
		}

		/// <summary>
		/// The first record of the given type, or null.
		/// </summary>
		public CogNamerRecord FindRecord(RecordType recordType)
		{
			return _records.FirstOrDefault(r => r.Type == recordType);
		}

		/// <summary>
		/// True for a reply (Response flag) of the given command. Hello answers Identify without the
		/// Response flag, as an announcement, so a Hello counts as a reply when one is awaited.
		/// </summary>
		public bool IsResponsePacketTo(CommandType commandType)
		{
			return Command == commandType && (Flags.HasFlag(FlagType.Response) || commandType == CommandType.Hello);
		}

		/// <summary>
		/// The MAC address record, or PhysicalAddress.None when the packet has none.
		/// </summary>
		public PhysicalAddress ExtractMacAddress()
		{
			return (FindRecord(RecordType.MACAddress) as MacAddressRecord)?.Address ?? PhysicalAddress.None;
		}

		/// <summary>
		/// The IP address record, or IPAddress.None when the packet has none.
		/// </summary>
		public IPAddress ExtractIPAddress()
		{
			return (FindRecord(RecordType.IPAddress) as IPAddressRecord)?.Address ?? IPAddress.None;
		}

		/// <summary>
		/// The host name record, or an empty string when the packet has none.
		/// </summary>
		public string ExtractHostName()
		{
			return (FindRecord(RecordType.HostName) as HostNameRecord)?.HostName ?? string.Empty;
		}

		public byte[] Serialize()
		{
			using (var stream = new MemoryStream())
			{
				stream.Write(new byte[HeaderLength], 0, HeaderLength);
				foreach (var record in _records)
				{
					if (record.Data.Length > ushort.MaxValue)
					{
						throw new InvalidOperationException($"Record {record.Type} is too long.");
					}
					stream.WriteByte((byte)record.Type);
					stream.WriteByte((byte)(record.Data.Length >> 8));
					stream.WriteByte((byte)record.Data.Length);
					stream.Write(record.Data, 0, record.Data.Length);
				}

				var bytes = stream.ToArray();
				var recordsLength = bytes.Length - HeaderLength;
				bytes[0] = (byte)Command;
				bytes[1] = (byte)Flags;
				bytes[2] = (byte)Error;
				bytes[3] = (byte)(recordsLength >> 8);
				bytes[4] = (byte)recordsLength;
				return bytes;
			}
		}

		/// <summary>
		/// Parses the first count bytes. Returns null when they are no CogNamer packet: too short, a
		/// length that does not match, an unknown command or flag, or a record running past the end.
		/// </summary>
		public static CogNamerPacket CreateFromPacketBytes(byte[] bytes, int count)
		{
			if (bytes == null || count < HeaderLength || count > bytes.Length)
			{
				return null;
			}

			var command = (CommandType)bytes[0];
			var flags = (FlagType)bytes[1];
			if (!Enum.IsDefined(typeof(CommandType), command) || (flags & FlagType.UnsupportedMask) != 0)
			{
				return null;
			}

			if (HeaderLength + (bytes[3] << 8 | bytes[4]) != count)
			{
				return null;
			}

			var packet = new CogNamerPacket(command, flags, (ErrorCode)bytes[2]);
			var offset = HeaderLength;
			while (offset < count)
			{
				if (offset + RecordHeaderLength > count)
				{
					return null;
				}

				var type = (RecordType)bytes[offset];
				var length = bytes[offset + 1] << 8 | bytes[offset + 2];
				offset += RecordHeaderLength;
				if (offset + length > count)
				{
					return null;
				}

				var data = new byte[length];
				Buffer.BlockCopy(bytes, offset, data, 0, length);
				packet.AddRecord(CogNamerRecord.Create(type, data));
				offset += length;
			}

			return packet;
		}
	}
}
