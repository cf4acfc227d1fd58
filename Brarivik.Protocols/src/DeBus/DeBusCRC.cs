/*
 * Keeps a running 16-bit checksum in two bytes: Add mixes in bytes in order, GetCRC reads it
 * without clearing, and Reset starts over.
 */
using System.Collections.Generic;

namespace Brarivik.Protocols.DeBus
{
    public class DeBusCRC
    {
        #region Members

        private byte _crcL;
        private byte _crcH;

        #endregion

        #region Constructors
        public DeBusCRC()
        {
            Reset();
        }

        #endregion
        public void Reset()
        {
            _crcL = 0x00;
            _crcH = 0x00;
        }

        public void Add(byte dataByte)
        {
            // Swaps the two halves before mixing in the new byte.
            byte temp = _crcL;
            _crcL = _crcH;
            _crcH = temp;

            temp = (byte)(dataByte ^ _crcH);
            // Shifts happen on int, and the cast keeps only the low 8 bits.
            temp = (byte)(temp ^ (temp << 4));
            _crcL = (byte)(_crcL ^ (temp >> 4));
            _crcL = (byte)(_crcL ^ (temp << 3));
            _crcH = (byte)(temp ^ (temp >> 5));
        }

        public void Add(byte[] databytes)
        {
            foreach (byte dataByte in databytes)
            {
                Add(dataByte);
            }
        }

        public void Add(List<byte> databytes)
        {
            foreach (byte dataByte in databytes)
            {
                Add(dataByte);
            }
        }

        public byte[] GetCRC()
        {
            // High byte first; the state is kept, so later Add calls extend this checksum.
            return new byte[] { _crcH, _crcL };
        }
	}
}
