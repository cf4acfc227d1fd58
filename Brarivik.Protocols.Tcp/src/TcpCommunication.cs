/*
 * Wraps a TcpClient to exchange raw byte arrays with a device over TCP, optionally bound to one
 * local adapter address. Connect creates a fresh client, and it must run before Send, IsConnected
 * or Disconnect can do useful work. Both Send overloads write through the client that Connect
 * stored. The request/response overload writes, sleeps a fixed time, then reads only what the
 * socket already holds. Disconnect shuts down and closes the socket, and Dispose calls it at most
 * once. Most failures are logged and reported as false or an empty array rather than thrown.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using Brarivik.Common.Types;
using Brarivik.Common.Logging;

namespace Brarivik.Protocols.Tcp
{
    /// <summary>
    /// TCP based communication class
    /// </summary>
    public class TcpCommunication: IHardwareCommunication, IDisposable
    {
        #region Ethernet communication via TCP

        /// <summary>
        /// Local address the client binds to; it stays null with the parameterless constructor, so
        /// the OS then picks the local interface.
        /// </summary>
        private IPAddress _adapterIpAddress;
        private TcpClient _tcpClient;
        /// <summary>
        /// Remote endpoint saved by Connect and passed by ref to ReceiveFrom in the
        /// request/response Send.
        /// </summary>
        private EndPoint _remoteEndPoint;
        static readonly ILog _log = LogManager.GetLogger(typeof(TcpCommunication));
        #endregion


        /// <summary>
        /// Overwritten by every Connect call; here it only appears in log messages.
        /// </summary>
        private int _port = 58554;
        #region IHardwareCommunication Members
        /// <summary>
        /// Initialize the communication object for a specific network adapter.
        /// </summary>
        /// <param name="adapterIpAddress">IpAddess of the network adapter that is used for the communication</param>
        public TcpCommunication(IPAddress adapterIpAddress)
        {
            _adapterIpAddress = adapterIpAddress;
        }

        public TcpCommunication()
        {
        }

        /// <summary>
        /// Connects to the device.
        /// </summary>
        /// <param name="deviceIpAddress"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public bool Connect(IPAddress deviceIpAddress, int port)
        {
            bool ret = false;
            _port = port;
            // Clearing the reference first means IsConnected reports false after any failed
            // attempt, even if an earlier connection had succeeded.
            _tcpClient = null;

            if (object.Equals(deviceIpAddress, IPAddress.Parse("0.0.0.0")))
            {
                _log.Error("Cannot connect TcpClient with adapterIpAddress=" + _adapterIpAddress + " , deviceIpAddress=" + deviceIpAddress + " , port=" + _port);
                return ret;
            }
            try
            {
                IPEndPoint ipLocalEndPoint=null;
                if (_adapterIpAddress != null)
                {
                    // Port 0 lets the OS choose a free ephemeral port on the chosen adapter.
                    ipLocalEndPoint = new IPEndPoint(_adapterIpAddress, 0);//这个0是指tcpclient的端口为0，1024之前的端口都是被标记过的端口，特指系统进程不能使用
                    _tcpClient = new TcpClient(ipLocalEndPoint);//这里创建tcpclient连接，更为底层的创建套接字
                }
                else
                {
                    _tcpClient = new TcpClient();
                }

                // Set the remote device endpoint
                IPEndPoint ipRemoteEndPoint = new IPEndPoint(deviceIpAddress, port);

                // Linger is disabled with timeout 0, so Close returns without waiting for unsent
                // data.
                _tcpClient.LingerState = new LingerOption(false, 0);//这一部分的option可以做到快速释放端口
                _tcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                _remoteEndPoint = ipRemoteEndPoint;

                // This is a blocking connect: refusal, an unreachable host or a timeout throws
                // into the catch, leaving _tcpClient set but not connected.
                _tcpClient.Connect(ipRemoteEndPoint);

                ret = true;
            }
            catch (Exception ex)
            {
                if (_adapterIpAddress != null)
                {
                    _log.Error("Creating TcpClient failed for adapterIpAddress=" + _adapterIpAddress + " , deviceIpAddress=" + deviceIpAddress + " , port=" + _port);
                }
                else
                {
                    _log.Error("Creating TcpClient failed for  , deviceIpAddress=" + deviceIpAddress + " , port=" + _port);
                }
                _log.Error(ex.ToString());
                return ret;
            }

            return ret;
        }
        /// <summary>
        /// Returns true only when shutdown, disconnect and socket close all succeed, and false if
        /// Connect never ran; TcpClient.Close runs either way.
        /// </summary>
        public bool Disconnect()
        {
            bool ret = false;
            if (_tcpClient != null)
            {
                if (_tcpClient.Client!=null)
                {
                    
                    try
                    {
                        // If Shutdown throws, for example on a socket that never connected,
                        // Disconnect and Close(0) are skipped and ret stays false.
                        _tcpClient.Client.Shutdown(SocketShutdown.Both);
                        _tcpClient.Client.Disconnect(true);

                        _tcpClient.Client.Close(0);
                        ret = true;

                     }
                        catch (Exception ex)
                        {
                            _log.Error(ex.ToString());
                        }
                    
                }
                _tcpClient.Close();
                return ret;
            }
            else
            {
                return false; 
            }
        }
        /// <summary>
        /// Returns information about the last connection attempt.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                // Connected reflects the socket's state at its last operation and is not a live
                // probe of the peer.
                return _tcpClient != null && _tcpClient.Connected;
            }
        }

        /// <summary>
        /// Sends data and returns the bytes received after waiting.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="msToWaitForResponse"></param>
        /// <returns></returns>
        public byte[] Send(byte[] data, int msToWaitForResponse)
        {
            // A failed send is only logged; the method still waits and reads.
            Send(data);
            if (msToWaitForResponse > 0)
            {
                Thread.Sleep(msToWaitForResponse);//milliseconds大概意思是等待数据在网络中传输的等待时间的意思

            }
            // Available counts only bytes already buffered. With a wait of 100 ms during which 12
            // bytes arrive, a 12-byte array is returned, and later bytes stay queued for the next
            // call. If nothing has arrived, an empty array is returned.
            int availableNumberOfBytes = _tcpClient.Client.Available;
            _log.Debug("Number of byte available to receive via TCP = " + availableNumberOfBytes); 
            byte[] Received = new byte[availableNumberOfBytes];
            if (availableNumberOfBytes > 0)
            {
                try
                {
                    // If the receive fails, the zero-filled array of the original size is still
                    // returned.
                    _tcpClient.Client.ReceiveFrom(Received, ref _remoteEndPoint);

                    // Bytes are logged as uppercase hex separated by no-break spaces, for example
                    // "0A 1F".
                    _log.Debug("Received via TCP: " + BitConverter.ToString(Received).Replace("-", "\u00A0").ToUpper());
                }
                catch (Exception ex)
                {
                    _log.Error(" _tcpClient.Client.ReceiveFrom failed: " + ex);
                }
            }
            return Received;
        }

        /// <summary>
        /// Sends data.
        /// </summary>
        /// <param name="data">Data to be sent</param>
        /// <returns>Returns true if send is successfuly finished.</returns>
        public bool Send(byte[] data)
        {
            try
            {
                // Any exception, including the null reference thrown before Connect has run, is
                // caught and turned into false.
                _tcpClient.Client.Send(data);  

                _log.Debug("Send via TCP: " + BitConverter.ToString(data).Replace("-", "\u00A0").ToUpper());
            }
            catch (Exception ex)
            {
                _log.Error("Error sending via TCP: " + BitConverter.ToString(data).Replace("-", "\u00A0").ToUpper());
                _log.Error(ex.ToString());
                return false;
            }
            return true;
        }

        #endregion

        #region IDisposable Support
        /// <summary>
        /// Keeps repeated Dispose calls from running Disconnect more than once.
        /// </summary>
        private bool _disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposedValue)
            {
                // Disconnect runs only on the explicit Dispose path, where disposing is true.
                if (disposing && _tcpClient!=null)
                {
                    Disconnect();
                }
                this._disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
