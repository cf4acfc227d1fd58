/*
 * Serial port transport. Each message is wrapped as STX, id, 16-bit little-endian length, data,
 * checksum and ETX, then written to the port. The DataReceived handler copies incoming bytes into
 * a blocking queue. A background thread takes them from the queue, appends them to a buffer and
 * cuts out complete frames. Each parsed frame stops the reply timer for its id and is turned into
 * a ResponseMessage. Disconnect cancels the thread and clears pending timers.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.Utils;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TorvoTo.JallaFen.Api.Connection.Ports
{
	public class RS232 : Port
    {
        private readonly Logger Log;

		private readonly Stopwatch _bytesTimer;
		private SerialPort _serialPort;
		private string _portName;
		private byte[] _dataBuffer;
		private BlockingCollection<byte[]> _fifo;
		private Thread _serialProcessingThread;
		private CancellationTokenSource _cancelProcToken;
		private RS232BaudRate _baudRate;

		public override bool IsConnected
		{
			get => _serialPort.IsOpen;
		}

		public override string PortName
		{
			get => _portName;
		}

		public RS232BaudRate BaudRate
		{
			get => _baudRate;
			set => _baudRate = value;
		}

		public RS232(string portName)
		{
			Log = LogManager.GetCurrentClassLogger();
			_bytesTimer = new Stopwatch();
			_serialPort = new SerialPort(portName);
			_portName = portName;
			_serialPort.WriteTimeout = 1000;
			_fifo = new BlockingCollection<byte[]>(new ConcurrentQueue<byte[]>());

			InvokePropertyChanged(nameof(BaudRate));
		}

		public class Frame
        {
			public const byte STX = 0x02;
			public const byte ETX = 0x03;

			private readonly MessageId _id;
			private readonly byte[] _data;

			/// <summary>
			/// Little-endian: bytes 0x34, 0x12 give 0x1234 (4660).
			/// </summary>
			public static ushort CalcDataLength(byte firstByte, byte secondByte) => (ushort)(firstByte + (secondByte << 8));

			public ushort Length => (ushort)Data.Length;

			public MessageId Id => _id;

			public byte[] Data => _data;

			/// <summary>
			/// The sum of the id, the data length and all data bytes, kept to its low 8 bits. For
			/// example, id 0x10 with data 01 02 gives 16 + 2 + 3 = 21 = 0x15.
			/// </summary>
			public byte CheckSum => (byte)((byte)Id + Length + Data.Sum(x => x));

			/// <summary>
			/// Expects a buffer that starts at STX. It reads the id, the length and that many data
			/// bytes, and leaves the trailing checksum and ETX bytes unread.
			/// </summary>
			public Frame(byte[] receivedData)
            {
				int i = 0;

				// STX
				i++;

				// Id
				_id = (MessageId)receivedData[i++];

				var length = CalcDataLength(receivedData[i], receivedData[i + 1]);

				i += 2;

				_data = new byte[length];

				// Daten
				for (int l = 0; l < length; l++)
				{
					Data[l] = receivedData[i++];
				}
			}

			public Frame(MessageId id, byte[] data)
			{
				_id = id;
				_data = data;
			}

			public byte[] GetBytes()
            {
				int i = 0;
				// Six framing bytes surround the data: STX, id, two length bytes, checksum and
				// ETX.
				byte[] frameBytes = new byte[Length + 6];

				frameBytes[i++] = STX;
				frameBytes[i++] = (byte)Id;
				frameBytes[i++] = (byte)(Length & 0xFF);
				frameBytes[i++] = (byte)((Length >> 8) & 0xFF);

				foreach (var b in Data)
					frameBytes[i++] = b;

				frameBytes[i++] = CheckSum;
				frameBytes[i++] = ETX;

				return frameBytes;
            }

			public override string ToString()
            {
				return string.Format("Frame [Length={0}; Id={1}; Data={2}; CheckSum={3}]", Length, Id, string.Join("-", Data.Select(x => x.ToString("X2"))), CheckSum);
			}
		}

		public override Task<bool> Connect()
		{
			try
            {
				_cancelProcToken = new CancellationTokenSource();

				// clear data
				_dataBuffer = new byte[] { };
				_fifo.Clear();
				
				// Port configuration
				_serialPort.BaudRate = (int)BaudRate;
				// Set before Open, because SerialPort does not allow the read buffer size to
				// change on an open port.
				_serialPort.ReadBufferSize = 64000;

				// Port opening
				_serialPort.Open();
				// Stale bytes from before this connection are dropped before the handler is
				// attached, so parsing starts on fresh data.
				_serialPort.DiscardInBuffer();
				_serialPort.DiscardOutBuffer();
				_serialPort.DataReceived += new SerialDataReceivedEventHandler(ProcessingIncomingPortData);
				_bytesTimer.Start();

				InvokePropertyChanged("IsConnected");

				_serialProcessingThread = new Thread(SerialPortProcessing);
				_serialProcessingThread.IsBackground = true;
				_serialProcessingThread.Start();
				
				Log.Info("COM port {0} connected with baudrate {1}", _serialPort.PortName, BaudRate);
				return Task.FromResult(true);
			}
			catch (Exception e)
			{
				Log.Info("COM port {0} connection with baudrate {1} failed\nReason: {2}", _serialPort.PortName, BaudRate, e.Message);
				return Task.FromResult(false);
			}
		}

		public override void Disconnect()
		{
			try
			{
				if (_serialPort.IsOpen)
				{
					_serialPort.DiscardInBuffer();
					_serialPort.DiscardOutBuffer();
				}

				_fifo.Clear();
				_serialPort.Close();
				ClearTimers();
				Log.Info(_serialPort.PortName + " closed");
				// Cancelling makes the blocked Take throw, which ends the processing loop. Timers
				// were cleared above, so no timeout is raised after closing.
				_cancelProcToken?.Cancel();
				_bytesTimer.Stop();
				InvokePropertyChanged("IsConnected");
			}
			catch
			{
			}
		}

		public override string ToString() => PortName;

		protected override bool InternalSend(MessageId id, byte[] data)
		{
			var frame = new Frame(id, data);
			try
			{
				var frameBytes = frame.GetBytes();
				// The timer starts before the write, so a reply that arrives quickly on the
				// processing thread finds it and removes it.
				AddTimer(id);
				_serialPort.Write(frameBytes, 0, frameBytes.Length);
				
				return true;
			}
			catch (Exception)
			{
				InvokeTransmittingFailed();
				return false;
			}
		}

		private void SerialPortProcessing()
		{
			// A cancelled Take throws OperationCanceledException, which the catch swallows. The
			// loop condition then ends the thread.
			while (!_cancelProcToken.IsCancellationRequested)
			{
				try
				{
					var receivedData = _fifo.Take(_cancelProcToken.Token);
					
					// Bytes that arrive more than 500 ms after the previous bytes drop whatever
					// partial frame was buffered, so a broken frame cannot block later ones.
					if (_bytesTimer.ElapsedMilliseconds > 500)
					{
						_dataBuffer = new byte[] { };
					}
					_bytesTimer.Restart();

					_dataBuffer = _dataBuffer.Concat(receivedData).ToArray();

					// Frames are cut out while enough bytes remain. UnmarshalBytes returns false
					// when the rest is incomplete or unusable, and any partial frame is kept for
					// the next chunk.
					while (_dataBuffer.Length >= 4) // Minimum frame length
					{
						bool proceed = UnmarshalBytes(_dataBuffer, out byte[] remainingData);
						_dataBuffer = remainingData;
						if (!proceed) break;
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Runs on the SerialPort event thread. It only copies the available bytes into the queue
		/// and leaves parsing to SerialPortProcessing.
		/// </summary>
		private void ProcessingIncomingPortData(object sender, SerialDataReceivedEventArgs e)
		{
			if (!_serialPort.IsOpen) return;

			int bytes = _serialPort.BytesToRead;
			if (bytes < 1) return;

			byte[] data = new byte[bytes];
			_serialPort.Read(data, 0, bytes);
			_fifo.Add(data);
		}

		private bool UnmarshalBytes(byte[] receivedData, out byte[] remainingData)
		{
			var stx = 0;
			var etxFound = false;
			var etx = 0;

			try
			{
				// Every return path below discards the bytes before the first STX.
				for (int i = 0; i < receivedData.Length; i++)
				{
					if (receivedData[i] == Frame.STX)
					{
						stx = i;
						etxFound = true;
						break;
					}
				}

				// Kein Stx gefunden
				if (!etxFound)
				{
					remainingData = new byte[] { };
					return false;
				}

				// The two length bytes sit at stx+2 and stx+3, so the header is incomplete until
				// index stx+3 exists.
				if (stx + 3 >= receivedData.Length)
				{
					// Paket nicht komplett
					remainingData = receivedData.SubArray(stx, receivedData.Length - stx);
					return false;
				}

				var length = Frame.CalcDataLength(receivedData[stx + 2], receivedData[stx + 3]);

				// Index of the ETX byte: a 4-byte header, then the data, then the checksum. With
				// STX at 0 and length 2, etx is 7 and the frame spans 8 bytes.
				etx = stx + length + 5;

				if (etx < receivedData.Length)
				{
					// alles im Buffer
					Frame f = new Frame(receivedData.SubArray(stx, etx - stx + 1));
					FrameReceived(f);
					remainingData = receivedData.SubArray(etx + 1, receivedData.Length - etx - 1);
					return true;
				}
				else
				{
					// Paket nicht komplett
					remainingData = receivedData.SubArray(stx, receivedData.Length - stx);
					return false;
				}
			}
			catch (Exception)
			{
				// Any parse failure drops the whole buffer instead of retrying the same bytes.
				remainingData = new byte[] { };
				return false;
			}
		}

		private void FrameReceived(Frame responseFrame)
		{
			// Only the first pending timer for this id is stopped, so replies to repeated sends of
			// one id are matched in order.
			RemoveTimer(responseFrame.Id);

			InvokeMessageReceived(ResponseMessage.Create(responseFrame.Id, responseFrame.Data));
		}
    }
}
