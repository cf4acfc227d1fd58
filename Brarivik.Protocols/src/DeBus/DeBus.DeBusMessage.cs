/*
 * Holds one DeBus frame as plain settable fields: message type, a one-byte source, destination,
 * command and error, and byte arrays for data, extension and timestamp. ErrorInfo is decoded from
 * Error on each read, and ToString prints the whole frame on one line in hex.
 */
using System.Linq;
using Brarivik.Protocols.Mtxp.Debus.Model;

namespace Brarivik.Protocols.DeBus
{
    public class DeBusMessage
    {
        public DeBusMessage.DeBusMsgType MsgType { get; set; }

        public byte Destination { get; set; }

        public byte Source { get; set; }

        public byte Command { get; set; }

        /// <summary>
        /// Rebuilt on every access, so it always follows the current Error byte.
        /// </summary>
        public ErrorInfo ErrorInfo => ErrorInfo.FromByte(Error);

        public byte Error { get; set; }

        public byte[] Data { get; set; }

        public byte[] Extension { get; set; }

        public byte[] TimestampData { get; set; }

        public override string ToString()
        {
            var data = Data != null ? string.Join(" ", Data.Select(x => x.ToString("X2"))) : string.Empty;
            var timestampData = TimestampData != null ? string.Join(" ", TimestampData.Select(x => x.ToString("X2"))) : string.Empty;
            // Anything other than DeBusRequest, whose value DeBusCommand shares, prints as RES.
            var msg = (MsgType == DeBusMsgType.DeBusRequest ? "REQ" : "RES") + " || "
                      + $"SRC: {Source:x2} | " + $"DST: {Destination:x2} | " + $"CMD: {Command:x2} | " + $"ERR: {ErrorInfo} | TIME: {timestampData} | DATA: {data}";
            return msg;
        }

        public enum DeBusMsgType
        {
            DeBusRequest,
            DeBusResponse,
            /// <summary>The converter's name for a request (SOC) frame.</summary>
            DeBusCommand = DeBusRequest
        }
    }
}
