/*
 * Computes 16-bit CRC-CCITT checksums, and the frame converter calls CalculateChecksum on a copied
 * header-plus-data array. The constructor fills a 256-entry table from Poly, most significant bit
 * first, while the checksum methods run bit by bit, least significant bit first.
 */
using System.Runtime.CompilerServices;

namespace Brarivik.Protocols.Mtxp.FrameConverter
{
    public class Crc16Ccitt
    {
        const ushort Poly = 4129;
        ushort[] _table = new ushort[256];

        public Crc16Ccitt()
        {
            for (int i = 0; i < _table.Length; i++)
            {
                ushort temp = 0;
                // The index sits in the high byte. For example, i = 1 reaches bit 15 only on the
                // eighth pass, so _table[1] = 0x1021.
                ushort a = (ushort)(i << 8);
                for (int k = 0; k < 8; k++)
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
            // There is no final XOR, so an empty array returns 0xFFFF.
            ushort checksum = 0xFFFF;
            for (int j = 0; j < bytes.Length; j++)
            {
                for (ushort i = 8; i > 0; i--)
                {
                    if ((((ushort)(bytes[j] ^ checksum)) & 0x0001) == 0x0001)
                    {
                        checksum >>= 1;                   // shift right and xor
                        // 0b1000010000001000 is 0x1021 with its bits reversed, which matches the
                        // low-bit-first order.
                        checksum ^= 0b1000010000001000;
                    }
                    else
                    {                                // shift right
                        checksum >>= 1;
                    }
                    // This shifts the caller's bytes in place and leaves them all zero, so callers
                    // pass a copy.
                    bytes[j] >>= 1;
                }                              /* for */
            }                                /* for */

            return checksum;
        }
        /// <summary>
        /// Runs the same steps as CalculateChecksum, including zeroing its input.
        /// </summary>
        public ushort CalculateChecksum2(byte[] bytes)
        {
            ushort checksum = 0xFFFF;
            for (int j = 0; j < bytes.Length; j++)
            {
                for (ushort i = 8; i > 0; i--)
                {
                    if ((((ushort)(bytes[j] ^ checksum)) & 0x0001) == 0x0001)
                    {
                        checksum >>= 1;     // shift right and xor
                        checksum ^= 0b1000010000001000; //CRC-CCITT polynom
                    }
                    else
                    {           // shift right
                        checksum >>= 1;
                    }
                    bytes[j] >>= 1;
                }           /* for */
            }/* for */

            return checksum;
        }
    }
}
