/*
 * Reads a firmware version from a response whose payload holds the minor version in byte 0 and the
 * major version in byte 1, each taken whole.
 */
using System.Diagnostics;

namespace TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation
{
    public class ReadSoftwareInfoResponseMessage : ResponseMessage
    {
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int FwVersionMajor { get; private set; }
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int FwVersionMinor { get; private set; }

        protected override void ExtractValues()
        {
            base.ExtractValues();
            FwVersionMajor = Data[1];
            FwVersionMinor = Data[0];
        }
    }
}
