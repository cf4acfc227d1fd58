/*
 * Exchanges DeBus frames with a device through a tunnel carried over an MTXP Ethernet connection
 * on port 58554. Open enables the tunnel for a channel through object 0x5BF101. It then starts a
 * loop that polls object 0x5BF102 on a second connection and passes each frame to a converter
 * built over the static collections. Write encodes a frame into 0x5BF102 on the first connection,
 * and SendAndReceive waits a fixed time before taking a reply from ReceivedMessages, matched by
 * command byte only. Replies therefore arrive only while the polling loop runs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brarivik.Protocols.DeBus;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using Brarivik.Protocols.Mtxp.Debus.Debus;
using Brarivik.Protocols.Mtxp.Debus.Model;
using Error = Brarivik.Protocols.Mtxp.Debus.Model.Error;

namespace Brarivik.Protocols.Mtxp.Debus
{
    public sealed class DebusService : IDisposable
    {
        /// <summary>
        /// Milliseconds that SendAndReceive waits after a write when no positive custom delay is
        /// given.
        /// </summary>
        public int ReceiveDelay { get; set; } = 200;
        /// <summary>
        /// Static, so all instances share one counter. Write increments it before use, so the first
        /// frame gets 2, and after 200 it wraps to 0.
        /// </summary>
        private static int _source = 1;
        private static readonly ConcurrentQueue<DeBusMessage> Messages = new ConcurrentQueue<DeBusMessage>();

        /// <summary>
        /// Static and shared. Every instance subscribes to its CollectionChanged, so each one is
        /// notified of messages received by any of them until it is disposed.
        /// </summary>
        private static readonly ObservableCollection<DeBusMessage>
            ReceivedMessages = new ObservableCollection<DeBusMessage>();

        /// <summary>
        /// Used as the sub-index for both objects, but accesses to 0x5BF102 cast it to a byte
        /// first. Channel 300 stays 300 for the tunnel object but becomes 44 for the data object.
        /// </summary>
        private int _channelIndex;
        /// <summary>
        /// Last tunnel state read from the device; CloseTunnel sends the close payload only when it
        /// is true.
        /// </summary>
        private bool _isTunnelOpened;
        /// <summary>
        /// Set by CloseTunnel; it stops this instance's polling loop.
        /// </summary>
        private bool _cancelled;
        private readonly string _ipAddress;
        private readonly IMtxpConnector _sender;
        private readonly DeBusMessageConverter _converter;
        /// <summary>
        /// Receives newly added messages of the shared collection on the thread that raises
        /// CollectionChanged, including messages polled by other instances.
        /// </summary>
        public Action<List<DeBusMessage>> NewMessagesArrivedAction { get; set; }

        /// <summary>
        /// Connects at once. This first connection carries tunnel control and writes, while replies
        /// are read on the separate connection that LookForNewMessages opens.
        /// </summary>
        public DebusService(string ipAddress)
        {
            _ipAddress = ipAddress;
            _sender = MtxpConnector.OpenConnector("type:ETHERNET;address:" + ipAddress + ";port:58554");
            _sender.Connect();
            ReceivedMessages.CollectionChanged += ReceivedMessages_CollectionChanged;
            _converter = new DeBusMessageConverter(Messages, ReceivedMessages);
        }

        private void ReceivedMessages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions carry NewItems, so the Remove and Clear done by SendAndReceive and
            // SendAndReceiveBatch do not invoke the action.
            if (e?.NewItems != null)
            {
                NewMessagesArrivedAction?.Invoke(e.NewItems.OfType<DeBusMessage>().ToList());
            }
        }

        /// <summary>
        /// The tunnel step is awaited but the polling loop is not, so Open returns while the loop
        /// keeps running until CloseTunnel sets _cancelled. Open completes even if the tunnel did
        /// not open; IsTunnelOpened reports the state.
        /// </summary>
        public async Task Open(int channelIndex)
        {
            _channelIndex = channelIndex;
            await OpenTunnel();
            LookForNewMessages().ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the enable payload 1, 0, channel, 0 only when the tunnel is not already open. It
        /// then reads the state again so that _isTunnelOpened reflects the device rather than the
        /// request.
        /// </summary>
        private async Task OpenTunnel()
        {
            _isTunnelOpened = await IsTunnelOpened();
            if (!_isTunnelOpened)
            {
                await _sender.SetObjAsync(0x5BF101, (ushort)_channelIndex, new byte[] { 1, 0, (byte)_channelIndex, 0 });
            }
            _isTunnelOpened = await IsTunnelOpened();
        }

        public async Task<bool> IsTunnelOpened()
        {
            var result = await _sender.GetObjAsync(0x5BF101, (ushort)_channelIndex, (ushort)1);
            // True only when the first byte read is 1; a null or empty result gives false.
            return (int?)result?.FirstOrDefault() == 1;
        }

        private async Task LookForNewMessages()
        {
            // The loop's connection is disposed when the loop ends. _cancelled is checked only
            // between iterations, so one more read can follow CloseTunnel.
            using (var receiver = MtxpConnector.OpenConnector("type:ETHERNET;address:" + _ipAddress + ";port:58554"))
            {
                receiver.Connect();
                while (!_cancelled)
                {
                    await Task.Delay(20);
                    await CheckNewDebusMessages(receiver);
                }
            }
        }

        private async Task CheckNewDebusMessages(IMtxpConnector receiver)
        {
            var result = await receiver.GetObjAsync(0x5BF102, (ushort)(byte)_channelIndex, (ushort)1);
            var rawDeBusMessages = ExtractRawDebusMsg(result);

            foreach (var rawMessage in rawDeBusMessages)
            {
                // The callers search and remove under the same lock on another thread.
                lock (ReceivedMessages)
                    _converter.ReceiveRawData(rawMessage);
            }
        }

        /// <summary>
        /// Splits a block of frames, each preceded by a two-byte little-endian length. Example: 03
        /// 00 AA BB CC 01 00 DD yields AA BB CC, then DD, and stops because fewer than two bytes
        /// remain for another prefix. A length of 0, or of 65534 or more, also stops the loop. A
        /// length running past the block's end yields a shorter chunk.
        /// </summary>
        private static List<byte[]> ExtractRawDebusMsg(byte[] rawMsg)
        {
            List<byte[]> rawDeBusMessages = new List<byte[]>();
            if (rawMsg == null || rawMsg.Length < 2)
            {
                return rawDeBusMessages;
            }

            int length = (rawMsg[0] + rawMsg[1] * 256);
            int offset = 0;
            while (length > 0 && length < 65534)
            {
                // The chunk starts after the prefix and is length bytes long. The next prefix is
                // read at offset + length + 2. Example: prefix 02 00 gives a 2-byte chunk, and the
                // next prefix is read at index 4.
                var rawMessage = rawMsg.Skip(offset + 2).Take(length).ToArray();
                rawDeBusMessages.Add(rawMessage);
                offset = offset + length + 2;
                if (offset + 1 >= rawMsg.Length)
                {
                    break;
                }

                length = (rawMsg[offset] + rawMsg[offset + 1] * 256);
            }

            return rawDeBusMessages;
        }

        /// <summary>
        /// Overwrites the caller's Source and Destination, with Destination always 0x3F, then
        /// stores the encoded frame into the data object. It does not wait for a reply.
        /// </summary>
        public async Task Write(DeBusMessage message)
        {
            _source++;
            if (_source > 200)
                _source = 0;

            message.Source = (byte)_source;
            message.Destination = 0x3F;
            var commandFrame = _converter.EncodeCommandFrame(message);
            await _sender.SetObjAsync(0x5BF102, (ushort)(byte)_channelIndex, commandFrame);
        }

        /// <summary>
        /// Takes the newest received message with the same Command, from any instance, and removes
        /// only that one; older matches stay in the collection. Returns null when nothing matched
        /// after the delay.
        /// </summary>
        private async Task<DeBusMessage> SendAndReceive(DeBusMessage message, int customDelay = -1)
        {
            await Write(message);
            if (customDelay > 0)
            {
                await Task.Delay(customDelay);
            }
            else
            {
                await Task.Delay(ReceiveDelay);
            }

            lock (ReceivedMessages)
            {
                var receivedMessage = ReceivedMessages.LastOrDefault(x => x.Command == message.Command);
                ReceivedMessages.Remove(receivedMessage);
                return receivedMessage;
            }
        }

        /// <summary>
        /// Returns and clears all pending messages only when their count equals batchSize exactly.
        /// Otherwise it returns an empty list and leaves the messages in place, so they pile up
        /// across calls.
        /// </summary>
        private async Task<List<DeBusMessage>> SendAndReceiveBatch(DeBusMessage message, int batchSize, int sendDelay)
        {
            await Write(message);
            await Task.Delay(sendDelay);
            List<DeBusMessage> result = new List<DeBusMessage>();
            lock (ReceivedMessages)
            {
                if (ReceivedMessages.Count != batchSize)
                    return result;
                result = ReceivedMessages.ToList();
                ReceivedMessages.Clear();
            }
            return result;
        }

        public async Task<byte[]> GetBytes(DeBusMessage message)
        {
            var response = await SendAndReceive(message);
            // An empty array stands for both no reply and a reply without data.
            return response?.Data ?? new byte[0];
        }

        private void CloseTunnel()
        {
            // Set before the close write so the polling loop stops at its next check. The close
            // payload differs from the enable payload only in its first byte.
            _cancelled = true;
            if (_isTunnelOpened)
            {
                _sender.SetObj(0x5BF101, (ushort)_channelIndex, new byte[] { 0, 0, (byte)_channelIndex, 0 });
            }
        }

        public void Dispose()
        {
            // Closes the tunnel through _sender before disposing it, and unsubscribes so other
            // instances' messages no longer reach this instance's action.
            CloseTunnel();
            ReceivedMessages.CollectionChanged -= ReceivedMessages_CollectionChanged;
            _sender?.Dispose();
        }

        public async Task<DownloadStatus> DownloadFile(string filePath, Action<string> reportStatus = null, Action<int> reportProgress = null)
        {
            // Each file line is one request. The first two are header checks for
            // CheckIfInCorrectMode and the rest are firmware records, so a file needs at least
            // three lines.
            var downloadRequests = ParseDeBusMessages(filePath);

            if (!downloadRequests.Any() || downloadRequests.Count <= 2)
            {
                return DownloadStatus.IllegalFileContent;
            }

            reportStatus?.Invoke("SwitchingToBootloader");
            if (!await SwitchToBootloader())
            {
                return DownloadStatus.UnableToSwitchToBootloader;
            }

            reportProgress?.Invoke(50);

            if (!await CheckIfInCorrectMode(downloadRequests.Take(2).ToArray()).ConfigureAwait(false))
            {
                return DownloadStatus.IllegalFileHeader;
            }

            reportProgress?.Invoke(100);

            var progress = 0;
            reportProgress?.Invoke(0);
            reportStatus?.Invoke("DownloadingFirmware");
            foreach (var request in downloadRequests.Skip(2).ToList())
            {
                // The first 10 requests each wait for their own reply; a missing reply ends the
                // download. Later ones wait 10 ms and are checked only when exactly 1000 messages
                // are pending.
                if (progress < 10)
                {
                    var response = await SendAndReceive(request);
                    var error = response?.ErrorInfo.ErrorCode;
                    // Null means no reply. Of the error codes, only PasswordRequired stops the
                    // download, so any other code lets it continue.
                    if (error == null || error == Error.PasswordRequired)
                    {
                        return DownloadStatus.ErrorDuringDownload;
                    }
                }
                else
                {
                    // The list is empty unless exactly 1000 messages are pending, so
                    // PasswordRequired is seen only on those calls.
                    var batchResponse = await SendAndReceiveBatch(request, 1000, 10);
                    if (batchResponse.Any(x => x.ErrorInfo.ErrorCode == Error.PasswordRequired))
                    {
                        return DownloadStatus.ErrorDuringDownload;
                    }
                }

                progress++;
                // Divides by the total including the two header lines, so the loop never reaches
                // 100. With 1002 lines the last value is 99.8, reported as 99, and the explicit
                // 100 after the loop follows it.
                var newProgress = (100.0 * progress) / downloadRequests.Count;
                if (progress % 100 == 0 || newProgress > 90)
                {
                    reportProgress?.Invoke((int)newProgress);
                }
            }

            reportProgress?.Invoke(100);
            reportProgress?.Invoke(0);
            reportStatus?.Invoke("PowerReset");
            var resetResult = await PowerReset();

            if (resetResult)
            {
                return DownloadStatus.Success;
            }
            else
            {
                return DownloadStatus.PowerResetFailed;
            }
        }

        private async Task<bool> CheckIfInCorrectMode(DeBusMessage[] messages)
        {
            // Because of the post-decrement, the first record is sent up to four times, until its
            // reply carries Error 47 or 52.
            int retries = 3;
            bool result = false;
            do
            {
                var response1 = await SendAndReceive(messages[0]);
                if (response1?.Error == 47 || response1?.Error == 52)
                {
                    result = true;
                }
            } while (retries-- > 0 && !result);

            if (!result)
                return false;

            // The second record is then sent twice, each time with a 5000 ms wait, and both
            // replies must carry Error 47.
            for (int i = 0; i < 2; i++)
            {
                var response = await SendAndReceive(messages[1], 5000);

                if (response?.Error != 47)
                    return false;
            }

            return true;
        }

        private async Task<bool> SwitchToBootloader()
        {
            // Sends Command 1 with data BB BB, up to four times. A reply with Error 0, 47 or 52
            // counts as a successful switch.
            int retries = 3;
            bool result = false;
            do
            {
                var response = await SendAndReceive(new DeBusMessage() { Command = 1, Data = new byte[] { 0xbb, 0xbb } });
                if (response?.Error == 0 || response?.Error == 47 || response?.Error == 52)
                {
                    result = true;
                }
            } while (retries-- > 0 && !result);

            return result;
        }

        /// <summary>
        /// Every line must contain a dash, or the whole file yields no requests. After the dashes
        /// are removed, the first two hex digits are the command and the rest is data: 0A-01-02
        /// gives command 0x0A with data 01 02. Lines whose first two characters are not hex are
        /// skipped, and a line shorter than two characters after stripping throws.
        /// </summary>
        private static List<DeBusMessage> ParseDeBusMessages(string filePath)
        {
            var fileContent = File.ReadAllLines(filePath);
            var messages = new List<DeBusMessage>();
            foreach (var line in fileContent)
            {
                if (!line.Contains("-"))
                {
                    return new List<DeBusMessage>();
                }
                var stripped = line.Replace("-", string.Empty);
                var success = byte.TryParse(stripped.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out byte command);
                if (success)
                {
                    var data = HexStringToByteArray(stripped.Substring(2, stripped.Length - 2));
                    var debusMessage = new DeBusMessage { Command = command, Data = data };
                    messages.Add(debusMessage);
                }
            }

            return messages;
        }

        /// <summary>
        /// Reads hex digit pairs from even positions, in either case: 0A1b gives 0x0A, 0x1B. An
        /// odd-length string throws on its last single digit.
        /// </summary>
        public static byte[] HexStringToByteArray(string hexString, string separator = null)
        {
            var stripped = hexString;
            if (!string.IsNullOrEmpty(separator))
            {
                stripped = stripped.Replace(separator, "");
            }

            return Enumerable.Range(0, stripped.Length)
                 .Where(x => x % 2 == 0)
                 .Select(x => Convert.ToByte(stripped.Substring(x, 2), 16))
                 .ToArray();
        }

        public async Task<byte[]> GetVersionBytes()
        {
            return await GetBytes(new DeBusMessage { Command = 2 });
        }

        public async Task<VersionInfo> GetVersionInfo()
        {
            var versionData = await GetVersionBytes();
            return VersionInfo.FromBytes(versionData);
        }

        public async Task<byte[]> GetStatusBytes()
        {
            // Command 13, the same request that GetReaderStatus decodes.
            return await GetBytes(new DeBusMessage { Command = 13 });
        }

        /// <summary>
        /// Sends Command 1 without data and discards its reply. After a 1000 ms wait it reads the
        /// reader status back.
        /// </summary>
        public async Task<bool> PowerReset()
        {
            await SendAndReceive(new DeBusMessage { Command = 1 });
            await Task.Delay(1000);
            var check = await GetReaderStatus();
            return check != null;
        }

        public async Task<ReaderStatus> GetReaderStatus()
        {
            // A reply under 20 bytes, or no reply, gives a ReaderStatus with default fields.
            var rawStatus = await GetBytes(new DeBusMessage { Command = 13 });
            return ReaderStatus.FromBytes(rawStatus);
        }

        public async Task<byte[]> GetPrefixCustomerIdBytes()
        {
            return await GetBytes(new DeBusMessage { Command = 56 });
        }

        public async Task<byte[]> GetSystemTimeBytes()
        {
            return await GetBytes(new DeBusMessage { Command = 52 });
        }
    }
}
