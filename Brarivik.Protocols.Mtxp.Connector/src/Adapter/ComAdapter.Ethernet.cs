/*
 * Carries MTXP frames over a TCP socket that the TcpClient property opens lazily on the first send
 * or receive, not in Connect. The blocking SendBytes and ReceiveBytes run the async methods on the
 * thread pool and wait at most SendTimeout or ReceiveTimeout ms. In async mode, set by
 * SwitchAsyncMode, receiving polls the socket until enough bytes are buffered. In that mode the
 * shared _inWrite flag blocks a second frame until the base class has read a reply header and
 * called ResetWriteAgainFlag. A failed connect sets _tcpBroken, which only Disconnect clears.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.FrameConverter;

namespace Brarivik.Protocols.Mtxp.Connector.Adapter
{
    public class ComAdapterEthernet : ComAdapterBase
    {
        public static string ComType => "ETHERNET";

        #region DoEventHandler

        /// <summary>
        /// Static, so one hook serves every instance; it is invoked on each polling step of
        /// ReceiveBytesAsync in async mode.
        /// </summary>
        public static Action DoEventAction;

        #endregion DoEventHandler

        private readonly string _address;
        private readonly int _port;
        /// <summary>
        /// Set when a connect attempt times out or throws; while it is set and no connected client
        /// exists, TcpClient yields null and callers throw "Not connected".
        /// </summary>
        private bool _tcpBroken;

        private TcpClient _tcpClient;
        /// <summary>
        /// Reuses the client while it is connected; otherwise builds a new one with the current
        /// timeouts and waits up to ConnectionTimeout ms for the connect, so timing changes reach
        /// the socket only when it is recreated.
        /// </summary>
        private TcpClient TcpClient
        {
            get
            {
                if (_tcpClient == null || !_tcpClient.Connected)
                {
                    if (_tcpBroken)
                    {
                        return null;
                    }
                    try
                    {
                        _tcpClient = new TcpClient();
                        _tcpClient.ReceiveTimeout = ReceiveTimeout;
                        _tcpClient.SendTimeout = SendTimeout;
                        _tcpBroken = !_tcpClient.ConnectAsync(_address, _port).Wait(ConnectionTimeout);
                    }
                    catch (Exception)
                    {
                        _tcpBroken = true;
                    }
                }

                return _tcpClient;
            }
        }

        public ComAdapterEthernet(string aAddress, int aPort)
        {
            _address = aAddress;
            _port = aPort;
        }

        /// <summary>
        /// Requires an "address" key; the port defaults to 58554 when "port" is absent, and a
        /// present but non-numeric port such as "abc" throws ArgumentException.
        /// </summary>
        public ComAdapterEthernet(Dictionary<string, string> configDict)
        {
            if (!configDict.ContainsKey("address"))
                throw new ArgumentException("parameter address is missing in configuration");
            _port = 58554;
            if (configDict.ContainsKey("port") &&
                !int.TryParse(configDict["port"], out _port))
                throw new ArgumentException($@"{configDict["port"]} is not a valid port number");
            _address = configDict["address"];
        }

        /// <summary>
        /// The base class calls this once a reply header has been read, which lets the next frame
        /// be sent in async mode.
        /// </summary>
        protected override void ResetWriteAgainFlag()
        {
            _inWrite = false;
        }

        /// <summary>
        /// switch between async (non blocking read) mode and blocking mode
        /// affect only Ethernet (TCP) connections
        /// </summary>
        /// <param name="inAsyncMode"></param>
        internal override void SwitchAsyncMode(bool inAsyncMode)
        {
            _inAsyncMode = inAsyncMode;
            _inWrite = false;
        }

        /// <summary>
        /// Only clears the mode flags; the socket is opened on first use through TcpClient.
        /// </summary>
        public override void Connect()
        {
            _inAsyncMode = false;
            _inWrite = false;
        }

        public override async Task ConnectAsync()
        {
            await Task.Run(() => { Connect();});
        }

        public override void Disconnect()
        {
            if (_tcpClient != null && _tcpClient.Connected)
            {
                _tcpClient.Close();
                _tcpClient = null;
            }
            // The broken flag is reset on every call, so the next use tries to connect again.
            _tcpBroken = false;
        }

        /// <summary>
        /// If the write has not finished within SendTimeout ms, Wait returns false and the method
        /// returns without an error; a failure inside the task is rethrown as its first inner
        /// exception.
        /// </summary>
        public override void SendBytes(byte[] aBuffer)
        {
            try
            {
                Task.Run(() => SendBytesAsync(aBuffer)).Wait(SendTimeout);
            }
            catch (AggregateException ae)
            {
                ae.Handle(ex => { throw ex; });
            }

        }
        public override async Task SendBytesAsync(byte[] aCommand)
        {
            var aTcpClient = TcpClient;
            if (aTcpClient == null)
            {
                throw new BrarivikNetworkException("Not connected");
            }
            var aSocketStream = aTcpClient.GetStream();

            await aSocketStream.WriteAsync(aCommand, 0, aCommand.Length);
            await aSocketStream.FlushAsync();
        }

        private void DoEvents()
        {
            DoEventAction?.Invoke();
        }


        private static int ShortDelay = 1; // ms

        public override byte[] ReceiveBytes(int count)
        {
            try
            {
                byte[] aResult = null;
                // Returns null on timeout; the base class turns a null header into a "could not
                // receive a valid mtxp-header" protocol error.
                if (!Task.Run(async () => aResult = await ReceiveBytesAsync(count)).Wait(ReceiveTimeout))
                {
                    // Drop the socket so the pending read cannot consume a later reply; it is
                    // reopened on next use.
                    _tcpClient?.Close();
                    _tcpClient = null;
                    _inWrite = false;
                }
                return aResult;
            }
            catch (AggregateException ae)
            {
                ae.Handle(ex => { throw ex; });
                return null;
            }
        }

        public override async Task<byte[]> ReceiveBytesAsync(int count)
        {
            if (TcpClient == null)
            {
                throw new BrarivikNetworkException("Not connected");
            }

            // A zero count, as for an empty data section, returns an empty array without touching
            // the stream.
            if (count == 0)
                return new byte[0];

            if (_inAsyncMode)
            {
                var retries = 0;
                // Polls Available every ShortDelay ms; with ReceiveTimeout 2000 and ShortDelay 1,
                // the loop throws COM_READ_AGAIN once retries reaches 2001, so the limit counts
                // iterations rather than measured time.
                while (TcpClient.Available < count)
                {
                    DoEvents();
                    await Task.Delay(ShortDelay);
                    retries++;
                    if (retries > (ReceiveTimeout / ShortDelay))
                        throw new BrarivikNetworkException("to many retries while receiving data",
                            MtxpComErrorCodes.COM_READ_AGAIN);
                }
            }

            var aSocketStream = TcpClient.GetStream();
            var aReceiveBuffer = new byte[count];
            // A single ReadAsync may return fewer bytes than asked for; reading repeats until
            // count bytes have arrived or the stream ends.
            var aReceived = 0;
            while (aReceived < count)
            {
                var aRead = await aSocketStream.ReadAsync(aReceiveBuffer, aReceived, count - aReceived);
                if (aRead == 0)
                    break;
                aReceived += aRead;
            }
            if (aReceived != count)
            {
                // Reached when ReadAsync returns 0, meaning the stream ended before count bytes
                // arrived.
                throw new Exception($"Error while reading data - expected {count} but got {aReceived}");
            }
            return aReceiveBuffer;
        }



        /// <summary>
        /// _inWrite is true from sending a frame in async mode until its reply header arrives; both
        /// flags are volatile because pool threads running the async methods touch them.
        /// </summary>
        private volatile bool _inAsyncMode;
        private volatile bool _inWrite;


        /// <summary>
        /// In async mode, returns without sending while an earlier frame still waits for its reply
        /// header; the caller then reads whatever reply comes next.
        /// </summary>
        protected override void SendMtxpFrame(MtxpFrame aFrame)
        {
            if (_inAsyncMode && _inWrite)
            {
                return;
            }

            _inWrite = true;
            base.SendMtxpFrame(aFrame);
        }

        /// <summary>
        /// Blocking mode defers to the base. In async mode a successful exchange clears _inWrite,
        /// protocol errors pass through unchanged, and any other exception becomes a
        /// BrarivikException with COM_PORT_CANT_READ.
        /// </summary>
        protected internal override MtxpFrame SendAndReceiveMtxpFrame(MtxpFrame aFrame, bool aCheckFlag = true)
        {
            if (!_inAsyncMode)
            {
                return base.SendAndReceiveMtxpFrame(aFrame);
            }

            try
            {
                var aResult = base.SendAndReceiveMtxpFrame(aFrame, aCheckFlag);
                _inWrite = false;
                return aResult;
            }
            catch (BrarivikProtocolException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new BrarivikException(e.Message, MtxpComErrorCodes.COM_PORT_CANT_READ);
            }
        }

    }
}
