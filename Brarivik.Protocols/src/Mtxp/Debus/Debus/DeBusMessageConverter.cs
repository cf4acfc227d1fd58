using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Protocols.DeBus;

namespace Brarivik.Protocols.Mtxp.Debus.Debus {
	/// <summary>
	/// Decoder state lives in the fields and survives between ReceiveRawData calls, so each byte
	/// stream needs its own instance.
	/// </summary>
	public class DeBusMessageConverter {
		#region Variables

		/// <summary>
		/// the raw DeBus received message stream analyzed at SOM or SOC occurence, to DeBusMessages can be decoded
		/// </summary>
		private readonly ConcurrentQueue<DeBusMessage> _receivedMessages;

		/// <summary>
		/// all raw DeBus valid responses received before and until they are being sent to AT Device
		/// </summary>
		private readonly ObservableCollection<DeBusMessage> _receivedResponseMessages;

		/// <summary>
		/// the alpha-numeric control character according DeBus specification layout, 0xF8 being the control character prefix in all cases
		/// </summary>
		private const byte SHFT = 0xF8;
		private const byte SOM = 0xFB;
		private const byte SOC = 0xFD;
		private const byte STOP = 0xFE;

		/// <summary>
		/// the class which implements the CRC calculation
		/// </summary>
		private readonly DeBusCRC _deBusCrc;

		/// <summary>
		/// Received CRC in the order GetCRC returns it. It stays {0,0} when fewer than two bytes
		/// remain before STOP.
		/// </summary>
		private byte[] _crc = new byte[2];

		/// <summary>
		/// all received raw data since STOP command occured
		/// </summary>
		private readonly List<byte> _bufferedRawBytes;

		/// <summary>
		/// Holds at most four bytes of an optional timestamp block.
		/// </summary>
		private readonly List<byte> _timestampData;

		/// <summary>
		/// the collected data occured in received matching DeBus command and/or response frame
		/// </summary>
		private List<byte> _data;

		private byte _destination;
		private byte _source;

		private byte _timestampCommand;
		private byte _timestampError;

		private byte _command;
		private byte _error;

		/// <summary>
		/// the meaning of the previously analyzed byte of the raw data
		/// </summary>
		private enum PreviousByteMeaning { SOC, SOM, DST, SRC, CMD, tCMD, tERR, tDATA, ERR, DATA, STOP }

		/// <summary>
		/// the meaning of the previously analyzed byte of the raw data
		/// </summary>
		private PreviousByteMeaning _previousByteMeaning;

		/// <summary>
		/// defines which raw data type is currently analyzed from the queue
		/// </summary>
		private enum RawDataMode { None, Command, Response }

		/// <summary>
		/// defines which raw data type is currently analyzed from the queue
		/// </summary>
		private RawDataMode _rawDataMode;

		#endregion

		private DeBusMessageConverter() {
			_deBusCrc = new DeBusCRC();
			_bufferedRawBytes = new List<byte>();
			_timestampData = new List<byte>();
			_data = new List<byte>();
		}

		public DeBusMessageConverter(ConcurrentQueue<DeBusMessage> ReceivedMessages, ObservableCollection<DeBusMessage> ReceivedResponseMessages)
				: this() {
			if( ReceivedMessages == null )
				throw new ArgumentNullException(nameof(ReceivedMessages));

			if( ReceivedResponseMessages == null )
				throw new ArgumentNullException(nameof(ReceivedResponseMessages));

			_receivedMessages = ReceivedMessages;
			_receivedResponseMessages = ReceivedResponseMessages;
		}

		#region Receive and Send Public Methods

		/// <summary>
		/// called when received raw data on reader - put data to byte queue
		/// </summary>
		/// <param name="receivedRawData"></param>
		public void ReceiveRawData(byte[] receivedRawData) {
			// Bytes after the last STOP stay buffered until a later call completes the frame.
			// Escaping keeps STOP out of data and CRC, so it always ends a frame.
			for( int i = 0; i < receivedRawData.Length; i++ ) {
				_bufferedRawBytes.Add(receivedRawData[i]);

				// once a stop was received all bytes before stop are one message
				if( receivedRawData[i] == STOP ) {
					AnalyzeRawData(_bufferedRawBytes);
					_bufferedRawBytes.Clear();
				}
			}
		}

