/*
 * Sends IBTP requests and matches replies over one UDP client. RegisterAdapter creates the client
 * and starts a background receive loop, so it must be called before Send. Each request registers a
 * one-shot callback keyed by frame ID; the loop decodes each datagram, removes the matching
 * callback and invokes it. Replies with no callback are logged as late if a send time is recorded
 * for their ID, or as unrequested otherwise. Release stops the loop and closes the client.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Brarivik.Common.Logging;

namespace Brarivik.Protocols.Ibtp
{
    public class IbtpManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(IbtpManager));
        private static readonly IbtpManager Instance = null;

        public IbtpFrameConverter FrameConverter { get; } = new IbtpFrameConverter();

        private readonly Dictionary<string, Action<IbtpFrame>> _frameReceiver = new Dictionary<string, Action<IbtpFrame>>();
        /// <summary>
        /// Static, so send times are shared by every manager instance in the process.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _frameSentTime = new Dictionary<string, DateTime>();
        private const int IbtpPort = 58553;
        private UdpClient _udp;
        private bool _isUdpReleased = false;

        public static IbtpManager GetInstance()
        {
            return Instance ?? new IbtpManager();
        }

        public void RegisterAdapter(IPAddress adapter)
        {
            // Replaces any client stored by an earlier call and starts another receive loop for
            // the new one.
            _udp = UdpClientManager.CreateUdp(adapter).Udp;
            // The loop task is not awaited. It runs until the client is released or a receive
            // throws.
            StartReceiving().ConfigureAwait(false);
        }

        public async Task Send(IPAddress deviceIp, byte[] data, string frameId, int? dataLength = null)
        {
            // The send time is recorded before sending so a reply that arrives after its callback
            // is gone can be reported with its delay.
            lock (_frameSentTime) _frameSentTime[frameId] = DateTime.Now;
            IPEndPoint ep = new IPEndPoint(deviceIp, IbtpPort);
            await _udp.SendAsync(data, dataLength ?? data.Length, ep);
        }

        private async Task StartReceiving()
        {
            // EndReceive overwrites this endpoint with the sender's address, and the result
            // carries that address.
            var receivedIpEndPoint = (IPEndPoint)_udp.Client.LocalEndPoint;
            while (!_isUdpReleased)
            {
                var result = await ReceiveAsync(receivedIpEndPoint);
                if (result.Buffer == null) continue;
                var receivedFrame = FrameConverter.ConvertByteArrayToIbtpFrame(result.Buffer);
                var receivedFrameId = receivedFrame.GetFrameId();
                Action<IbtpFrame> receiver = null;
                lock (_frameReceiver)
                {
                    if (_frameReceiver.ContainsKey(receivedFrameId))
                    {
                        receiver = _frameReceiver[receivedFrameId];
                        // The callback is removed under the lock but invoked outside it, so each
                        // registration fires at most once and the lock is not held while it runs.
                        StoppReceiveFrame(receivedFrameId);
                    }
                }
                if (receiver != null)
                {
                    receiver.Invoke(receivedFrame);
                    continue;
                }

                DateTime sentTime;
                bool wasSent;
                lock (_frameSentTime) wasSent = _frameSentTime.TryGetValue(receivedFrameId, out sentTime);
                if (wasSent)
                {
                    var diff = DateTime.Now - sentTime;
                    log.Warn($"Receiver already timed out - {receivedFrameId} ({(int)diff.TotalMilliseconds})");
                    continue;
                }

                log.Warn($"No receiver for {receivedFrameId} (not requested)");
            }
        }

        private Task<UdpReceiveResult> ReceiveAsync(IPEndPoint remoteEp)
        {
            return Task<UdpReceiveResult>.Factory.FromAsync(
                (callback, state) => { return ((UdpClient)state).BeginReceive(callback, state); },
                (asyncResult) =>
                {
                    UdpClient udpClient = (UdpClient)asyncResult.AsyncState;

                    // Once Release has run, completion throws instead of reading the closed
                    // client. The exception surfaces through the awaited receive and ends the
                    // loop.
                    if (!_isUdpReleased)
                    {
                        return new UdpReceiveResult(udpClient.EndReceive(asyncResult, ref remoteEp), remoteEp);
                    }
                    else
                    {
                        throw new Exception("UDP already released");
                    }
                },
                _udp);
        }

        public void Release()
        {
            _isUdpReleased = true;

            _udp?.Close();
            _udp?.Dispose();
        }

        public void OnReceiveFrame(string frameId, Action<IbtpFrame> receiverAction)
        {
            lock (_frameReceiver)
            {
                // Only one pending callback per frame ID is allowed. A second registration for the
                // same ID throws until the first is removed.
                if (_frameReceiver.ContainsKey(frameId))
                    throw new Exception("Already listening to " + frameId);
                _frameReceiver[frameId] = receiverAction;
            }
        }

        public void StoppReceiveFrame(string frameId)
        {
            lock (_frameReceiver)
            {
                if (_frameReceiver.ContainsKey(frameId))
                    _frameReceiver.Remove(frameId);
            }
        }
    }
}
