/*
 * Reads the file count as an unsigned 16-bit value from the first two data bytes, in the host's
 * byte order.
 */
using System;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    public class SENTReadFileCountResponseMessage : ResponseMessage
    {
        public ushort FileCount { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();

            FileCount = BitConverter.ToUInt16(Data, 0);

        }
    }

}
