using System;
using System.Text;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// Data: user name and password as UTF-8, separated by a zero byte.
	/// </summary>
	public class CredentialsRecord : CogNamerRecord
	{
		public CredentialsRecord(string userName, string password)
			: base(RecordType.Credentials, Encoding.UTF8.GetBytes((userName ?? string.Empty) + "\0" + (password ?? string.Empty)))
		{
		}

		internal CredentialsRecord(byte[] data)
			: base(RecordType.Credentials, data)
		{
		}

		public string UserName => Part(0);

		public string Password => Part(1);

		private string Part(int index)
		{
			var parts = Text.Split(new[] { '\0' }, 2);
			return index < parts.Length ? parts[index] : string.Empty;
		}
	}
}
