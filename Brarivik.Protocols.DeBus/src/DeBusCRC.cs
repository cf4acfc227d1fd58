using System.Collections.Generic;

namespace Brarivik.Protocols.DeBus
{
    /// <summary>CRC for DeBus messaging</summary>
    public class DeBusCRC
    {
        #region Definitions

        /// <summary>
        /// The 16-bit CRC register is kept as two bytes. Reset sets both to zero, so an empty input
        /// gives {0, 0}.
        /// </summary>
        private byte _crcL;

        private byte _crcH;

        #endregion



        #region Constructors

        public DeBusCRC()
        {
            Reset();
        }
        #endregion

        #region Methods

        /// <summary>Reset of CRC data</summary>
        public void Reset()
        {
            _crcL = 0;
            _crcH = 0;
        }

        /// <summary>Add byte data to CRC calculation</summary>
        /// <param name="dataByte">Given byte value</param>
        public void Add(byte dataByte)
        {
            // Byte-wise CRC step: swap the halves, then fold the data byte in with shifts. Each
            // shift is truncated to 8 bits by the byte cast.
            var sndCrcL = _crcL;
            _crcL = _crcH;
            _crcH = sndCrcL;
            dataByte ^= _crcH;
            dataByte ^= (byte)(dataByte << 4);
            _crcL ^= (byte)(dataByte >> 4);
            _crcL ^= (byte)(dataByte << 3);
            _crcH = (byte)(dataByte ^ (dataByte >> 5));
        }

        /// <summary>Add byte array data to CRC calculation</summary>
        /// <param name="databytes">Given byte array values</param>
        public void Add(byte[] databytes)
        {
            foreach (var databyte in databytes)
            {
                Add(databyte);
            }
        }

        /// <summary>Add byte list data to CRC calculation</summary>
        /// <param name="databytes">Given byte list values</param>
        public void Add(List<byte> databytes)
        {
            foreach (var databyte in databytes)
            {
                Add(databyte);
            }
        }

        /// <summary>Get CRC value</summary>
        /// <returns>CCR in byte array</returns>
        public byte[] GetCRC()
        {
            // High byte first. The encoder reverses this so the frame carries the low byte first.
            return new byte[] { _crcH, _crcL };
        }

        #endregion
    }
}
