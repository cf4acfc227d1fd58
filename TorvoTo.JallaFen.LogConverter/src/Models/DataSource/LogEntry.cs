/*
 * Turns one decoded log record, given as a dictionary from integer keys to boxed values, into a
 * LogEntry describing either a SENT or a CAN frame. ApplyFromRaw first runs the static
 * IsRawDataValid check. That check reads the frame type byte at key 0, picks the key enum the
 * record kind must carry and, for one SENT kind, checks the payload array. ApplyFromRaw then sets
 * the frame type and channel and, unless asked for those alone, copies the kind-specific fields.
 * Setting one family's frame type nulls the other's, and IsSENTFrameRelated and IsCANFrameRelated
 * read exactly that.
 */
using System;
using System.Collections.Generic;

using TorvoTo.JallaFen.LogConverter.Utils;

using TorvoTo.JallaFen.LogConverter.Misc;

using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.LogConverter.Models.DataSource
{
    using Misc = TorvoTo.JallaFen.Api.Misc;

    /// <summary>
    /// Mutable holder for one frame's fields; ApplyFromRaw overwrites only the fields of the
    /// decoded kind, so values from an earlier call on the same instance remain in all other
    /// properties.
    /// </summary>
    public class LogEntry
    {
        /// <summary>
        /// Returns false instead of throwing for the structural problems it checks: the common
        /// keys, the key set of the chosen record kind, and the payload of one SENT kind. Key 0
        /// must hold a boxed byte, because the unboxing casts below throw InvalidCastException for
        /// any other boxed type.
        /// </summary>
        private static bool IsRawDataValid(Dictionary<int, object> rawData) {
            if (!rawData.CheckEnumKeysInDictionary<MessagePackFrameKey>())
            {
                return false;
            }

            // The same byte is read as both a SENT and a CAN frame type. A value named in
            // SENTFrameType is treated as SENT because that branch is tested first; the CAN
            // reading is used only otherwise.
            var sentFrameType = (Misc.SENTFrameType)((byte)rawData[0]);
            var canFrameType = (Misc.CANFrameType)((byte)rawData[0]);

            Type rawEntryType;

            // Enum.IsDefined is true only for named members, so a byte naming no member of either
            // enum reaches the final else and fails validation.
            if (Enum.IsDefined(sentFrameType)) {
                switch (sentFrameType)
                {
                    // Each frame type selects the RawLogEntry key enum whose keys the record must
                    // also contain, e.g. Fast selects SENTStandardSingleShot.Key and FastError
                    // selects SENTStandardPeriodic.Key.
                    case Misc.SENTFrameType.Fast:
                        {
                            rawEntryType = typeof(RawLogEntry.SENTStandardSingleShot.Key);
                        }
                        break;

                    case Misc.SENTFrameType.FastError:
                        {
                            rawEntryType = typeof(RawLogEntry.SENTStandardPeriodic.Key);
                        }
                        break;

                    case Misc.SENTFrameType.Slow:
                        {
                            rawEntryType = typeof(RawLogEntry.SENTSlow.Key);
                        }
                        break;

                    case Misc.SENTFrameType.SlowError:
                        {
                            rawEntryType = typeof(RawLogEntry.SENTErrorMessage.Key);
                        }
                        break;

                    default:
                        // A defined SENT frame type with no case here is rejected as invalid.
                        return false;
                }
            }
            else if (Enum.IsDefined(canFrameType)) {
                switch (canFrameType)
                {
                    case Misc.CANFrameType.CANFD:
                        {
                            rawEntryType = typeof(RawLogEntry.CAN20A.Key);
                        }
                        break;

                    case Misc.CANFrameType.CANFDError:
                        {
                            rawEntryType = typeof(RawLogEntry.CANErrorMessage.Key);
                        }
                        break;

                    default:
                        return false;
                }
            }
            else
            {
                return false;
            }

            // Second key check, this time against the kind-specific enum type chosen above.
            if (!rawData.CheckEnumKeysInDictionary(rawEntryType))
            {
                return false;
            }
            
            // The payload check runs only when the frame type byte equals
            // SENTStandardSingleShot.FrameType. For example, a declared length of 4 needs exactly
            // four elements, each a boxed byte, so four elements with one boxed int fails.
            if (Enum.IsDefined(sentFrameType) && ((byte)sentFrameType) == ((byte)RawLogEntry.SENTStandardSingleShot.FrameType)) {
                // Convert.ToUInt32 accepts any convertible boxed number here, unlike the direct
                // unboxing used for key 0.
                var dataLength = Convert.ToUInt32(rawData[((byte)RawLogEntry.SENTStandardSingleShot.Key.MessageDataLength)]);
                var messageData = rawData[((byte)RawLogEntry.SENTStandardSingleShot.Key.MessageData)] as object[];

                // The as cast yields null when the value is not an object array, for instance a
                // byte[], and such a record is rejected.
                if (messageData == null) {
                    return false;
                }

                if (messageData.Length != dataLength) {
                    return false;
                }

                foreach (var item in messageData) {
                    if (!(item is byte)) {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// True after ApplyFromRaw took the SENT branch, which also nulls CANFrameType; on a fresh
        /// instance both properties are false.
        /// </summary>
        public bool IsSENTFrameRelated => SENTFrameType != null;
        public bool IsCANFrameRelated => CANFrameType != null;

        public TimeSpan ChannelTimestamp
        {
            get;
            set;
        }

        public DateTime RtcTimestamp
        {
            get;
            set;
        }

        public Misc.Direction FrameDirection
        {
            get;
            set;
        }

        public Misc.SENTFrameType? SENTFrameType
        {
            get;
            set;
        }

        public Misc.ChannelId? SENTChannelId
        {
            get;
            set;
        }

        public Misc.SENTFrameErrorType SENTErrorType
        {
            get;
            set;
        }

        public uint FastFrameCrc
        {
            get;
            set;
        }

        public uint FastFrameStatus
        {
            get;
            set;
        }

        public Misc.FastFrameFramingErrorCode FastFrameFramingErrorCode
        {
            get;
            set;
        }

        public ushort SlowFrameData
        {
            get;
            set;
        }

        public byte SlowFrameId
        {
            get;
            set;
        }

        public uint FastFrameNibbleCount
        {
            get;
            set;
        }

        public byte[] FastFrameData
        {
            get;
            set;
        }

        public Misc.CANFrameType? CANFrameType
        {
            get;
            set;
        }

        public Misc.CANChannelId? CANChannelId
        {
            get;
            set;
        }

        public Misc.CANFrameErrorType CANErrorType
        {
            get;
            set;
        }

        public byte[] CANFrameData
        {
            get;
            set;
        }

        public uint CANId
        {
            get;
            set;
        }

        public byte Flags
        {
            get;
            set;
        }

        public byte DataLength
        {
            get;
            set;
        }

        /// <summary>
        /// Returns DataError when validation fails, leaving the instance untouched. Returns
        /// UnsupportedMessage when the channel byte at key 1 names no member, but by then the frame
        /// type properties have already been assigned.
        /// </summary>
        public RawDataApplicationResult ApplyFromRaw(Dictionary<int, object> rawLogEntryData, bool frameTypeAndChannelOnly = false)
        {
            if (!IsRawDataValid(rawLogEntryData)) {
                return RawDataApplicationResult.DataError;
            }

            var sentFrameType = (Misc.SENTFrameType)((byte)rawLogEntryData[0]);
            var canFrameType = (Misc.CANFrameType)((byte)rawLogEntryData[0]);

            var isSentFrame = Enum.IsDefined(sentFrameType);
            var isCanFrame = Enum.IsDefined(canFrameType);

            if (isSentFrame) {
                SENTFrameType = sentFrameType;
                CANFrameType = null;

                // Key 1 carries the channel, interpreted with the enum of the frame's family.
                var channelId = (ChannelId)((byte)rawLogEntryData[1]);

                if (!Enum.IsDefined(channelId)) {
                    return RawDataApplicationResult.UnsupportedMessage;
                }

                SENTChannelId = channelId;
            }
            else if (isCanFrame) {
                CANFrameType = canFrameType;
                SENTFrameType = null;

                var canChannelId = (CANChannelId)((byte)rawLogEntryData[1]);

                if (!Enum.IsDefined(canChannelId)) {
                    return RawDataApplicationResult.UnsupportedMessage;
                }

                CANChannelId = canChannelId;
            }
            else
            {
                return RawDataApplicationResult.UnsupportedMessage;
            }

            // This early return leaves payload, direction and timestamp properties at whatever
            // values they held before the call.
            if (frameTypeAndChannelOnly) {
                return RawDataApplicationResult.AppliedCorrectly;
            }

            if (isSentFrame) {
                switch (SENTFrameType!.Value)
                {
                    case Misc.SENTFrameType.Fast:
                        {
                            FastFrameCrc = Convert.ToUInt32(rawLogEntryData[((byte)RawLogEntry.SENTStandardSingleShot.Key.CrcData)]);
                            // The direction key is the RX flag: true means the frame was received,
                            // false that it was transmitted.
                            FrameDirection = ((bool)rawLogEntryData[((byte)RawLogEntry.SENTStandardSingleShot.Key.Direction)]) ? Direction.RX : Direction.TX;
                            FastFrameStatus = Convert.ToUInt32(rawLogEntryData[((byte)RawLogEntry.SENTStandardSingleShot.Key.StatusNibbleData)]);
                            // The nibble count comes from the same MessageDataLength key that
                            // IsRawDataValid compares against the payload length.
                            FastFrameNibbleCount = Convert.ToUInt32(rawLogEntryData[((byte)RawLogEntry.SENTStandardSingleShot.Key.MessageDataLength)]);
                            ChannelTimestamp = rawLogEntryData[((byte)RawLogEntry.SENTStandardSingleShot.Key.ChannelTimestamp)].ConvertToChannelTimestamp();
                            RtcTimestamp = rawLogEntryData[((byte)RawLogEntry.SENTStandardSingleShot.Key.RtcTimestamp)].ConvertToRTCTimestamp();

                            var messageData = (object[])rawLogEntryData[((byte)RawLogEntry.SENTStandardSingleShot.Key.MessageData)];
                            // The array is sized by the nibble count and filled by unboxing each
                            // element; a count of 0 gives an empty array. The loop relies on
                            // messageData having at least that many elements.
                            FastFrameData = new byte[FastFrameNibbleCount];

                            for (var i = 0; i < FastFrameNibbleCount; i++)
                            {
                                FastFrameData[i] = (byte)messageData[i];
                            }
                        }
                        break;

                    case Misc.SENTFrameType.FastError:
                        {
                            // FastError reads fixed keys 2 to 5 by number rather than through a
                            // key enum.
                            FastFrameFramingErrorCode = (FastFrameFramingErrorCode)((byte)rawLogEntryData[2]);
                            SENTErrorType = (Misc.SENTFrameErrorType)((byte)rawLogEntryData[3]);
                            ChannelTimestamp = rawLogEntryData[4].ConvertToChannelTimestamp();
                            RtcTimestamp = rawLogEntryData[5].ConvertToRTCTimestamp();
                        }
                        break;

                    case Misc.SENTFrameType.Slow:
                        {
                            // Slow frames carry a 16-bit data value and a byte message id instead
                            // of a nibble array.
                            FrameDirection = ((bool)rawLogEntryData[((byte)RawLogEntry.SENTSlow.Key.Direction)]) ? Direction.RX : Direction.TX;
                            SlowFrameData = Convert.ToUInt16(rawLogEntryData[((byte)RawLogEntry.SENTSlow.Key.MessageData)]);
                            SlowFrameId = (byte)rawLogEntryData[((byte)RawLogEntry.SENTSlow.Key.SlowMessageIdData)];
                            ChannelTimestamp = rawLogEntryData[((byte)RawLogEntry.SENTSlow.Key.ChannelTimestamp)].ConvertToChannelTimestamp();
                            RtcTimestamp = rawLogEntryData[((byte)RawLogEntry.SENTSlow.Key.RtcTimestamp)].ConvertToRTCTimestamp();
                        }
                        break;

                    case Misc.SENTFrameType.SlowError:
                        {
                            // SlowError uses fixed keys 2 to 4: error type, then the two
                            // timestamps.
                            SENTErrorType = (Misc.SENTFrameErrorType)((byte)rawLogEntryData[2]);
                            ChannelTimestamp = rawLogEntryData[3].ConvertToChannelTimestamp();
                            RtcTimestamp = rawLogEntryData[4].ConvertToRTCTimestamp();
                        }
                        break;

                    default:
                        break;
                }
            }
            else if (isCanFrame) {
                switch (CANFrameType!.Value)
                {
                    case Misc.CANFrameType.CANFD:
                        {
                            FrameDirection = ((bool)rawLogEntryData[((byte)RawLogEntry.CAN20A.Key.Direction)]) ? Direction.RX : Direction.TX;
                            Flags = (byte)rawLogEntryData[((byte)RawLogEntry.CAN20A.Key.FlagsData)];
                            // The plain cast to uint unboxes, so it succeeds only for a boxed
                            // uint. The SENT numbers go through Convert instead, and the CAN
                            // payload below must be a byte[], not an object array.
                            CANId = (uint)rawLogEntryData[((byte)RawLogEntry.CAN20A.Key.FrameId)];
                            DataLength = (byte)rawLogEntryData[((byte)RawLogEntry.CAN20A.Key.DataLengthCodeData)];
                            ChannelTimestamp = rawLogEntryData[((byte)RawLogEntry.CAN20A.Key.ChannelTimestamp)].ConvertToChannelTimestamp();
                            RtcTimestamp = rawLogEntryData[((byte)RawLogEntry.CAN20A.Key.RtcTimestamp)].ConvertToRTCTimestamp();
                            CANFrameData = (byte[])rawLogEntryData[((byte)RawLogEntry.CAN20A.Key.MessageData)];
                        }
                        break;

                    case Misc.CANFrameType.CANFDError:
                        {
                            // For CAN error records the error type is the byte stored under the
                            // MessageData key.
                            CANErrorType = (Misc.CANFrameErrorType)((byte)rawLogEntryData[((byte)RawLogEntry.CANErrorMessage.Key.MessageData)]);
                            ChannelTimestamp = rawLogEntryData[((byte)RawLogEntry.CANErrorMessage.Key.ChannelTimestamp)].ConvertToChannelTimestamp();
                            RtcTimestamp = rawLogEntryData[((byte)RawLogEntry.CANErrorMessage.Key.RtcTimestamp)].ConvertToRTCTimestamp();
                        }
                        break;

                    default:
                        break;
                }
            }

            // Also reached for a validated frame whose type had no case in the switches above,
            // with only type and channel changed.
            return RawDataApplicationResult.AppliedCorrectly;
        }

        /// <summary>
        /// DataError means structural validation failed, UnsupportedMessage means the channel was
        /// not recognised, and AppliedCorrectly covers full and frameTypeAndChannelOnly
        /// application.
        /// </summary>
        public enum RawDataApplicationResult
        {
            DataError,
            UnsupportedMessage,
            AppliedCorrectly
        }
    }
}
