/*
 * Exposes a COM object that sends raw buffers by UDP to a multicast group and to the broadcast
 * address on one port, and reports replies through COM events. Open binds a socket to the given
 * adapter address, joins the group and starts a background thread. That thread's loop passes each
 * datagram to a filter, which raises frames whose sixth byte is 2 once per distinct content. Send
 * clears that duplicate cache, so identical replies to a new request are raised again. Errors go
 * to debug output and the IbtError event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace Brarivik.VB6.IBTP
{
    // Delegate declaration for the event.
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void SendBufferDelegate(ref byte[] buffer);

    // Interface for the event
    [Guid("2E4A7090-91C1-4F3A-88B9-7C76AD7AABEC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IIbtpComNotify
    {
        /// <summary>
        /// Raised on the receive thread, not the caller's thread, for each frame that passes the
        /// filter in OnIncomingIbtpFrame.
        /// </summary>
        [DispId(1)]
        void IbtRawMessage(ref byte[] aBuffer);

        /// <summary>
        /// Carries the exception message from a failed Open, Send or Close.
        /// </summary>
        [DispId(2)]
        void IbtError(string aMessage);
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComSourceInterfaces(typeof(IIbtpComNotify))]
    [ProgId("Brarivik.VB6.Ibtp")]
    public class IbtpCom : IIbtpCom
    {
        private UdpClient _udpClient;
        /// <summary>
        /// Keys are Base64 strings of whole frames, so two frames count as duplicates only if every
        /// byte matches; _cacheLock guards it because the receive thread adds entries while Send
        /// clears them.
        /// </summary>
        private Dictionary<string, byte[]> _resultCache;
        private readonly object _cacheLock = new object();
        private Thread _receivingThread;
        /// <summary>
        /// Set true by the receive thread itself once it runs, and false by Close to end its loop.
        /// </summary>
        private bool _receiving = false;
        
        /// <summary>
        /// These event names match the methods of IIbtpComNotify, which is how COM connection
        /// points route them to sinks.
        /// </summary>
        public event SendBufferDelegate IbtRawMessage;
        public event Action<string> IbtError;

        public bool Open(string aEthernetIp)
        {
            try
            {
                // A previous session is closed first, so reopening never leaves two sockets owned
                // by this object.
                if (_receiving)
                    Close();

                // A malformed address throws here; the catch below reports it and Open returns
                // false.
                IPAddress currentAdapterIp = IPAddress.Parse(aEthernetIp);
                
                _resultCache = new Dictionary<string, byte[]>();
                _udpClient = GetUdpClient(currentAdapterIp);
                _udpClient.JoinMulticastGroup(IPAddress.Parse("224.0.5.128"), currentAdapterIp);
                // With no traffic, Receive gives up after 500 ms with a SocketException, so the
                // loop re-checks _receiving at least twice a second.
                _udpClient.Client.ReceiveTimeout = 500;

                // The client is handed over as the thread argument, so the loop keeps the socket
                // it started with even after _udpClient is replaced or nulled.
                _receivingThread = new Thread(aClient => StartReceiving((UdpClient)aClient));
                _receivingThread.Start(_udpClient);

                return true;
            }
            catch (Exception ex)
            {
                LogError($"Error while opening:{ex.Message}");
                LogError($"Stack:{ex.StackTrace}");
                IbtError?.Invoke(ex.Message);
                return false;
            }
        }

        public bool Send(byte[] aBuffer)
        {
            try
            {
                if (_udpClient == null)
                    return false;

                // Clearing before sending means replies to this request are de-duplicated only
                // against each other, not against replies to earlier requests.
                lock (_cacheLock)
                    _resultCache.Clear();
                _udpClient.Send(aBuffer, aBuffer.Length, new IPEndPoint(IPAddress.Parse("224.0.5.128"), 58553));
                // Sent to both the multicast group and the limited broadcast address; if the same
                // reply arrives twice, the cache still raises it once.
                _udpClient.Send(aBuffer, aBuffer.Length, new IPEndPoint(IPAddress.Parse("255.255.255.255"), 58553));

                return true;
            }
            catch (Exception ex)
            {
                LogError($"Error while sending:{ex.Message}");
                LogError($"Stack:{ex.StackTrace}");
                IbtError?.Invoke(ex.Message);
                return false;
            }
        }

        public void Close()
        {
            try
            {
                // Close does not wait for the thread; the loop ends when it next sees false or
                // when Receive hits the closed socket.
                _receiving = false;

                if (_udpClient != null)
                {
                    _udpClient.Close();
                    _udpClient = null;
                }
                
                if (_receivingThread != null)
                {
                    _receivingThread = null;
                }

                // Frames still arriving after this are dropped by the null check in
                // OnIncomingIbtpFrame.
                _resultCache = null;
            }
            catch (Exception ex)
            {
                LogError($"Error while closing:{ex.Message}");
                LogError($"Stack:{ex.StackTrace}");
                IbtError?.Invoke(ex.Message);
            }
        }

        private void StartReceiving(UdpClient aClient)
        {
            _receiving = true;

            while (_receiving)
            {
                IPEndPoint lAddress = null;
                try
                {
                    // lAddress receives the sender's endpoint but is not used.
                    byte[] lRecv = aClient.Receive(ref lAddress);
                    if (lRecv.Length == 0)
                        continue;

                    OnIncomingIbtpFrame(lRecv);
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                    // Thrown once the socket has been closed, so the thread ends here.
                    break;
                }
            }
        }
        
        /// <summary>
        /// A six-byte frame with byte 5 equal to 2 passes the check; a five-byte frame is ignored,
        /// and so is a frame equal to one already seen since the last Send.
        /// </summary>
        private void OnIncomingIbtpFrame(byte[] aByteArray)
        {
            if (aByteArray.Length > 5 && aByteArray[5] == 2)
            {
                string base64 = GetBase64FromByteArray(aByteArray);

                bool lIsNew = false;
                lock (_cacheLock)
                {
                    // Reading the field into a local under the lock keeps a concurrent Close from
                    // nulling it between the check and the insert.
                    Dictionary<string, byte[]> lCache = _resultCache;
                    if (lCache != null && !lCache.ContainsKey(base64))
                    {
                        lCache[base64] = aByteArray;
                        lIsNew = true;
                    }
                }

                // Raised outside the lock, so a handler that calls Send, which takes the same
                // lock, does not deadlock.
                if (lIsNew)
                    IbtRawMessage?.Invoke(ref aByteArray);
            }
        }

        private string GetBase64FromByteArray(byte[] aByteArray)
        {
            return Convert.ToBase64String(aByteArray);
        }

        private UdpClient GetUdpClient(IPAddress currentAdapterIp)
        {
            // Port 0 lets the operating system choose a free local port on the given adapter.
            IPEndPoint adapterEnpoint = new IPEndPoint(currentAdapterIp, 0);

            UdpClient client = new UdpClient
            {
                ExclusiveAddressUse = false
            };

            client.Client.Bind(adapterEnpoint);
            int IOC_IN = unchecked((int)0x80000000);
            int IOC_VENDOR = 0x18000000;
            int SIO_UDP_CONNRESET = IOC_IN | IOC_VENDOR | 12;
            byte[] inValue = new byte[4];
            inValue[inValue.Length - 1] = 1;

            // Applied right after binding, before any send, so the socket option is in place when
            // the receive loop starts. The control code exists on Windows only; elsewhere it
            // throws and the socket is kept without it.
            try { client.Client.IOControl(SIO_UDP_CONNRESET, inValue, null); } catch (SocketException) { }
            
            client.EnableBroadcast = true;
            client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, true);
            client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // 256 * 1024 = 262144 bytes, so bursts of replies can queue while the loop handles one
            // frame.
            client.Client.ReceiveBufferSize = 256 * 1024;

            return client;
        }
        
        /// <summary>
        /// Debug.WriteLine is compiled only when DEBUG is defined, so otherwise callers learn of
        /// errors only through IbtError and return values.
        /// </summary>
        private static void LogError(string aMessage)
        {
            Debug.WriteLine($"IBTP - {aMessage}");
        }
    }
}
