/*
 * Decodes a DeBus error byte: below 0x20 it means no error, with status flags in the low bits;
 * otherwise the byte is cast straight to an Error code.
 */
namespace Brarivik.Protocols.Mtxp.Debus.Model
{
    public class ErrorInfo
    {
        public Error ErrorCode { get; set; }

        public Status Status { get; set; }

        public static ErrorInfo FromByte(byte bits)
        {
            if (bits < 0x20)
            {
                return new ErrorInfo { ErrorCode = Error.NoError, Status = Status.FromByte(bits) };
            }

            // Status stays null here, so ToString prints nothing before the comma.
            return new ErrorInfo { ErrorCode = (Error)bits };
        }

        public override string ToString()
        {
            return $"{Status}, {ErrorCode}";
        }
    }
}
