using System;
using System.Diagnostics;

namespace TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation
{
    public class ReadHardwareInfoResponseMessage : ResponseMessage
    {

        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int HwId { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int VariantId { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int ProductId { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int HwVersionMajor { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int HwVersionMinor { get; private set; }

        /// <summary>
        /// The three ids are little-endian 16-bit words in machine byte order, followed by the
        /// minor and major version bytes at offsets 6 and 7.
        /// </summary>
        protected override void ExtractValues()
        {
            base.ExtractValues();
            HwId = BitConverter.ToUInt16(Data, 0);
            VariantId = BitConverter.ToUInt16(Data, 2);
            ProductId = BitConverter.ToUInt16(Data, 4);
            HwVersionMajor = Data[7];
            HwVersionMinor = Data[6];
        }
    }
}
