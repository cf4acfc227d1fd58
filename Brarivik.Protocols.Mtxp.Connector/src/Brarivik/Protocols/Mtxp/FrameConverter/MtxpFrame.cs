/*
 * Holds one MTXP frame's fields as the converter reads or writes them, plus the parse results
 * CrcValid and ResponseStatus.
 */
namespace Brarivik.Protocols.Mtxp.FrameConverter
{
    public class MtxpFrame
    {
        /// <summary>
        /// The values match the top four bits of Service, which the converter masks with 0xF000.
        /// </summary>
        public enum ResponseStatusType: ushort
        {
            NotSet = 0x0000,
            Ok = 0x4000,
            ExecError = 0xC000,
            UnknownCmdError = 0x8000,
        }

        public byte StartCode { get; set; }
        public ushort Service { get; set; }
        public ushort DataLength { get; set; }
        public byte[] Data { get; set; } = new byte[0];
        public ushort Crc { get; set; }
        public bool CrcValid { get; set; }
        public ResponseStatusType ResponseStatus { get; set; }
    }
}
