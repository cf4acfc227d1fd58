using System.Collections.Generic;
using System.Linq;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Extensions;

namespace Brarivik.Protocols.Mtxp.Connector.Interface
{
    /// <summary>
    /// Gateway error entry
    /// </summary>
    public class MtxpGatewayError
    {
        /// <summary>
        /// Gateway uptime in seconds
        /// </summary>
        /// <value>
        /// The uptime.
        /// </value>
        public uint Uptime { get; set; }
        /// <summary>
        /// Error code
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public MtxpErrorCode Code { get; set; }
        /// <summary>
        /// Error parameter
        /// </summary>
        /// <value>
        /// The parameter.
        /// </value>
        public byte[] Parameter { get; set; }
        /// <summary>
        /// Converts the complete MTXP Gateway error log byte[] to MtxpGatewayError objects
        /// </summary>
        /// <param name="aByteArray">A byte array.</param>
        /// <returns></returns>
        /// <exception cref="Brarivik.Protocols.Mtxp.Connector.Exceptions.BrarivikProtocolException">unable to decode gateway errorlist from bytearray</exception>
        public static IEnumerable<MtxpGatewayError> ConvertFromByteArray(byte[] aByteArray)
        {
            // This is an iterator, so these checks run only when enumeration starts, not when the
            // method is called.
            if (aByteArray.Length == 0)
                throw new BrarivikProtocolException("unable to decode gateway errorlist from bytearray");

            // The first byte is the length of the first entry. Later entries are checked in the
            // constructor.
            if (aByteArray[0] > aByteArray.Length)
                throw new BrarivikProtocolException("unable to decode gateway errorlist from bytearray");

            var bufPos = 0;
            // A zero length byte ends the log. Without this check, offset += 0 would loop forever.
            while(bufPos<aByteArray.Length && aByteArray[bufPos] > 0)
                yield return new MtxpGatewayError(aByteArray, ref bufPos); //uint32 big endian uptime (starts with zero) - accu all error log entries up to 15
        }
        /// <summary>
        /// Converts a byte array from MTXP GetGatewayErrorLog to List of Errors
        /// </summary>
        /// <param name="aRawMessage">message bytes to parse</param>
        /// <param name="offset">Offset of first relevant byte (incremented by msg length)</param>
        /// <exception cref="BrarivikProtocolException">cannot convert to MtxpGatewayError</exception>
        public MtxpGatewayError(byte[] aRawMessage, ref int offset)
        {
            // Each entry is [length][code][4 uptime bytes][parameter], and the length counts the
            // header too. For example, 07 03 00 00 00 0A FF gives code 3 and parameter FF.
            byte[] lRaw = aRawMessage.Skip(offset).ToArray();
            byte lMsgLength = lRaw[0];
            if (lRaw.Length < lMsgLength)
                throw new BrarivikProtocolException($"cannot convert to MtxpGatewayError");

            Code = (MtxpErrorCode)lRaw[1]; // starts with 1
            // An entry shorter than 6 bytes supplies fewer than 4 uptime bytes, so the conversion
            // throws ArgumentException.
            Uptime = lRaw.Skip(2).Take(4).ConvertBigEndianToUInt32(); //uint32 big endian uptime (starts with zero)
            if (lMsgLength > 6)
                Parameter = lRaw.Skip(6).Take(lMsgLength - 6).ToArray(); //1 message length, 1 error code, 4 uptime = 6 in header
            else
                Parameter = new byte[0];
            // Moves the caller's offset to the next entry's length byte.
            offset += lMsgLength;
        } 
    }
}