		/// <summary>
		/// encodes a DeBusMessage into raw data and provides it for the caller
		/// </summary>
		/// <param name="deBusMessage">a valid DeBusMessage</param>
		/// <returns>the raw data which can be sent</returns>
		public byte[] EncodeCommandFrame(DeBusMessage deBusMessage) {
			var rawBytes = new List<byte>();

			_deBusCrc.Reset();

			// The preamble is outside the CRC. The decoder ignores anything before SOC or SOM
			// because its mode is still None.
			rawBytes.AddRange(new byte[] { 0xFF, 0xFF} ); // to synchronize the baudrate

			rawBytes.Add(SOC);
			// Header bytes go out unescaped. Escaping covers only data and CRC, and the CRC is
			// computed over the unescaped bytes.
			_deBusCrc.Add(SOC);

			rawBytes.Add(deBusMessage.Destination);
			_deBusCrc.Add(deBusMessage.Destination);

			rawBytes.Add(deBusMessage.Source);
			_deBusCrc.Add(deBusMessage.Source);

			rawBytes.Add(deBusMessage.Command);
			_deBusCrc.Add(deBusMessage.Command);

			if( (deBusMessage.Data != null) && (deBusMessage.Data.Length > 0) ) {
				rawBytes.AddRange(AddControlCharacters(deBusMessage.Data.ToList()).ToArray()); // insert control characters
				_deBusCrc.Add(deBusMessage.Data.ToList());
			}

			// insert crc to raw bytes
			byte[] deBusCrcBytes = _deBusCrc.GetCRC();
			// The CRC is sent reversed. The receiver swaps it back when it takes it from the end
			// of the frame, e.g. GetCRC {A,B} is sent B,A and read back as {A,B}.
			byte[] deBusCrcBytesExtended = AddControlCharacters(deBusCrcBytes.Reverse().ToList()).ToArray();

			rawBytes.AddRange(deBusCrcBytesExtended);
			rawBytes.Add(STOP);

			return rawBytes.ToArray();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// the main routine for analyzing all received bytes where the last byte is the STOP command
		/// </summary>
		/// <param name="rawData">all raw received data</param>
		private void AnalyzeRawData(List<byte> rawData) {
			// Escapes are resolved before parsing. SOC and SOM only start a frame while the mode
			// is None, so bytes before them are dropped.
			List<byte> rawDataWOctrlChar = RemoveControlCharacters(rawData);

			for( int i = 0; i < rawDataWOctrlChar.Count; i++ ) {
				byte currentByte = rawDataWOctrlChar[i]; // assign current byte for better readability

				// check first if operation mode is not started yet
				if( _rawDataMode == RawDataMode.None ) {
					// if raw data mode has not started check if current byte is SOC command
					if( currentByte == SOC ) {
						ClearReceivedRawData();
						_rawDataMode = RawDataMode.Command;
						_previousByteMeaning = PreviousByteMeaning.SOC;
					}
					// or if current byte is SOM command
					else if( currentByte == SOM ) {
						ClearReceivedRawData();
						_rawDataMode = RawDataMode.Response;
						_previousByteMeaning = PreviousByteMeaning.SOM;
					}
				}
				else {
					// if last byte was SOC command or SOM command then current byte is destination
					if( (_previousByteMeaning == PreviousByteMeaning.SOC) || (_previousByteMeaning == PreviousByteMeaning.SOM) ) {
						_destination = currentByte;

						_previousByteMeaning = PreviousByteMeaning.DST;
					}
						// if previous byte was destination then then current byte is source
					else if( _previousByteMeaning == PreviousByteMeaning.DST ) {
						_source = currentByte;

						_previousByteMeaning = PreviousByteMeaning.SRC;
					}
					else if( (_previousByteMeaning == PreviousByteMeaning.SRC) && (currentByte == 0x34) ) {
						_timestampCommand = currentByte;
						_previousByteMeaning = PreviousByteMeaning.tCMD;
					}
					else if( _previousByteMeaning == PreviousByteMeaning.tCMD ) {
						_timestampError = currentByte;
						_previousByteMeaning = PreviousByteMeaning.tERR;
					}
					else if( (_previousByteMeaning == PreviousByteMeaning.tERR) && (_timestampData.Count < 4) ) {
						_timestampData.Add(currentByte);
						if( _timestampData.Count == 4 ) {
							_previousByteMeaning = PreviousByteMeaning.tDATA;

							// If only CRC and STOP follow the fourth timestamp byte, the timestamp
							// block was the whole message. For example, with 10 bytes and i = 6,
							// 10 - 1 - 3 = 6, and its fields become the command, error and data.
							if( i == rawDataWOctrlChar.Count - 1 - 3 ) {
								_command = _timestampCommand;
								_error = _timestampError;

								_data = new List<byte>(_timestampData);

								_timestampCommand = 0;
								_timestampError = 0;
								_timestampData.Clear();

								_previousByteMeaning = PreviousByteMeaning.DATA;
							}
						}
					}
					// if previous byte was source or tDATA then current byte is command or at least a data byte, because the telegram can be complete in 
					// case of a received response, which consisted all of "destination, source and command only" because not all responses has mandatory data bytes
					else if( (_previousByteMeaning == PreviousByteMeaning.SRC) || (_previousByteMeaning == PreviousByteMeaning.tDATA) ) {
						_command = currentByte;
						_previousByteMeaning = PreviousByteMeaning.CMD;
					}
					// in this step the *response* mode can get CMD or DATA bytes, so that the current byte can be the first data byte after command or error byte
					else if( (_previousByteMeaning == PreviousByteMeaning.CMD) && (_rawDataMode == RawDataMode.Response) ) {
						_error = currentByte;

						_previousByteMeaning = PreviousByteMeaning.ERR;
					}
						// in this step the *command* mode can get CMD or DATA bytes or the *response* mode can get ERR or DATA bytes, so that the current is one of the data bytes
					else if( ((_previousByteMeaning == PreviousByteMeaning.CMD) && (_rawDataMode == RawDataMode.Command)) ||
								((_previousByteMeaning == PreviousByteMeaning.ERR) && (_rawDataMode == RawDataMode.Response)) ||
								(_previousByteMeaning == PreviousByteMeaning.DATA) ) {
						_data.Add(currentByte);

						_previousByteMeaning = PreviousByteMeaning.DATA;
					}
				}
			}

			// if present remove last CRC value from raw data list
			if( _data.Count >= 1 )
				_data.RemoveAt(_data.Count - 1);

			// The two bytes before STOP are the CRC, stored back in GetCRC order.
			if( _data.Count >= 2 ) {
				_crc = new byte[] { _data[_data.Count - 1], _data[_data.Count - 2] };

				_data.RemoveAt(_data.Count - 1);
				_data.RemoveAt(_data.Count - 1);
			}

			// Checking must come before clearing, because the check reads the decoded fields.
			CheckReceivedRawData();
			ClearReceivedRawData();
		}

		private void CheckReceivedRawData() {
			bool validCrc = CheckReceivedRawDataCrc();

			// check of valid CRC to detect single bit errors of received message
			// dont enqueue message if source is zero
			if( ((_rawDataMode == RawDataMode.Command || _rawDataMode == RawDataMode.Response) && _source != 0x00) && validCrc ) {

				// create DeBus Message with the decoded data
				var deBusMessage = new DeBusMessage {
					Destination = _destination,
					Source = _source,
					Command = _command,
					Data = _data.ToArray(),
					Error = _error,
					MsgType = _rawDataMode == RawDataMode.Command ? DeBusMessage.DeBusMsgType.DeBusCommand : DeBusMessage.DeBusMsgType.DeBusResponse,
					TimestampData = _timestampData.ToArray()
				};

				// add valid responses to ResponseMessages for processing next command
				if( deBusMessage.MsgType == DeBusMessage.DeBusMsgType.DeBusResponse )
					_receivedResponseMessages.Add(deBusMessage);

				// finally add all decoded messages into queue for the users
				_receivedMessages.Enqueue(deBusMessage);
			}
		}

		private bool CheckReceivedRawDataCrc() {
			bool equalCrc = false;

			_deBusCrc.Reset();

			// The CRC is rebuilt in frame order: start byte, destination, source, optional
			// timestamp block, command, error (responses, or a command that is only a timestamp
			// block), data. It has to match the sender's
			// order to compare equal.
			if( _rawDataMode == RawDataMode.Command )
				_deBusCrc.Add(SOC);

			if( _rawDataMode == RawDataMode.Response )
				_deBusCrc.Add(SOM);

			_deBusCrc.Add(_destination);
			_deBusCrc.Add(_source);
			if( _timestampCommand == 0x34 ) {
				_deBusCrc.Add(_timestampCommand);
				_deBusCrc.Add(_timestampError);
				_deBusCrc.Add(_timestampData);
			}
			_deBusCrc.Add(_command);

			if( (_rawDataMode == RawDataMode.Response) || ((_command == 0x34) && (_timestampCommand != 0x34)) )
				_deBusCrc.Add(_error);

			_deBusCrc.Add(_data);

			var receivedCrcBytes = _deBusCrc.GetCRC();

			if( (receivedCrcBytes[0] == _crc[0]) && (receivedCrcBytes[1] == _crc[1]) )
				equalCrc = true;

			return equalCrc;
		}

		/// <summary>
		/// Already built messages hold arrays copied by ToArray, so clearing these lists leaves
		/// them intact.
		/// </summary>
		private void ClearReceivedRawData() {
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

		/// <summary>
		/// Adds alpha-numeric control characters (0xF8) in front of each control character (0xF8, SOM 0xFB, SOC 0xFD and STOP 0xFE), which is replaced by a code
		/// </summary>
		/// <param name="data">source data which could contain control characters</param>
		/// <returns>data byte list with control characters</returns>
		private List<byte> AddControlCharacters(List<byte> data) {
			// Each control byte becomes SHFT plus a code 0x00 to 0x03, e.g. 0xFE becomes F8 03.
			// The output is at most twice the input length.
			var listWithControlChar = new List<byte>();

			foreach( var currentByte in data ) {
				if( currentByte == SHFT ) {
					listWithControlChar.AddRange(new byte[] { SHFT, 0x00 });
				}
				else if( currentByte == SOM ) {
					listWithControlChar.AddRange(new byte[] { SHFT, 0x01 });
				}
				else if( currentByte == SOC ) {
					listWithControlChar.AddRange(new byte[] { SHFT, 0x02 });
				}
				else if( currentByte == STOP ) {
					listWithControlChar.AddRange(new byte[] { SHFT, 0x03 });
				}
				else {
					listWithControlChar.Add(currentByte);
				}
			}

			return listWithControlChar;
		}

		/// <summary>
		/// Removes the alpha-numeric control characters (0xF8) and the bits behind
		/// </summary>
		/// <param name="data">source data which could contain control characters</param>
		/// <returns>data byte list without control characters</returns>
		private List<byte> RemoveControlCharacters(List<byte> data) {
			var listWithoutControlChar = new List<byte>();

			if( (data != null) && (data.Count > 0) ) {
				var alphaNumCtrlCharFound = false;
				for( int i = 0; i < data.Count; i++ ) {
					// SHFT only sets a flag, and the next byte is mapped back. An unknown code
					// after SHFT is dropped. A trailing SHFT is dropped too, and null or empty
					// input yields an empty list.
					if( data[i] == SHFT ) {
						alphaNumCtrlCharFound = true;
					}
					else {
						if( alphaNumCtrlCharFound ) {
							if( data[i] == 0x00 ) {
								listWithoutControlChar.Add(SHFT);
							}
							else if( data[i] == 0x01 ) {
								listWithoutControlChar.Add(SOM);
							}
							else if( data[i] == 0x02 ) {
								listWithoutControlChar.Add(SOC);
							}
							else if( data[i] == 0x03 ) {
								listWithoutControlChar.Add(STOP);
							}
						}
						else {
							listWithoutControlChar.Add(data[i]);
						}
						alphaNumCtrlCharFound = false;
					}
				}
			}

			return listWithoutControlChar;
		}
		#endregion
	}
}
