/*
 * Reads a 64-bit timestamp from payload bytes 1 to 8 in machine byte order, so the payload needs
 * at least nine bytes.
 */
using System;
using System.Diagnostics;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    public class SENTGetTimestampResponseMessage : SENTChannelIdResponseMessage
    {
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ulong Timestamp { get; private set; }


        protected override void ExtractValues()
        {
            base.ExtractValues();
            Timestamp = BitConverter.ToUInt64(Data, 1);
        }
    }
}
