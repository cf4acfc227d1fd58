/*
 * Carries framed messages over TCP. Connect opens the socket within one second and starts a
 * background reception loop. InternalSend wraps each payload in a start token, id, length,
 * checksum and end token, and the loop reassembles those frames from the byte stream and raises
 * them as responses. A timer keyed by message id is added before each send and removed when a
 * response with that id arrives. Disconnect cancels the loop and closes the socket.
 */
using TorvoTo.JallaFen.Api.ResponseMessages;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TorvoTo.JallaFen.Api.Connection.Ports
{
    class TcpEthernetPort : Port
    {
        private TcpClient client;
        private CancellationTokenSource _loopCts;

        public override string PortName
        {
            get => "Ethernet";
        }

        public override bool IsConnected
        {
            get => client?.Connected ?? false;
        }

        public string IPAddressStr { get; set; }

        public int EthernetPort { get; set; }

        public async override Task<bool> Connect()
        {
            try
            {
                client = new TcpClient();

                _loopCts = new CancellationTokenSource();
                // The connect attempt races a 1000 ms delay; success needs the connect to have
                // finished without error while the delay is still running.
                var timeoutTask = Task.Delay(1000);
                var connectTask = client.ConnectAsync(IPAddressStr, EthernetPort);
                await Task.WhenAny(connectTask, timeoutTask);

                if (!timeoutTask.IsCompleted && connectTask.Status == TaskStatus.RanToCompletion)
                {
                    // Started without awaiting, so Connect returns while the loop keeps reading in
                    // the background.
                    Task.Run(ReceptionLoopAsync);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            // Reached on timeout, on a failed connect, or when ConnectAsync throws, since every
            // exception is swallowed.
            return false;
        }

        public override void Disconnect()
        {
            // Cancelling first ends a pending ReadAsync in the loop, whose cancellation and
            // disposal exceptions are ignored.
            _loopCts?.Cancel();

            ClearTimers();

            client?.Close();
            client = null;
        }

        protected override bool InternalSend(MessageId id, byte[] message)
        {
            List<byte> tempList = new List<byte>();

            try
            {
                AddTimer(id);

                // JallaFen message structure:
                // ------------------------------
                // 0       = Start Token (0x02)
                // 1       = Message Id
                // 2-3     = Payload Length (lsb-msb)
                // Payload
                // x       = (Message Id + Payload count + Payload checksum)
                // x + 1   = End Token (0x03)

                tempList.Add(0x02);
                tempList.Add((byte)id);
                tempList.AddRange(BitConverter.GetBytes((ushort)message.Length));
                tempList.AddRange(message);
                // Checksum example: id byte 5 with payload 10 20 (hex) gives 5 + 2 + 0x30 = 55,
                // stored as 0x37. The byte cast keeps only the low 8 bits of the sum. The full
                // frame is 02 05 02 00 10 20 37 03.
                tempList.Add((byte)(((byte)id) + message.Length + message.Sum(x => x)));
                tempList.Add(0x03);
                client.GetStream().Write(tempList.ToArray(), 0, tempList.Count);

                return true;
            }
            catch (Exception)
            {
                InvokeTransmittingFailed();
                return false;
            }
        }

        private async Task ReceptionLoopAsync()
        {
            await Task.Delay(10);

            byte[] tempArray = new byte[256];
            List<byte> tempList = new List<byte>();

            try
            {
                while (!_loopCts.IsCancellationRequested && client != null)
                {
                    int length = await client.GetStream().ReadAsync(tempArray, 0, tempArray.Length, _loopCts.Token);

                    if (length == 0)
                    {
                        // The remote side closed the connection.
                        InvokeTransmittingFailed();
                        break;
                    }

                    tempList.AddRange(tempArray.Take(length));

                    while (tempList.Count >= 3)
                    {
                        var start = tempList.IndexOf(0x02);

                        if (start == -1)
                        {
                            break;
                        }

                        if (tempList.Count - start < 4)
                        {
                            break;
                        }

                        var packet = tempList.Skip(start).ToArray();
                        var key = packet[1];
                        var payloadLength = BitConverter.ToUInt16(packet, 2);
                        // packet length =
                        // start token (1)
                        // + message id (1)
                        // + payload length (2)
                        // + payload (payloadLength)
                        // + checksum (1)
                        var packetLength = 1 + 1 + 2 + payloadLength + 1;

                        // The end token sits at index packetLength, so packet must hold
                        // packetLength + 1 bytes; with payloadLength 2 that is 8 bytes, and a
                        // shorter packet waits for more data.
                        if (packet.Length <= packetLength)
                        {
                            break;
                        }

                        if (packet[packetLength] != 0x03)
                        {
                            // A missing end token discards the whole buffer, including any later
                            // bytes.
                            tempList.Clear();
                            break;
                        }

                        RemoveTimer((MessageId)key);
                        InvokeMessageReceived(ResponseMessage.Create((MessageId)key, packet.Skip(4).Take(payloadLength).ToArray()));
                        // Removes everything up to the checksum; the end token stays at the front
                        // and is passed over by the next search for 0x02.
                        tempList.RemoveRange(0, packetLength + start);
                    }

                    // Timer checks run once per pass, together with a 1 ms delay, and only after a
                    // read has returned.
                    await Task.WhenAll(TimerLoopsAsync(), Task.Delay(1));
                }
            }
            catch (ObjectDisposedException)
            {
                // ignore
            }
            catch (OperationCanceledException)
            {
                // ignore
            }
            catch (Exception ex)
            {
                InvokeTransmittingFailed();
            }
        }
    }
}
