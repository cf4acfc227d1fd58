/*
 * Computes a table-driven, bit-reflected 32-bit checksum, used here both to hash short paths and
 * to protect the flash image. The constructor builds a 256-entry lookup table from the generator
 * constant once. Get then folds each element through that table, starting from all ones, and XORs
 * the result with a fixed constant.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace SPIGenTool
{
    public class Crc32
    {
        private const uint s_generator = 0xC8DF352F;

        private readonly uint[] m_checksumTable;

        public Crc32()
        {
            // Entry i is the register after shifting byte i right eight times, XORing in the
            // generator whenever the dropped bit is 1.
            m_checksumTable = Enumerable.Range(0, 256).Select(i =>
            {
                var temp = (uint)i;
                for (var j = 0; j < 8; ++j)
                    temp = ((temp & 1) == 1) ? s_generator ^ (temp >> 1) : temp >> 1;
                return temp;
            }).ToArray();
        }

        public uint Get<T>(IEnumerable<T> byteStream)
        {
            try
            {
                // Each element goes through Convert.ToByte, so values above 255 or non-numeric
                // types fail and are rethrown as one general exception.
                return byteStream.Aggregate(uint.MaxValue, (checksumRegister, currentByte) =>
                        m_checksumTable[(checksumRegister & 0xFF) ^ Convert.ToByte(currentByte)]
                      ^ (checksumRegister >> 8))
                 ^ 0xDEADBEEF;
            }
            catch (FormatException e)
            {
                throw new Exception("Could not read the stream out as bytes.", e);
            }
            catch (InvalidCastException e)
            {
                throw new Exception("Could not read the stream out as bytes.", e);
            }
            catch (OverflowException e)
            {
                throw new Exception("Could not read the stream out as bytes.", e);
            }
        }
    }
}
