/*
 * Holds one MTXP frame, decoded or about to be encoded, including whether its CRC matched and a
 * status read from the top four bits of Service.
 */
namespace Brarivik.Protocols.Mtxp.FrameConverter
{
    public class MtxpFrame
    {
        public enum ResponseStatusType : ushort
        {
            NotSet = 0,
            Ok = 0x4000,
            ExecError = 0xC000,
            UnknownCmdError = 0x8000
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
