using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.ResponseMessages;

namespace TorvoTo.JallaFen.Api.Connection.Ports
{
    class Ethernet : Port
    {
        private System.Net.Sockets.TcpClient _client;
        private CancellationTokenSource _cts;

        /// <summary>
        /// Type of port.
        /// </summary>
        public override string PortName => "TCP";

        /// <summary>
        /// Checks if port is connected.
        /// </summary>
        public override bool IsConnected => _client?.Connected ?? false;

        /// <summary>
        /// IP address.
        /// </summary>
        public string IPAddressStr { get; set; }

        /// <summary>
        /// Ethernet port.
        /// </summary>
        public int EthernetPort { get; set; }

        /// <summary>
        /// Connects port.
        /// </summary>
        /// <returns>True if connected successfuly, otherwise false.</returns>
        public override async Task<bool> Connect()
        {
            // A fresh client and token source are created on every call, so a later Disconnect
            // cancels only the reader started here.
            var client = _client = new System.Net.Sockets.TcpClient();
            var cts = _cts = new CancellationTokenSource();

            // Connection attempts are limited to 1000 ms. On timeout the method reports false, but
            // the pending connect is not cancelled.
            var cancelTask = Task.Delay(1000);
            var connectTask = _client.ConnectAsync(IPAddressStr, EthernetPort);
            await Task.WhenAny(connectTask, cancelTask);

            if (cancelTask.IsCompleted || connectTask.IsFaulted)
            {
                return false;
            }
            // The reader is started without being awaited. Its failures surface only through
            // InvokeTransmittingFailed.
            Task.Run(() => ReadMessages(client, cts));
            return true;
        }

        /// <summary>
        /// Disconnects port.
        /// </summary>
        public override void Disconnect()
        {
            // Cancelling before closing lets the pending ReadAsync end the loop. A read
            // interrupted by Close ends in an exception, which the reader ignores once its own
            // token is cancelled.
            _cts?.Cancel();
            ClearTimers();
            _client?.Close();
            _client = null;
        }

        /// <summary>
        /// Internal send message function. It should not be called directly. Every call should be made through Send functions and property Protocol.
        /// </summary>
        /// <param name="id">Id of message for transmit.</param>
        /// <param name="data">Data of message for transmit.</param>
        /// <returns>True if sent successfuly, otherwise false.</returns>
        protected override bool InternalSend(MessageId id, byte[] data)
        {
            var messageToSend = new List<byte>();

            try
            {
                // The timer is registered before writing, so a fast reply always finds a timer for
                // RemoveTimer to clear.
                AddTimer(id);

                messageToSend.Add(2);
                messageToSend.Add((byte)id);
                // The length takes two bytes in machine byte order, so data longer than 65535
                // bytes gets a truncated length.
                messageToSend.AddRange(BitConverter.GetBytes((ushort)data.Length));
                messageToSend.AddRange(data);
                // The checksum is the low byte of id + length + sum of the data. For example, id 5
                // with data {1, 2} gives 5 + 2 + 3 = 10.
                messageToSend.Add((byte)((byte) id + data.Length + data.Sum(x => x)));
                messageToSend.Add(3);

                _client.GetStream().Write(messageToSend.ToArray(), 0, messageToSend.Count);
                return true;
            }
            catch (Exception)
            {
                InvokeTransmittingFailed();
                return false;
            }
        }

        private async Task ReadMessages(System.Net.Sockets.TcpClient client, CancellationTokenSource cts)
        {
            await Task.Delay(10);

            var buffer = new byte[256];
            var currBytes = new List<byte>();

            try
            {
                while (!cts.IsCancellationRequested)
                {
                    var read = await client.GetStream().ReadAsync(buffer, 0, buffer.Length, cts.Token);
                    if (read == 0)
                    {
                        // The remote side closed the connection.
                        if (!cts.IsCancellationRequested) InvokeTransmittingFailed();
                        break;
                    }
                    currBytes.AddRange(buffer.Take(read));

                    // Bytes before the first start byte are skipped. An incomplete frame stays
                    // buffered until more bytes arrive.
                    while (currBytes.Count >= 3)
                    {
                        var startIndex = currBytes.IndexOf(2);
                        if (startIndex == -1)
                        {
                            break;
                        }

                        if (currBytes.Count - startIndex < 4)
                        {
                            break;
                        }

                        var messageBytes = currBytes.Skip(startIndex).ToArray();
                        var messageId = messageBytes[1];
                        var dataLength = BitConverter.ToUInt16(messageBytes, 2);
                        // This is the index of the end byte within the frame: 4 header bytes, then
                        // the data, then 1 checksum byte.
                        var endIndex = 4 + dataLength + 1;

                        if (messageBytes.Length <= endIndex)
                        {
                            break;
                        }

                        // If the end byte is misplaced, all buffered bytes are discarded instead
                        // of searching for the next start byte.
                        if (messageBytes[endIndex] != 3)
                        {
                            currBytes.Clear();
                            break;
                        }

                        RemoveTimer((MessageId)messageId);
                        InvokeMessageReceived(ResponseMessage.Create((MessageId)messageId, messageBytes.Skip(4).Take(dataLength).ToArray()));
                        currBytes.RemoveRange(0, endIndex + startIndex);
                    }
                }
            }
            catch (ObjectDisposedException)
            { }
            catch (OperationCanceledException)
            { }
            catch (Exception)
            {
                if (!cts.IsCancellationRequested) InvokeTransmittingFailed();
            }
        }
    }
}
