using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace Brarivik.Hardware.ComPort
{
    /// <summary>
    /// IComPort over System.IO.Ports.SerialPort (8 data bits, no parity, one stop bit). A reader
    /// thread raises OnDataReceived, as SerialPort.DataReceived is not raised under Mono.
    /// </summary>
    public class ComPort : IComPort, IDisposable
    {
        #region ~ MEMBER VARIABLES ~
        protected SerialPort _serialPort = new SerialPort { ReadTimeout = 100 };
        protected Stream _stream;
        protected Stream _writeStream;
        protected Thread _readThread;
        #endregion ~ MEMBER VARIABLES ~

        #region ~ EVENTS ~
        public event EventHandler<ReceiveDataEventArgs> OnDataReceived;
        public event EventHandler<ErrorMessagesEventArgs> OnErrorMessageReceived;
        #endregion ~ EVENTS ~

        #region ~ PUBLIC METHODS ~
        public bool Open()
        {
            try
            {
                if (_stream == null)
                {
                    _serialPort.Open();
                    _stream = _writeStream = _serialPort.BaseStream;
                    var stream = _stream;
                    _readThread = new Thread(() => ReadLoop(stream)) { IsBackground = true };
                    _readThread.Start();
                }
                return true;
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return false;
            }
        }

        public bool Close()
        {
            try
            {
                // The reader thread ends by itself once the port is closed.
                var stream = _stream;
                _stream = null;
                stream?.Dispose();
                _writeStream?.Dispose();
                _serialPort.Close();
                return true;
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return false;
            }
        }

        public bool Write(Byte[] data)
        {
            try
            {
                _writeStream.Write(data, 0, data.Length);
                _writeStream.Flush();
                return true;
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return false;
            }
        }

        public bool SetBaudRate(Int32 baudRate)
        {
            try
            {
                _serialPort.BaudRate = baudRate;
                return true;
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return false;
            }
        }

        public bool SetComPortName(String comPortName)
        {
            try
            {
                _serialPort.PortName = comPortName;
                return true;
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return false;
            }
        }

        public bool GetComPortNames(ref String[] comPortNames)
        {
            try
            {
                comPortNames = SerialPort.GetPortNames();
                return true;
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return false;
            }
        }

        public void Dispose()
        {
            Close();
            _serialPort.Dispose();
        }
        #endregion ~ PUBLIC METHODS ~

        #region ~ PRIVATE METHODS ~
        private void ReadLoop(Stream stream)
        {
            var buffer = new Byte[4096];
            while (stream == _stream)
            {
                try
                {
                    var count = stream.Read(buffer, 0, buffer.Length);
                    if (count == 0)
                    {
                        // End of stream: the other end of a pseudo-terminal went away.
                        return;
                    }
                    else
                    {
                        var receiveData = new Byte[count];
                        Array.Copy(buffer, receiveData, count);
                        OnDataReceived?.Invoke(this, new ReceiveDataEventArgs(receiveData));
                    }
                }
                catch (TimeoutException)
                {
                }
                catch (Exception ex)
                {
                    // A read that fails because the port was just closed is no error.
                    if (stream == _stream)
                    {
                        ReportError(ex);
                    }
                    return;
                }
            }
        }

        private void ReportError(Exception ex)
        {
            OnErrorMessageReceived?.Invoke(this, new ErrorMessagesEventArgs(new List<String> { ex.Message }));
        }
        #endregion ~ PRIVATE METHODS ~
    }
}
