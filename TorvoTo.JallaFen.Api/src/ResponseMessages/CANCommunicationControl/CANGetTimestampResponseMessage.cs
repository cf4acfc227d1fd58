/*
 * Decodes a timestamp reply. After the base extraction, bytes 1–8 are read as one UInt64 in
 * machine byte order; byte 0 is not read here.
 */
using System;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.CANCommunicationControl
{
    public class CANGetTimestampResponseMessage : CANChannelIdResponseMessage
    {
        public ulong Timestamp { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            Timestamp = BitConverter.ToUInt64(Data, 1);
        }
    }
}
