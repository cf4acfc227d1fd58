/*
 * Drives DeBus traffic over a serial port. Incoming port data is fed into the converter under one
 * lock, and the converter pushes every valid frame into a queue and every valid response also into
 * a response list. A background task drains the queue and raises OnDeBusMessageReceived, while
 * Read, Find and Delete take responses out of the list. Write encodes one request frame and tries
 * the port up to MaxTries times. The same lock serializes port calls, converter use and list
 * access, and Dispose stops the task and disposes the port.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Brarivik.Hardware.ComPort;

namespace Brarivik.Protocols.DeBus
{
    public sealed class DeBusMessageHandling : IDeBusMessageHandling, IDisposable
    {
        #region Definitions



        /// <summary>Define number of write attempts</summary>
        private const int MaxTries = 3;



        #endregion



        #region Events

        /// <summary>
        /// Re-raised from the port's error event, with this handler as the sender and new args
        /// wrapping the same list.
        /// </summary>
        public event EventHandler<ErrorMessagesEventArgs> OnErrorMessageReceived;

        /// <summary>
        /// Raised from the background task, without holding the lock, once for each queued message
        /// of either type.
        /// </summary>
        public event EventHandler<ReceiveDeBusMessageEventArgs> OnDeBusMessageReceived;

        /// <summary>
        /// Raised only after a successful Write, outside the lock.
        /// </summary>
        public event EventHandler<SendDeBusMessageEventArgs> OnDeBusMessageSend;

        #endregion



        #region Private logger

        /// <summary>Define log handling</summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DeBusMessageHandling));

        #endregion



        #region Private members

        /// <summary>
        /// Guards _comPort, _deBusMessageConverter (whose CRC and decode state serve both encoding
        /// and decoding) and _foundResponseMessages.
        /// </summary>
        private readonly object _locker;

        /// <summary>
        /// The converter fills this list with responses. Entries stay until Read, Find or Delete
        /// removes them.
        /// </summary>
        private readonly List<DeBusMessage> _foundResponseMessages;

        private readonly DeBusMessageConverter _deBusMessageConverter;

        private readonly ComPort _comPort;

        /// <summary>
        /// Not used by the timed Find, which keeps its own clock per call.
        /// </summary>
        private readonly Stopwatch _stopWatch;

        /// <summary>
        /// Only Dispose cancels this, which ends the dispatch loop.
        /// </summary>
        private readonly CancellationTokenSource _debusMessageHandlerTaskCancellation;
        #endregion



        #region Constructor and destructor

        public DeBusMessageHandling()
        {
            _stopWatch = new Stopwatch();
            _comPort = new ComPort();
            _locker = new object();

            _debusMessageHandlerTaskCancellation = new CancellationTokenSource();
            _foundResponseMessages = new List<DeBusMessage>();
            var receivedMessages = new ConcurrentQueue<DeBusMessage>();
            // The queue is handed to the converter and captured by the task below, and nothing
            // else holds it.
            _deBusMessageConverter = new DeBusMessageConverter(receivedMessages, _foundResponseMessages);
            _comPort.OnErrorMessageReceived += ReceiveErrorMessages;
            _comPort.OnDataReceived += ReceiveData;

            // The dispatch loop runs until Dispose cancels it and raises the event without holding
            // _locker, so a subscriber may call Read or Write. A throwing subscriber is logged and
            // the loop continues. When the queue is empty, the loop re-checks at once with no
            // pause.
            Task.Run(() =>
            {
                while (!_debusMessageHandlerTaskCancellation.IsCancellationRequested)
                {
                    if (receivedMessages.Count == 0 || !receivedMessages.TryDequeue(out DeBusMessage debusMessage)) continue;
                    try
                    {
                        OnDeBusMessageReceived?.Invoke(this, new ReceiveDeBusMessageEventArgs(debusMessage));
                    }
                    catch (Exception ex)
                    {
                        log.Error("DeBus message handler threw an exception", ex);
                    }
                    // Logs a backlog warning when 100 or more messages are still waiting after a
                    // dispatch.
                    if (receivedMessages.Count >= 100)
                    {
                        log.Warn($"{receivedMessages.Count} messages to process in queue...");
                    }
                }
            });
        }

        private void ReceiveErrorMessages(object sender, ErrorMessagesEventArgs e)
        {
            OnErrorMessageReceived?.Invoke(this, new ErrorMessagesEventArgs(e.ErrorMessagesList));
        }

        /// <summary>
        /// Raw chunks are decoded under the lock, so decoding never interleaves with
        /// EncodeCommandFrame or with Read, Find and Delete on the response list.
        /// </summary>
        private void ReceiveData(object sender, ReceiveDataEventArgs e)
        {
            lock (_locker)
            {
                _deBusMessageConverter.ReceiveRawData(e.ReceiveData);
            }
        }

        #endregion



        #region IDeBusMessageHandling

        /// <see cref="IDeBusMessageHandling.Open" />
        public bool Open()
        {
            lock (_locker)
            {
                log.Debug("Open COM Port");
                return _comPort.Open();
            }
        }

        /// <see cref="IDeBusMessageHandling.Close" />
        public bool Close()
        {
            lock (_locker)
            {
                log.Debug("Close COM Port");
                return _comPort.Close();
            }
        }

        /// <summary>Write raw data array to the com port</summary>
        /// <param name="rawData">Given raw array, which should be written</param>
        /// <returns>True if writing was successful, otherwise false</returns>
        private bool Write(byte[] rawData)
        {
            lock (_locker)
            {
                return _comPort.Write(rawData);
            }
        }

        /// <see cref="IDeBusMessageHandling.Write" />
        public bool Write(DeBusMessage commandDebusMessage)
        {
            var debusWriteSuccessful = false;
            lock (_locker)
            {
                log.Debug($"Writing DeBus message {commandDebusMessage}");
                var writeCounter = 1;
                // Encoded once, so the same bytes are resent on each retry.
                var rawMessage = _deBusMessageConverter.EncodeCommandFrame(commandDebusMessage);
                // Makes up to MaxTries writes and stops at the first one the port reports as
                // successful. With MaxTries at 3, a port that fails twice and then succeeds still
                // gives true.
                while (!debusWriteSuccessful && writeCounter <= MaxTries)
                {
                    if (_comPort.Write(rawMessage))
                    {
                        debusWriteSuccessful = true;
                    }

                    writeCounter++;
                }
            }

            if (debusWriteSuccessful)
            {
                OnDeBusMessageSend?.Invoke(this, new SendDeBusMessageEventArgs(commandDebusMessage));
            }

            return debusWriteSuccessful;
        }

        /// <see cref="IDeBusMessageHandling.SetBaudRate" />
        public bool SetBaudRate(int givenBaudRate)
        {
            lock (_locker)
            {
                log.Debug("Set COM port baudrate");
                return _comPort.SetBaudRate(givenBaudRate);
            }
        }

        /// <see cref="IDeBusMessageHandling.SetComPortName" />
        public bool SetComPortName(string comPortName)
        {
            lock (_locker)
            {
                log.Debug("Set COM port name");
                return _comPort.SetComPortName(comPortName);
            }
        }

        /// <see cref="IDeBusMessageHandling.GetComPortNames" />
        public bool GetComPortNames(ref string[] comPortNames)
        {
            lock (_locker)
            {
                log.Debug("Getting port names");
                return _comPort.GetComPortNames(ref comPortNames);
            }
        }

        /// <see cref="IDeBusMessageHandling.Read" />
        public DeBusMessage Read()
        {
            lock (_locker)
            {
                if (_foundResponseMessages.Count <= 0) return null;
                log.Debug("Reading/Dequeueing DeBus message");
                // Takes the newest response, the last one added, rather than the oldest. Returns
                // null above when nothing is buffered.
                var messageToDeliver = _foundResponseMessages.Last();
                _foundResponseMessages.Remove(messageToDeliver);
                return messageToDeliver;
            }
        }

        /// <see cref="IDeBusMessageHandling.NumberOfBufferedMessages" />
        public int NumberOfBufferedMessages
        {
            get
            {
                lock (_locker)
                {
                    // Counts only responses whose Destination is 0x00, not every buffered
                    // response.
                    return _foundResponseMessages.Count(x => x.Destination == 0x00);
                }
            }
        }

        /// <see cref="IDeBusMessageHandling.Find(byte)" />
        public DeBusMessage Find(byte searchedCommandNumber)
        {
            lock (_locker)
            {
                // Matches the parameter against Destination and takes the earliest such response.
                // The 1000-entry check below only logs.
                var searchedResult = _foundResponseMessages.FindIndex(x => x.Destination == searchedCommandNumber);
                if (searchedResult == -1) return null;
                var messageToDeliver = _foundResponseMessages[searchedResult];
                _foundResponseMessages.RemoveAt(searchedResult);
                if (_foundResponseMessages.Count >= 1000)
                {
                    log.Warn($"{_foundResponseMessages.Count} response messages to process...");

                }
                return messageToDeliver;
            }
        }

        /// <see cref="IDeBusMessageHandling.Find(byte,int)" />
        public DeBusMessage Find(byte searchedCommandNumber, int waitTime)
        {
            DeBusMessage result = null;
            var stopWatch = Stopwatch.StartNew();
            // Polls the non-blocking Find every 10 ms and releases the lock between tries so
            // received data can be added. A waitTime of 0 or less returns null without searching.
            // The sleep also runs after a hit, so a found result returns about 10 ms later.
            while ((result == null) && (stopWatch.ElapsedMilliseconds < waitTime))
            {
                result = Find(searchedCommandNumber);
                Thread.Sleep(10);
            }
            stopWatch.Stop();
            return result;
        }

        /// <see cref="IDeBusMessageHandling.Delete" />
        public bool Delete(byte searchedCommandNumber)
        {
            lock (_locker)
            {
                log.Debug($"Deleting message with command {searchedCommandNumber:x2}");
                var foundMessageToDelete = false;
                // Removes every response whose Destination equals the parameter, rescanning from
                // the start after each removal. Returns true if at least one was removed.
                var searchedResult = _foundResponseMessages.FindIndex(x => x.Destination == searchedCommandNumber);
                while (searchedResult != -1)
                {
                    _foundResponseMessages.RemoveAt(searchedResult);
                    searchedResult = _foundResponseMessages.FindIndex(x => x.Destination == searchedCommandNumber);
                    foundMessageToDelete = true;
                }
                return foundMessageToDelete;
            }
        }

        #endregion



        #region Implementation of IDisposable

        private bool _disposedValue = false;

        private void Dispose(bool disposing)
        {
            // Repeat calls return at once. The dispatch task is only signalled, not awaited, so a
            // delivery already in progress may finish after Dispose returns.
            if (_disposedValue) return;
            if (disposing)
            {
                _debusMessageHandlerTaskCancellation.Cancel();
                _comPort.Dispose();
            }

            _disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

    }
}
