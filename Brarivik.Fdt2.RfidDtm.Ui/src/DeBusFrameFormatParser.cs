/*
 * Decodes one DeBus standard frame into header fields, serial number, tag data and optional RSSI,
 * slot, time and phase values. The constructors that take bytes parse at once. The parameterless
 * constructor plus SetRawData needs an explicit ParseData call. ParseData walks _rawData with a
 * position cursor in stages, and each stage runs only if its length check passed. A failed check
 * logs a warning, marks the parse as failed and ends in ResetResults. The Converted properties
 * rebuild numbers from the stored byte arrays, low byte first.
 */
namespace Brarivik.Fdt2.RfidDtm.Ui
{

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using log4net;

    /// <summary>
    /// Parser for various frame format.
    /// </summary>
    public class DeBusFrameFormatParser
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DeBusFrameFormatParser));

        #region Properties

        /// <summary>
        /// Raw data to parse.
        /// </summary>
        public List<byte> RawData { get; set; }

        /// <summary>
        /// ParseData overwrites this and the other Contains flags from the TagType bits, but only
        /// when it reaches the optional-field stage. ResetResults leaves all four unchanged.
        /// </summary>
        public bool ContainsRssi { get; set; }

        public bool ContainsSlotNumber { get; set; }

        public bool ContainsTime { get; set; }

        public bool ContainsPhase { get; set; }

        #endregion

        #region Members

        /// <summary>
        /// Set true at the start of ParseData and cleared by any failed length check. ResetResults
        /// also sets it to false.
        /// </summary>
        bool _parsingSuccessful;

        /// <summary>
        /// When BlockSizeSnr is 0, ParseData leaves this list as it was.
        /// </summary>
        List<byte> _serialNumber;

        /// <summary>
        /// ParseData reads these bytes. The public RawData property is not used while parsing.
        /// SetRawData changes only this field.
        /// </summary>
        List<byte> _rawData;

        #endregion

        #region Accessor

        /// <summary>
        /// Indicates if parsing was successful.
        /// </summary>
        public bool ParsingSuccessful
        {
            get { return this._parsingSuccessful; }
        }

        /// <summary>
        /// Antenna No.
        /// </summary>
        public byte AntennaNo { get; private set; }

        /// <summary>
        /// Reader status.
        /// </summary>
        public byte ReaderStatus { get; private set; }

        /// <summary>
        /// Serial number size.
        /// </summary>
        public byte NumberOfBlocksSnr { get; private set; }

        /// <summary>
        /// Tag/Data type serial number.
        /// </summary>
        public byte TagTypeSnr { get; private set; }

        /// <summary>
        /// Data type serial number.
        /// </summary>
        public byte DataTypeSnr { get; private set; }

        /// <summary>
        /// Block number serial number.
        /// </summary>
        public byte BlockNumberSnr { get; private set; }

        /// <summary>
        /// Block size serial number.
        /// </summary>
        public byte BlockSizeSnr { get; private set; }

        /// <summary>
        /// Serial number.
        /// </summary>
        public byte[] SerialNumber
        {
            // ToArray returns a new array on each read, so callers cannot change the stored
            // serial.
            get { return this._serialNumber.ToArray(); }
        }

        /// <summary>
        /// Number of blocks.
        /// </summary>
        public byte NumberOfBlocks { get; private set; }

        /// <summary>
        /// Tag type.
        /// </summary>
        public byte TagType { get; private set; }

        /// <summary>
        /// Bit mask such as Phase or Rssi.
        /// </summary>
        public byte BitMask { get; private set; }

        /// <summary>
        /// Data type.
        /// </summary>
        public byte DataType { get; private set; }

        /// <summary>
        /// Block number.
        /// </summary>
        public byte BlockNumber { get; private set; }

        /// <summary>
        /// Block size.
        /// </summary>
        public byte BlockSize { get; private set; }

        /// <summary>
        /// With DataType 0x80 this holds BlockSize payload bytes. With any other DataType it holds
        /// every byte after the tag-data header.
        /// </summary>
        public List<byte> Data { get; private set; }

        public byte[] Rssi { get; private set; }

        public double RssiConverted
        {
            get
            {
                // Little-endian 16-bit value minus 65536, in tenths. For example, bytes [0x9C,
                // 0xFF] give 65436 − 65536 = −100, which yields −10.0. Zeroed bytes give −6553.6.
                return ((this.Rssi[1] * 256) + this.Rssi[0] - 65536) / 10.0;
            }
        }

        public byte[] Slot { get; private set; }

        public int SlotConverted
        {
            get
            {
                // Little-endian 16-bit value. For example, [0x10, 0x02] gives 2·256 + 16 = 528.
                return (this.Slot[1] * 256) + this.Slot[0];
            }
        }

        public byte[] Time { get; private set; }

        public int TimeConverted
        {
            get
            {
                // Little-endian 32-bit value. For example, [0x01, 0x00, 0x00, 0x00] gives 1, and
                // [0x00, 0x01, 0x00, 0x00] gives 256.
                return (((((this.Time[3] * 16777216) + (this.Time[2] * 65536)) + (this.Time[1] * 256)) + this.Time[0]));
            }
        }

        public byte[] Phase { get; private set; }

        public int PhaseConverted
        {
            get
            {
                // Little-endian 16-bit value, built the same way as SlotConverted.
                return (((this.Phase[1] * 256) + this.Phase[0]));
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The arrays are pre-sized with zeros, so the Converted properties can be read before any
        /// parse without indexing past the end.
        /// </summary>
        public DeBusFrameFormatParser()
        {
            this.Data = new List<byte>();
            this.RawData = new List<byte>();
            this._rawData = new List<byte>();
            this._serialNumber = new List<byte>();
            this.Phase = new byte[2];
            this.Rssi = new byte[2];
            this.Slot = new byte[2];
            this.Time = new byte[4];
        }

        public DeBusFrameFormatParser(byte[] givenRawData)
            : this()
        {
            if (givenRawData == null)
            {
                throw new ArgumentNullException("givenRawData", "Raw data must not be null!");
            }

            // Each ToList call makes its own list, so the public RawData and the parsed _rawData
            // are independent copies.
            this.RawData = givenRawData.ToList();
            this._rawData = givenRawData.ToList();
            this.ParseData();
        }

        public DeBusFrameFormatParser(List<byte> givenRawData)
            : this()
        {
            // _rawData keeps the caller's own list while RawData gets a copy. Changes the caller
            // makes to that list before a later ParseData call are parsed.
            this._rawData = givenRawData ?? throw new ArgumentNullException("givenRawData", "Raw data must not be null!");

            this.RawData = givenRawData.ToList();
            this.ParseData();
        }

        #endregion

        /// <summary>
        /// Sets raw data to parse.
        /// </summary>
        /// <param name="givenRawData"></param>
        public void SetRawData(byte[] givenRawData)
        {
            if (givenRawData == null)
            {
                throw new ArgumentNullException("givenRawData", "Raw data must not be null!");
            }

            // Neither parses nor updates RawData. Call ParseData afterwards to decode these bytes.
            this._rawData = givenRawData.ToList();
        }

        /// <summary>
        /// Parses raw data.
        /// </summary>
        public void ParseData()
        {
            // Cursor into _rawData. Each stage reads from it and advances it for the next stage.
            int currentPosition = 0;
            bool parseData = true;
            this._parsingSuccessful = true;

            // DeBus_Standard_Frame_Format contains at lest 7 byte
            if (this._rawData.Count < 7)
            {
                this._parsingSuccessful = false;
                parseData = false;
                // Bytes are logged as uppercase hex separated by no-break spaces. For example,
                // 0A-1B becomes "0A 1B".
                log.Warn("Parsing of frame data failed, because data are to short. Raw data: " + BitConverter.ToString(this._rawData.ToArray()).Replace("-", "\u00A0").ToUpper());
            }

            /* DeBus Standard Frame Format
            * Antenna Number ------ 1 byte
            * Reader Status Code --- 1 byte
            * Tag Serial No1 -------
            *      Number of Blocks- 1 byte
            *      Tag Type -------- 1 byte
            *      Data Type ------- 1 byte 
            *      Block No -------- 1 byte
            *      Block Size ------ 1 byte
            * Tag Serial No2 ------- variable
            * Tag Data -------------
            *      Number of Blocks- 1 byte
            *      Tag Type -------- 1 byte
            *      Bit Mask -------- 1 byte
            *      Data Type ------- 1 byte 
            *      Block No -------- 1 byte
            *      Block Size ------ 1 byte
            *      Tag Data -------- variable
            * RSSI* ----------------  2 byte
            * Slot number* ---------- 2 byte
            * Time* ---------------- 4 byte
            */

            if (parseData)
            {
                // DeBus_Standard_Frame_Format: first two bytes
                this.AntennaNo = this._rawData[0];
                this.ReaderStatus = this._rawData[1];

                // Serial-number header at fixed offsets 2 to 6. The frame is at least 7 bytes long
                // here, so these indexes are in range.
                this.NumberOfBlocksSnr = this._rawData[2];
                this.TagTypeSnr = this._rawData[3];
                this.DataTypeSnr = this._rawData[4];
                this.BlockNumberSnr = this._rawData[5];
                this.BlockSizeSnr = this._rawData[6];

                // The serial must fit after the 7 header bytes. With BlockSizeSnr 4 the frame
                // needs at least 11 bytes, the serial is bytes 7 to 10, and the cursor moves to
                // 11.
                if (this._rawData.Count >= 7 + this.BlockSizeSnr)
                {
                    // DeBus_Standard_Frame_Format: serial number
                    if (this.BlockSizeSnr > 0)
                    {
                        this._serialNumber = this._rawData.GetRange(7, this.BlockSizeSnr);
                    }

                    currentPosition = 7 + this.BlockSizeSnr;
                }
                else
                {
                    this._parsingSuccessful = false;
                    parseData = false;
                    log.Warn("Parsing of serial number failed, because data are to short. Raw data: " + BitConverter.ToString(this._rawData.ToArray()).Replace("-", "\u00A0").ToUpper());
                }
            }

            if (parseData)
            {
                // DeBus_Standard_Frame_Format: tag data
                if (this._rawData.Count >= currentPosition + 5)
                {
                    this.NumberOfBlocks = this._rawData[currentPosition];
                    currentPosition++; 
                    this.TagType = this._rawData[currentPosition];
                    currentPosition++; 
                    this.DataType = this._rawData[currentPosition];
                    currentPosition++; 
                    this.BlockNumber = this._rawData[currentPosition];
                    currentPosition++; 
                    this.BlockSize = this._rawData[currentPosition];
                    currentPosition++;

                    // 0x80 selects the branch for a successful action, which has a sized payload.
                    // Any other value is handled as an error frame.
                    if (this.DataType == 0x80)
                    {
                        // successful action
                        if (this._rawData.Count >= currentPosition + this.BlockSize)
                        {
                            if (this.BlockSize > 0)
                            {
                                this.Data = this._rawData.GetRange(currentPosition, this.BlockSize);
                            }
                            else
                            {
                                this.Data = new List<byte>();
                            }

                            currentPosition += this.BlockNumberSnr; // attention: is different!!!!
                        }
                        else
                        {
                            this._parsingSuccessful = false;
                            parseData = false;
                            log.Warn("Parsing of data failed, because data are to short. Raw data: " + BitConverter.ToString(this._rawData.ToArray()).Replace("-", "\u00A0").ToUpper());
                        }
                    }
                    else
                    {
                        // error
                        if (this._rawData.Count >= currentPosition)
                        {
                            // Takes every byte left after the header. When the cursor equals
                            // Count, this gives an empty list.
                            this.Data = this._rawData.GetRange(currentPosition, this._rawData.Count - currentPosition);
                            currentPosition += this.BlockNumberSnr; // attention: is different!!!!
                        }
                        else
                        {
                            this._parsingSuccessful = false;
                            parseData = false;
                            log.Warn("Parsing of data failed, because data are to short. Raw data: " + BitConverter.ToString(this._rawData.ToArray()).Replace("-", "\u00A0").ToUpper());
                        }
                    }
                }
            }

            //full frame
            if (this.DataType == 0x80)
            {
                // DeBus_Standard_Frame_Format: optional parameters
                if (parseData)
                {
                    // The optional-field stage runs only for DataType 0x80. An empty payload ends
                    // parsing here, the parse still counts as successful, and the Contains flags
                    // keep their earlier values.
                    if (this.Data.Count == 0)
                    {
                        parseData = false;
                    }
                }

                if (parseData)
                {
                    // TagType bits 0 to 3 select RSSI, slot, time and phase. For example, 0x05
                    // sets RSSI and Time.
                    this.ContainsRssi = (this.TagType & 0x01) == 0x01;
                    this.ContainsSlotNumber = (this.TagType & 0x02) == 0x02;
                    this.ContainsTime = (this.TagType & 0x04) == 0x04;
                    this.ContainsPhase = (this.TagType & 0x08) == 0x08;

                    // Total length of the selected optional fields. For example, TagType 0x05
                    // gives 2 + 4 = 6 bytes, which must all lie at or after the cursor.
                    int expectedDataLength = 0;

                    // BufferSizeRssi
                    if (this.ContainsRssi)
                    {
                        expectedDataLength += 2;
                    }

                    // BufferSizeTimeSlot
                    if (this.ContainsSlotNumber)
                    {
                        expectedDataLength += 2;
                    }

                    // BufferSizeTime
                    if (this.ContainsTime)
                    {
                        expectedDataLength += 4;
                    }

                    // BufferSizePhase
                    if (this.ContainsPhase)
                    {
                        expectedDataLength += 2;
                    }

                    if (this._rawData.Count < currentPosition + expectedDataLength)
                    {
                        this._parsingSuccessful = false;
                        parseData = false;
                        log.Warn("Parsing of data failed, because data are to short. Raw data: " + BitConverter.ToString(this._rawData.ToArray()).Replace("-", "\u00A0").ToUpper());
                    }
                }

                if (parseData)
                {
                    // The fields are read in frame order: RSSI, slot, time, then phase. The length
                    // check above guarantees each GetRange call stays in range.
                    if (this.ContainsRssi)
                    {
                        this.Rssi = this._rawData.GetRange(currentPosition, 2).ToArray();
                        currentPosition += 2;
                    }

                    if (this.ContainsSlotNumber)
                    {
                        this.Slot = this._rawData.GetRange(currentPosition, 2).ToArray();
                        currentPosition += 2;
                    }

                    if (this.ContainsTime)
                    {
                        this.Time = this._rawData.GetRange(currentPosition, 4).ToArray();
                        currentPosition += 4;
                    }

                    if (this.ContainsPhase)
                    {
                        this.Phase = this._rawData.GetRange(currentPosition, 2).ToArray();
                    }
                }
            }

            // Any failed stage zeroes all results, so callers see either a full decode or
            // defaults.
            if (!this._parsingSuccessful)
            {
                this.ResetResults();
            }
        }

        /// <summary>
        /// Zeroes every decoded field and replaces the lists and arrays with empty or zero-filled
        /// ones at their fixed sizes. RawData, _rawData and the Contains flags keep their values.
        /// </summary>
        public void ResetResults()
        {
            this._parsingSuccessful = false;
            this.AntennaNo = 0;
            this.ReaderStatus = 0;
            this.NumberOfBlocksSnr = 0;
            this.TagTypeSnr = 0;
            this.DataTypeSnr = 0;
            this.BlockNumberSnr = 0;
            this.BlockSizeSnr = 0;
            this._serialNumber = new List<byte>();
            this.NumberOfBlocks = 0;
            this.TagType = 0;
            this.BitMask = 0;
            this.DataType = 0;
            this.BlockNumber = 0;
            this.BlockSize = 0;
            this.Data = new List<byte>();
            this.Rssi = new byte[2];
            this.Slot = new byte[2];
            this.Time = new byte[4];
            this.Phase = new byte[2];
        }
    }
}
