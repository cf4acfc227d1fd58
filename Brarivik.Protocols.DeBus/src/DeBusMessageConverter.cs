/*
 * Converts between DeBus message objects and the byte frames on the serial line.
 * EncodeCommandFrame builds an outgoing request frame. On receive, ReceiveRawData buffers bytes
 * until an unescaped STOP. AnalyzeRawData then unescapes the frame, walks it byte by byte with a
 * state machine into the raw data fields, and strips the STOP and CRC. CheckReceivedRawData
 * recomputes the CRC and publishes a DeBusMessage into the caller's queue, and responses also into
 * the caller's list. Encoding and decoding share the CRC instance and these fields, so
 * DeBusMessageHandling calls both under one lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;

namespace Brarivik.Protocols.DeBus
{
    /// <summary>DeBus message converter</summary>
    public class DeBusMessageConverter
    {
        #region Constructors

        /// <summary>Local converter constructor</summary>
        private DeBusMessageConverter()
        {
            // Both EncodeCommandFrame and CheckReceivedRawDataCrc reset this shared accumulator
            // first, so neither depends on what the other left in it.
            _deBusCrc = new DeBusCRC();
            // This buffer persists across ReceiveRawData calls, so a frame split over several
            // serial reads is joined before it is analyzed.
            _bufferedRawBytes = new List<byte>();
            _timestampData = new List<byte>();
            _data = new List<byte>();
        }

        /// <summary>Regular converter constructor</summary>
        /// <param name="ReceivedMessages">May be ref from upper class</param>
        /// <param name="ReceivedResponseMessages">A list of already received response messages</param>
        public DeBusMessageConverter
        (
            ConcurrentQueue<DeBusMessage> ReceivedMessages, 
            List<DeBusMessage> ReceivedResponseMessages) : this()
        {
            // Both collections are kept by reference, not copied, so decoded messages appear
            // directly in the caller's queue and list. The handler reads that list under the same
            // lock it holds while feeding data in here.
            _receivedMessages =
                ReceivedMessages ?? throw new ArgumentNullException(nameof(ReceivedMessages));
            _receivedResponseMessages = ReceivedResponseMessages ??
                                        throw new ArgumentNullException(nameof(ReceivedResponseMessages));
        }
        #endregion



        #region Private logger

        /// <summary>Logging handler</summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DeBusMessageConverter));

        #endregion



        #region Definitions

        /// <summary>Last received byte is SHIFT-SEQense</summary>
        private const byte SHFT = 0xF8;

        /// <summary>Last received byte is start of message</summary>
        private const byte SOM = 0xFB;

        /// <summary>Last received byte is start of command</summary>
        private const byte SOC = 0xFD;

        /// <summary>Received byte is stop</summary>
        private const byte STOP = 0xFE;

        /// <summary>Defines the latest raw data mode</summary>
        private enum RawDataMode
        {
            /// <summary>
            /// None means no frame is open. Bytes are then discarded until SOC or SOM, which also
            /// skips the FF FF preamble.
            /// </summary>
            None,
            Command,
            Response
        };

        /// <summary>Defines the latest byte meaning</summary>
        private enum PreviousByteMeaning
        {
            /// <summary>
            /// Names the last field decoded. AnalyzeRawData chooses the meaning of the next byte
            /// from this value and, for error and data bytes, also from the raw data mode.
            /// </summary>
            SOC,
            SOM,
            DST,
            SRC,
            CMD,
            /// <summary>
            /// tCMD, tERR and tDATA track an optional timestamp block directly after the source
            /// byte: the command 0x34, one error byte and four data bytes.
            /// </summary>
            tCMD,
            tERR,
            tDATA,
            ERR,
            DATA,
            STOP
        };

        #endregion

        #region Private data

        /// <summary>A instance of DeBus CRC handling</summary>
        private readonly DeBusCRC _deBusCrc;

        /// <summary>Defines the stack of recently received data</summary>
        private readonly List<byte> _bufferedRawBytes;

        /// <summary>Defines the timestamp data stack</summary>
        private readonly List<byte> _timestampData;

        /// <summary>Define of a list of stack data bytes</summary>
        private List<byte> _data;
        #endregion



        #region Raw data members

        /// <summary>Define the pointer to reveived messages</summary>
        private readonly ConcurrentQueue<DeBusMessage> _receivedMessages;

        /// <summary>Define the pointer to received count messages</summary>
        private readonly List<DeBusMessage> _receivedResponseMessages;

        /// <summary>Defines received byte</summary>
        private byte _destination;

        /// <summary>Defines received byte</summary>
        private byte _source;

        /// <summary>Timestamp Data</summary>
        private byte _timestampCommand;

        /// <summary>Defines latest data received</summary>
        private byte _timestampError;

        /// <summary>Defines latest data received</summary>
        private byte _command;

        /// <summary>Defines latest data received</summary>
        private byte _error;

        /// <summary>Defines received crc value</summary>
        private byte[] _crc = new byte[2];

        /// <summary>Defines latest byte mode</summary>
        private PreviousByteMeaning _previousByteMeaning;

        /// <summary>Defines latest raw data mode</summary>
        private RawDataMode _rawDataMode;

        #endregion



        #region Encoding

        /// <summary>
        /// Output layout: FF FF, SOC, destination, source, command, escaped data, escaped CRC low
        /// then high, STOP. The CRC covers SOC through the unescaped data but not the preamble, and
        /// Error is never written. Example with no data: FF FF FD dst src cmd crcL crcH FE, where a
        /// CRC byte equal to F8, FB, FD or FE goes out as F8 followed by 00 to 03.
        /// </summary>
        public byte[] EncodeCommandFrame(DeBusMessage deBusMessage)
        {
            var frameBuffer = new List<byte>();
            // Reset DeBus CRC
            _deBusCrc.Reset();
            // Start of message
            frameBuffer.AddRange(new byte[]
                { 0xff, 0xff });

            // Start of Command
            frameBuffer.Add(SOC);
            _deBusCrc.Add(SOC);
            // Destination
            frameBuffer.Add(deBusMessage.Destination);
            _deBusCrc.Add(deBusMessage.Destination);
            // Source
            frameBuffer.Add(deBusMessage.Source);
            _deBusCrc.Add(deBusMessage.Source);
            // Command
            frameBuffer.Add(deBusMessage.Command);
            _deBusCrc.Add(deBusMessage.Command);
            // Write data if it is given
            if (deBusMessage.Data != null && deBusMessage.Data.Length != 0)
            {
                // Data is escaped for the wire but fed to the CRC unescaped, which is the same
                // form the decoder sees after RemoveControlCharacters.
                frameBuffer.AddRange(AddControlCharacters(deBusMessage.Data.ToList()).ToArray());
                _deBusCrc.Add(deBusMessage.Data.ToList());
            }
            // Calculate DeBus CRC            
            var calCrc = _deBusCrc.GetCRC();
            // GetCRC returns high then low, so reversing sends the low byte first. The decoder
            // stores the two bytes before STOP as {last, second-last}, which gives high then low
            // again for comparison with GetCRC.
            var addedCrc = AddControlCharacters(calCrc.Reverse().ToList()).ToArray();
            frameBuffer.AddRange(addedCrc);
            // End of Command
            frameBuffer.Add(STOP);

            return frameBuffer.ToArray();
        }

        #endregion



        #region Decoding
        
        /// <summary>Receive incomming raw data</summary>
        /// <param name="receivedRawData"></param>
        public void ReceiveRawData(byte[] receivedRawData)
        {
            // Iterate all received bytes
            for (var index = 0; index < receivedRawData.Length; index++)
            {
                // Every byte is buffered, including the closing STOP, because AnalyzeRawData
                // expects STOP as the last byte when it strips the tail.
                _bufferedRawBytes.Add(receivedRawData[index]);
                // Stop detection
                if (receivedRawData[index] != STOP) continue;
                // Only a raw 0xFE ends a frame, since AddControlCharacters turns a payload 0xFE
                // into F8 03. Bytes after the STOP in the same chunk start the next buffer.
                AnalyzeRawData(_bufferedRawBytes);
                _bufferedRawBytes.Clear();
            }
        }

        /// <summary>Analyze incoming raw data</summary>
        /// <param name="rawData">Buffered incoming raw data</param>
        private void AnalyzeRawData(List<byte> rawData)
        {
            // Escapes are removed before any field is decoded, so every index and count below
            // refers to unescaped bytes.
            var shiftSeqRawData = RemoveControlCharacters(rawData);
            log.Debug($"Receiving new data (non SHIFT-SEQ): {BitConverter.ToString(shiftSeqRawData.ToArray()).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)}");
            // The else-if order matters. For example, a 0x34 right after the source is taken as a
            // timestamp command before the plain command branch is tried.
            for (var index = 0; index < shiftSeqRawData.Count; index++)
            {
                var receivedByte = shiftSeqRawData[index];
                // Search for begin of message; SOC or SOM
                if (_rawDataMode == RawDataMode.None)
                {
                    // Clearing here drops any fields left over from earlier bytes before a new
                    // request (SOC) or response (SOM) frame opens.
                    if (receivedByte == SOC)
                    {
                        ClearReceivedRawData();
                        _rawDataMode = RawDataMode.Command;
                        _previousByteMeaning = PreviousByteMeaning.SOC;
                    }
                    else if (receivedByte == SOM)
                    {

                        ClearReceivedRawData();
                        _rawDataMode = RawDataMode.Response;
                        _previousByteMeaning = PreviousByteMeaning.SOM;
                    }
                }
                // Decode destination
                else if ((_previousByteMeaning == PreviousByteMeaning.SOC ) || (_previousByteMeaning == PreviousByteMeaning.SOM))
                {
                    _destination = receivedByte;
                    _previousByteMeaning = PreviousByteMeaning.DST;
                }
                // Decode source
                else if (_previousByteMeaning == PreviousByteMeaning.DST)
                {
                    _source = receivedByte;
                    _previousByteMeaning = PreviousByteMeaning.SRC;
                }
                // Search for Timestamp; tCMD = 0x34
                else if (_previousByteMeaning == PreviousByteMeaning.SRC && receivedByte == 0x34)
                {
                    _timestampCommand = receivedByte;
                    _previousByteMeaning = PreviousByteMeaning.tCMD;
                }
                else if (_previousByteMeaning == PreviousByteMeaning.tCMD)
                {
                    _timestampError = receivedByte;
                    _previousByteMeaning = PreviousByteMeaning.tERR;
                }
                // Search for Timestamp Data
                else if (_previousByteMeaning == PreviousByteMeaning.tERR && _timestampData.Count < 4)
                {
                    _timestampData.Add(receivedByte);
                    // Save the four Bytes as data if it is the end of the telegram (No Data Bytes included)
                    if (_timestampData.Count == 4)
                    {
                        _previousByteMeaning = PreviousByteMeaning.tDATA;
                        // Remaining bytes: CRC = 2 Bytes plus STOP
                        if (index == shiftSeqRawData.Count - 1 - 3)
                        {
                            _command = _timestampCommand;
                            _error = _timestampError;
                            // _data is replaced with a copy so the Clear of _timestampData below
                            // does not empty it. This reassignment is why _data is not readonly.
                            _data = new List<byte>(_timestampData);
                            _timestampCommand = 0;
                            _timestampError = 0;
                            _timestampData.Clear();
                            _previousByteMeaning = PreviousByteMeaning.DATA;
                        }
                    }
                }
                // Decode Command
                else if (_previousByteMeaning == PreviousByteMeaning.SRC || _previousByteMeaning == PreviousByteMeaning.tDATA)
                {
                    _command = receivedByte;
                    _previousByteMeaning = PreviousByteMeaning.CMD;
                }
                // Decode Error
                else if (_previousByteMeaning == PreviousByteMeaning.CMD && (_rawDataMode == RawDataMode.Response))
                {
                    _error = receivedByte;
                    _previousByteMeaning = PreviousByteMeaning.ERR;
                }
                // Decode data
                else if ((
                    _previousByteMeaning == PreviousByteMeaning.CMD && _rawDataMode == RawDataMode.Command 
                    || (_previousByteMeaning == PreviousByteMeaning.ERR && _rawDataMode == RawDataMode.Response) 
                    || _previousByteMeaning == PreviousByteMeaning.DATA
                    )
                )
                {
                    _data.Add(receivedByte);
                    _previousByteMeaning = PreviousByteMeaning.DATA;
                }
            }

            // Remove CRC
            if (_data.Count >= 1)
            {
                _data.RemoveAt(_data.Count - 1);
            }
            if (_data.Count >= 2)
            {
                _crc = new []{ _data.Last(), _data[_data.Count - 2] };
                _data.RemoveAt(_data.Count - 1);
                _data.RemoveAt(_data.Count - 1);
            }
            // Clearing right after the check sets the mode back to None, so no decode state
            // carries into the next STOP-terminated buffer.
            CheckReceivedRawData();
            ClearReceivedRawData();
        }

        /// <summary>CHeck received raw data</summary>
        private void CheckReceivedRawData()
        {
            // A message is published only when SOC or SOM opened the frame, the source is nonzero
            // and the CRC matches. Other frames are dropped, and only a CRC mismatch is logged.
            var crcIsValid = CheckReceivedRawDataCrc();
            if (((_rawDataMode == RawDataMode.Command) || (_rawDataMode == RawDataMode.Response)) && _source != 0x00 && crcIsValid)
            {
                var receivedDeBusMessage = new DeBusMessage
                {
                    Destination = _destination,
                    Source = _source,
                    Command = _command,
                    Data = _data.ToArray(),
                    Error = _error,
                    MsgType = _rawDataMode == RawDataMode.Command ? DeBusMessage.DeBusMsgType.DeBusRequest : DeBusMessage.DeBusMsgType.DeBusResponse,
                    TimestampData = _timestampData.ToArray()
                };
                // Responses go into both collections: the list serves Find, Read and Delete, and
                // the queue serves the event loop. Requests go only into the queue.
                if (receivedDeBusMessage.MsgType == DeBusMessage.DeBusMsgType.DeBusResponse)
                {
                    _receivedResponseMessages.Add(receivedDeBusMessage);
                }
                _receivedMessages.Enqueue(receivedDeBusMessage);
            } 
        }

        /// <summary>Check CRC of received data</summary>
        private bool CheckReceivedRawDataCrc()
        {
            var crcIsValid = false;

            // Rebuilds the CRC over the fields in wire order: SOC or SOM, destination, source, the
            // optional timestamp block, command, the error byte when present, then data.
            _deBusCrc.Reset();

            if (_rawDataMode == RawDataMode.Command)
            {
                _deBusCrc.Add(SOC);
            }

            if (_rawDataMode == RawDataMode.Response)
            {
                _deBusCrc.Add(SOM);
            }

            _deBusCrc.Add(_destination);
            _deBusCrc.Add(_source);
            // The timestamp block is hashed here only while it is still held separately. When
            // AnalyzeRawData has moved it into command, error and data, _timestampCommand is 0 and
            // the error branch below covers it.
            if (_timestampCommand == 0x34)
            {
                _deBusCrc.Add(_timestampCommand);
                _deBusCrc.Add(_timestampError);
                _deBusCrc.Add(_timestampData);
            }

            _deBusCrc.Add(_command);
            // The error byte is hashed for responses, and for a frame whose only content was a
            // timestamp block, which now sits in command 0x34 and the error byte.
            if (_rawDataMode == RawDataMode.Response || (_command == 0x34 && _timestampCommand != 0x34))
            {
                _deBusCrc.Add(_error);
            }
            _deBusCrc.Add(_data);

            var crcMsg = _deBusCrc.GetCRC();
            // Compared high byte first, matching the {last, second-last} order stored from the
            // frame.
            if (crcMsg[0] == _crc[0] && crcMsg[1] == _crc[1])
            {
                crcIsValid = true;
            } else
            {
                log.Warn($"CRC {BitConverter.ToString(crcMsg).Replace("-", "\u00A0").ToUpper()} is not valid!");
            }

            return crcIsValid;
        }

        /// <summary>Clear all received raw data</summary>
        private void ClearReceivedRawData()
        {
            // _previousByteMeaning is not reset here; the next SOC or SOM sets it again when a
            // frame opens.
            _rawDataMode = RawDataMode.None;
            _destination = 0x00;
            _source = 0x00;
            _timestampCommand = 0x00;
            _timestampError = 0x00;
            _timestampData.Clear();
            _command = 0x00;
            _crc = new byte[2];
            _data.Clear();
        }
        #endregion

        #region SHIFT-SEQ Encoding / Decoding

        /// <summary>
        /// Add control character for DeBus message generation
        /// </summary>
        private List<byte> AddControlCharacters(List<byte> data)
        {
            // Escapes the four control values so none of them appears raw in a frame body: F8
            // becomes F8 00, FB becomes F8 01, FD becomes F8 02 and FE becomes F8 03. Other bytes
            // pass through unchanged. Example: {10, FE} becomes {10, F8, 03}. F8 itself is escaped
            // so that a data F8 is never read as an escape prefix.
            var convertedWithControlCharacters = new List<byte>();
            foreach (var byteValue in data)
            {
                if (byteValue == SHFT)
                {
                    convertedWithControlCharacters.AddRange(new byte[] { SHFT, 0x00 });
                    continue;
                }

                if (byteValue == SOM)
                {
                    convertedWithControlCharacters.AddRange(new byte[] { SHFT, 0x01 });
                    continue;
                }

                if (byteValue == SOC)
                {
                    convertedWithControlCharacters.AddRange(new byte[] { SHFT, 0x02 });
                    continue;
                }

                if (byteValue == STOP)
                {
                    convertedWithControlCharacters.AddRange(new byte[] { SHFT, 0x03 });
                    continue;
                }

                convertedWithControlCharacters.Add(byteValue);
            }

            return convertedWithControlCharacters;
        }

        /// <summary>
        /// Remove control character from DeBus message
        /// </summary>
        private List<byte> RemoveControlCharacters(List<byte> data)
        {
            // Reverses AddControlCharacters: an F8 marks the next byte as an escape code from 00
            // to 03, which maps back to F8, FB, FD or FE. An escape code outside that range drops
            // both bytes, and a trailing F8 with nothing after it is dropped. Example: {10, F8,
            // 03, 20} becomes {10, FE, 20}.
            var convertedWithoutControlCharacters = new List<byte>();

            if (data == null || data.Count <= 0) return convertedWithoutControlCharacters;

            var foundControlElement = false;
            for (var currentIndex = 0; currentIndex < data.Count; currentIndex++)
            {
                if (data[currentIndex] == SHFT)
                {
                    foundControlElement = true;
                    continue;
                }

                if (foundControlElement)
                {
                    if (data[currentIndex] == 0x00)
                    {
                        convertedWithoutControlCharacters.Add(0xf8);
                    }
                    else if (data[currentIndex] == 0x01)
                    {
                        convertedWithoutControlCharacters.Add(0xfb);
                    }
                    else if (data[currentIndex] == 0x02)
                    {
                        convertedWithoutControlCharacters.Add(0xfd);
                    }
                    else if (data[currentIndex] == 0x03)
                    {
                        convertedWithoutControlCharacters.Add(0xfe);
                    }
                }
                else
                {
                    convertedWithoutControlCharacters.Add(data[currentIndex]);
                }

                // The flag is cleared after every byte that is not F8, so an escape covers exactly
                // one following byte.
                foundControlElement = false;
            }

            return convertedWithoutControlCharacters;
        }

        #endregion

    }
}
