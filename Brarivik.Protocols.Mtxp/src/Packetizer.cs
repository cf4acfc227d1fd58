/*
 * Splits a list into consecutive slices of a fixed size, in order, and moves a cursor forward on
 * each take. The caller checks NextPacketAvailable and then reads TakeNextPacket; each read
 * consumes one slice. The last slice can be shorter than the packet size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Common.Logging;

namespace Brarivik.Protocols.Mtxp
{
    internal class Packetizer<T>
    {
        private int _packetSize;
        /// <summary>
        /// Index of the first element not yet handed out; it only moves forward and stops at
        /// _data.Count.
        /// </summary>
        private int _currentIndex;
        private List<T> _data;
        private static ILog log = LogManager.GetLogger(typeof(Packetizer<T>));

        internal Packetizer(List<T> data, int packetSize)
        {
            _data = data;
            _packetSize = packetSize;
        }

        /// <summary>
        /// Reading this property advances the cursor, so each read returns a new slice; once the
        /// data is used up it returns null.
        /// </summary>
        public List<T> TakeNextPacket
        {
            get
            {
                log.Debug("Before TakeNextPacket: _currentIndex = " + _currentIndex);
                List<T> packet = null;
                if (_currentIndex < _data.Count)
                {
                    // The final short slice: with 600 items, size 256 and cursor 512, this returns
                    // the 88 items from 512 to 599 and sets the cursor to 600.
                    if (_currentIndex + _packetSize > _data.Count)
                    {
                        packet = _data.GetRange(_currentIndex, _data.Count - _currentIndex);
                        log.Debug("Packet start index =  " + _currentIndex + ". Length = " + (_data.Count - _currentIndex));
                        _currentIndex = _data.Count;
                    }
                    else
                    {
                        packet = _data.GetRange(_currentIndex, _packetSize);
                        log.Debug("Packet start index =  " + _currentIndex + ". Length = " + _packetSize);
                        _currentIndex += _packetSize;
                    }
                }
                log.Debug("After TakeNextPacket: _currentIndex = " + _currentIndex);
                return packet;
            }
        }

        public bool NextPacketAvailable
        {
            get
            {
                log.Debug("NextPacketAvailable = " + (_currentIndex < _data.Count) + ", _currentIndex = " + _currentIndex + ",  _data.Count = " + _data.Count);
                return _currentIndex < _data.Count;
            }
        }

        public int NumberOfPakets
        {
            get
            {
                // Counts whole packets only, so 600 items at size 256 give 2. Convert.ToInt16
                // throws an OverflowException if the count exceeds Int16.MaxValue.
                return Convert.ToInt16(Math.Floor(_data.Count / Convert.ToDouble(_packetSize)));
            }
        }        

    }
}
