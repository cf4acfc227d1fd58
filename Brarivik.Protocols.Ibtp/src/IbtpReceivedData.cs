/*
 * Pairs a raw received byte buffer with its receive time; the constructor stores the array
 * reference itself, not a copy.
 */
using System;

namespace Brarivik.Protocols.Ibtp
{
    internal class IbtpReceivedData
    {
        public byte[] ReceivedData { get; set; }
        public DateTime ReceiveDateTime { get; set; }
        internal IbtpReceivedData(byte[] receivedData, DateTime receiveDateTime)
        {
            this.ReceivedData = receivedData;
            this.ReceiveDateTime = receiveDateTime;
        }
    }
}
