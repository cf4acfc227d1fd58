using System.Text;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// One typed record of a CogNamer packet. Text records hold UTF-8, number records four
	/// big-endian bytes; the derived records give typed access to their data.
	/// </summary>
	public class CogNamerRecord
	{
		public CogNamerRecord(RecordType type, byte[] data)
		{
			Type = type;
			Data = data ?? new byte[0];
		}

		public CogNamerRecord(RecordType type, string text)
			: this(type, Encoding.UTF8.GetBytes(text ?? string.Empty))
		{
		}

		public CogNamerRecord(RecordType type, int value)
			: this(type, new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value })
		{
		}

		public RecordType Type { get; private set; }

		public byte[] Data { get; private set; }

		public string Text => Encoding.UTF8.GetString(Data);

		public int Number => Data.Length == 4 ? Data[0] << 24 | Data[1] << 16 | Data[2] << 8 | Data[3] : 0;

		/// <summary>
		/// Builds the record class that belongs to the type from received data.
		/// </summary>
		internal static CogNamerRecord Create(RecordType type, byte[] data)
		{
			switch (type)
			{
				case RecordType.MACAddress: return new MacAddressRecord(data);
				case RecordType.HostName: return new HostNameRecord(data);
				case RecordType.IPAddress: return new IPAddressRecord(data);
				case RecordType.NetworkSettings: return new NetworkSettingsRecord(data);
				case RecordType.Credentials: return new CredentialsRecord(data);
				case RecordType.KnownSystems: return new KnownSystemsRecord(data);
				default: return new CogNamerRecord(type, data);
			}
		}
	}
}
