/*
 * Carries MTXP frames over a serial port through the base class's frame methods. Connect creates
 * and opens the SerialPort once, or reopens it if it is closed. Disconnect closes, disposes and
 * drops it, so the next Connect builds a new one from the stored settings and the current
 * ReceiveTimeout. The send and receive methods use the port field directly, so Connect must come
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.FrameConverter;
using Brarivik.Protocols.Mtxp.Connector.Extensions;

namespace Brarivik.Protocols.Mtxp.Connector.Adapter
{
    public class ComAdapterSerial : ComAdapterBase
    {
        private readonly string _comPort;
        private readonly int _baudRate;
        private readonly Parity _parity;
        private readonly int _dataBits;
        private readonly StopBits _stopBits;
        private SerialPort _serialPort;

        public static string ComType => "COM";

        /// <summary>
        /// Requires "comport". baudRate defaults to 9600; a value of "0" skips parsing and keeps
        /// 9600, and a non-numeric value such as "fast" throws ArgumentException. Framing is fixed
        /// at 8 data bits, no parity and one stop bit.
        /// </summary>
        public ComAdapterSerial(Dictionary<string, string> configDict)
        {
            if (!configDict.ContainsKey("comport"))
                throw new ArgumentException("parameter comport is missing in configuration");
            _baudRate = 9600;
            if (configDict.ContainsKey("baudRate") &&
                (configDict["baudRate"]!="0") &&
                !int.TryParse(configDict["baudRate"], out _baudRate))
                throw new ArgumentException($"parameter baudRate {configDict["baudRate"]} is not valid ");
            _comPort = configDict["comport"];
            _parity = Parity.None;
            _dataBits = 8;
            _stopBits = StopBits.One;
        }

        public ComAdapterSerial(string aComPort, int aBaudRate, Parity aParity = Parity.None, int aDataBits = 8, StopBits aStopBits = StopBits.One)
        {
            _comPort = aComPort;
            _baudRate = aBaudRate;
            _parity = aParity;
            _dataBits = aDataBits;
            _stopBits = aStopBits;
        }

        public override async Task ConnectAsync()
        {
            await Task.Run(() => { Connect();});
        }

        public override void Connect()
        {
            if (_serialPort == null)
            {
                // ReadTimeout is copied from ReceiveTimeout here, so later ChangeTimings calls
                // reach the port only after Disconnect and Connect.
                _serialPort = new SerialPort(_comPort, _baudRate, _parity, _dataBits, _stopBits)
                {
                    ReadTimeout = ReceiveTimeout,
                    RtsEnable = true,
                    DtrEnable = true
                };
                _serialPort.Open();
            }
            else
            {
                if (!_serialPort.IsOpen)
                    _serialPort.Open();
            }

        }

        /// <summary>
        /// Returns at once when no port exists, so repeated calls do nothing.
        /// </summary>
        public override void Disconnect()
        {
            if (_serialPort == null)
            {
                return;
            }

            if (_serialPort.IsOpen)
            {
                _serialPort.Close();
            }

            _serialPort.Dispose();
            _serialPort = null;
        }

        public override void SendBytes(byte[] aBuffer)
        {
            _serialPort.Write(aBuffer, 0, aBuffer.Length);
        }

        public override async Task SendBytesAsync(byte[] aBuffer)
        {
            await Task.Run(() => { _serialPort.Write(aBuffer, 0, aBuffer.Length);});
        }

        public override byte[] ReceiveBytes(int count)
        {
            return _serialPort.ReadNBytes(count);
        }

        public override async Task<byte[]> ReceiveBytesAsync(int count)
        {
            return await _serialPort.ReadNBytesAsync(count);
        }
    }
}
