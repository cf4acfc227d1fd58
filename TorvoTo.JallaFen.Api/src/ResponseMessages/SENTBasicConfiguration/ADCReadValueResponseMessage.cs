/*
 * Unpacks four analogue input readings from a packed response payload and stores them by channel
 * in a dictionary that the constructor creates once and each extraction writes into.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    public class ADCReadValueResponseMessage : ResponseMessage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Dictionary<AnalogueInputChannelId, ushort> analogueInputChannelVoltageValues;

        public Dictionary<AnalogueInputChannelId, ushort> AnalogueInputChannelVoltageValues => analogueInputChannelVoltageValues;

        protected override void ExtractValues()
        {
            base.ExtractValues();
            // Bytes 0 to 6 hold four 14-bit samples back to back, low bits first; for example the
            // second sample takes the top two bits of byte 1, all of byte 2 and the low four bits
            // of byte 3.
            ushort[] values = new ushort[4]
            {
                (ushort)(Data[0] | Data[1].GetMaskedData(63) << 8),
                (ushort)(Data[1].GetMaskedData(192) | Data[2] << 2 | Data[3].GetMaskedData(0xF) << 10),
                (ushort)(Data[3].GetMaskedData(240) | Data[4] << 4 | Data[5].GetMaskedData(3) << 12),
                (ushort)(Data[5].GetMaskedData(252) | Data[6] << 6)
            };
            for (byte b = 0; b < values.Length; b++)
            {
                AnalogueInputChannelId analogueInputChannelId = (AnalogueInputChannelId)b;
                // Indexes with no defined channel id are skipped, and the indexer replaces an
                // existing entry rather than throwing.
                if (!Enum.IsDefined(typeof(AnalogueInputChannelId), analogueInputChannelId))
                    continue;
                AnalogueInputChannelVoltageValues[analogueInputChannelId] = values[b];
            }
        }

        public ADCReadValueResponseMessage()
        {
            analogueInputChannelVoltageValues = new Dictionary<AnalogueInputChannelId, ushort>();
        }
    }
}
