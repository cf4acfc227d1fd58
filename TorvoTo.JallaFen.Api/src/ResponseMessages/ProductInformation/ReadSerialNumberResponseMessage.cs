/*
 * Reads a serial number from a response as an unsigned 32-bit value taken from payload bytes 0 to
 * 3 in machine byte order.
 */
using System;
using System.Diagnostics;

namespace TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation
{
    public class ReadSerialNumberResponseMessage : ResponseMessage
    {
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint SerialNumber { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            SerialNumber = BitConverter.ToUInt32(Data, 0);
        }
    }
}
