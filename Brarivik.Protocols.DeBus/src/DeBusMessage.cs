/*
 * Holds the fields of one DeBus frame, either decoded from the line or waiting to be encoded, plus
 * its direction and any timestamp bytes. It renders them as a one-line hex summary, which Write
 * logs.
 */
using System;
using Brarivik.Model.Common.ExtensionLib;

namespace Brarivik.Protocols.DeBus
{
    /// <summary>Defines the DeBus message, which will be sent</summary>
    public class DeBusMessage
    {

        #region Definitions

        /// <summary>
        /// Set by the converter from the frame's start byte: SOC gives DeBusRequest and SOM gives
        /// DeBusResponse.
        /// </summary>
        public enum DeBusMsgType
        {
            /// <summary>Signals Request in DeBus</summary>
            DeBusRequest = 0,

            /// <summary>Signals Response in DeBus</summary>
            DeBusResponse = 1
        };
        #endregion

        public byte Destination { get; set; }

        public byte Source { get; set; }

        public byte Command { get; set; }

        public byte Error { get; set; }

        public byte[] Data { get; set; }

        public byte[] Extension { get; set; }

        public DeBusMsgType MsgType { get; set; }

        public byte[] TimestampData { get; set; }

        /// <see cref="System.Object.ToString" />
        public override string ToString()
        {
            // The two branches differ only in the RES or REQ prefix, and Error is printed for
            // requests too. Timestamp bytes are printed without separators and data bytes with
            // spaces between them.
            if (MsgType == DeBusMsgType.DeBusResponse)
            {
                return
                    $"RES || SRC: {Source:x2} | DST: {Destination:x2} | CMD: {Command:x2} | ERR: {Error:x2} | TIME: {TimestampData.ToHexHumanString()} | DATA: {Data.ToHexHumanString(" ")}";
            }

            else
            {
                return
                    $"REQ || SRC: {Source:x2} | DST: {Destination:x2} | CMD: {Command:x2} | ERR: {Error:x2} | TIME: {TimestampData.ToHexHumanString()} | DATA: {Data.ToHexHumanString(" ")}";
            }
        }
    }
}
