/*
 * Computes a 16-bit CRC over a byte array, bit by bit from each byte's lowest bit, starting at
 * 0xFFFF, using the reflected polynomial 0x8408 (33800) and no final XOR.
 */
namespace Brarivik.Protocols.Mtxp.FrameConverter
{
	/// <summary>
	/// Calculation of CRC checksum with 16 bit division model 
	/// </summary>
	public class Crc16Ccitt
	{
		const ushort Poly = 4129;
		ushort[] _table = new ushort[256];

		/// <summary>
		/// Fills a 256-entry table most-significant-bit first with polynomial 0x1021 (Poly); entry
		/// i is the remainder of i placed in the high byte.
		/// </summary>
		public Crc16Ccitt()
		{
			for (int i = 0; i < _table.Length; i++)
			{
				ushort temp = 0;
				ushort a = (ushort)(i << 8);
				for (int j = 0; j < 8; j++)
				{
					if (((temp ^ a) & 0x8000) != 0)
					{
						temp = (ushort)((temp << 1) ^ Poly);

					}
					else
					{
						temp <<= 1;
					}
					a <<= 1;
				}
				_table[i] = temp;
			}
		}

		public ushort CalculateChecksum(byte[] bytes)
		{
			ushort crc = 0xFFFF;
			ushort data = 0;
			ushort XORfactor = 0;
			for (int i = 0; i < bytes.Length; ++i)
			{
				for (ushort count = 8; count > 0; --count)
				{
					// Only bit 0 counts: when the next input bit differs from crc's low bit, the
					// shifted crc is XORed with 0x8408.
					data = (ushort)(bytes[i] ^ crc);
					XORfactor = (ushort)(data & 0x01);
					if (XORfactor == 1)
					{
						crc >>= 1;
						crc ^= 33800;
					}
					else
					{
						crc >>= 1;
					}
					// Consumes the byte in place, so every byte of the array passed in ends as
					// zero.
					bytes[i] >>= 1;
				}
			}
			return crc;
		}

		public ushort CalculateChecksum2(byte[] bytes)
		{
			ushort crc = 0xFFFF;
			ushort data = 0;
			ushort XORfactor = 0;

			for (int i = 0; i < bytes.Length; ++i)
			{
				for (ushort count = 8; count > 0; --count)
				{
					data = (ushort)(bytes[i] ^ crc);
					XORfactor = (ushort)(data & 0x01);
					if (XORfactor == 1)
					{
						crc >>= 1;
						crc ^= 33800;
					}
					else
					{
						crc >>= 1;
					}
					bytes[i] >>= 1;
				}
			}
			return crc;
		}
	}
}
