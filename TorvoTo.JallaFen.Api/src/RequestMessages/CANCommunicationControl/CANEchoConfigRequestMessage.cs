/*
 * Encodes the echo settings as one parameter byte appended after the base class's bytes. Bit 1 is
 * TX echo and bit 0 is RX echo.
 */
using System.Linq;
using System.Text;

namespace TorvoTo.JallaFen.Api.RequestMessages.CANCommunicationControl
{
    public class CANEchoConfigRequestMessage : CANChannelIdRequestMessage
    {
        public const byte cTXEchoBit = 1;

        public const byte cRXEchoBit = 0;

        public override MessageId Id => MessageId.CANEchoConfig;

        public bool TXEchoOn { get; set; }

        public bool RXEchoOn { get; set; }

        protected override byte[] GetBytes()
        {
            var lParameterByte = 0b0000_0000;
            if (TXEchoOn)
                lParameterByte |= (1 << cTXEchoBit);
            if (RXEchoOn)
                lParameterByte |= (1 << cRXEchoBit);
         
            // Both flags on gives 0b11, which is 3. With both off, a zero byte is still appended,
            // so the payload length does not depend on the flags.
            return base.GetBytes().Append((byte)lParameterByte).ToArray();
        }
    }
}
