/*
 * Decodes the gateway error list. The buffer holds records, each starting with a byte giving its
 * total length, then a code byte, four uptime bytes and the remaining bytes as parameter. The list
 * ends at the buffer end or at a zero length byte.
 */
using System.Collections.Generic;
using System.Linq;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Extensions;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using JetBrains.Annotations;

namespace Brarivik.Protocols.Mtxp.Connector.Interface
{
    public class MtxpGatewayError
    {
        public uint Uptime { get; set; }
        public MtxpErrorCode Code { get; set; }
        public byte[] Parameter { get; set; }


        [ItemNotNull]
        public static IEnumerable<MtxpGatewayError> ConvertFromByteArray([NotNull] byte[] aByteArray)
        {
            // These checks sit in an iterator method, so they run only when enumeration starts,
            // not at the call.
            if (aByteArray.Length == 0)
            {
                throw new BrarivikProtocolException("unable to decode gateway errorlist from bytearray");
            }

            if (aByteArray[0] > aByteArray.Length)
            {
                throw new BrarivikProtocolException("unable to decode gateway errorlist from bytearray");
            }

            var bufPos = 0;
            while (bufPos < aByteArray.Length && aByteArray[bufPos] > 0)
            {
                yield return new MtxpGatewayError(aByteArray, ref bufPos);
            }
        }

        public MtxpGatewayError([NotNull] byte[] aRawMessage, ref int offset)
        {
            var lDataForMe = aRawMessage.Skip(offset).ToArray();
            var lLen = lDataForMe[0];

            if (lDataForMe.Length < lLen)
            {
                throw new BrarivikProtocolException("cannot convert to MtxpGatewayError");
            }

            // Uptime takes the first of the four bytes as least significant. Example: 07 03 10 00
            // 00 00 AA gives code 3, uptime 16 and parameter AA, and advances the offset by 7.
            Code = (MtxpErrorCode) lDataForMe[1];
            Uptime =
                lDataForMe.Skip(2).Take(4)
                    .ConvertBigEndianToUInt32();
            if (lLen > 6)
            {
                Parameter = lDataForMe.Skip(6).Take(lLen - 6).ToArray();
            }
            else
            {
                Parameter = new byte[0];
            }

            offset += lLen;
        }
    }
}
