/*
 * Drives one Kvaser CAN or CAN FD channel through Canlib using two handles on the same channel: a
 * write handle opened by Open and put on the bus by Connect, and a read handle that a background
 * listener thread opens for itself once Connect starts it. Calls run in the order Create, optional
 * Configuration change, Open, Connect, transmits, then Disconnect and Close. Connect blocks until
 * the listener signals _receiveReady; after that each received frame is raised through
 * FrameReceived and each failed read not listed in IgnoredReadErrors through ReadError. Disconnect
 * stops the listener by cancelling its token, joining it and aborting it if needed.
 */
using TorvoTo.InterfaceDrivers.Common;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TorvoTo.InterfaceDrivers.Kvaser
{
    public class KvaserCanInterface : IInterface
    {
        /// <summary>
        /// Replaced by a fresh thread on every StartListener call; the thread built in the
        /// constructor is never started, and an unstarted thread reports IsAlive false, so
        /// TerminateListener returns early on it.
        /// </summary>
        private Thread _listener;

        private static readonly Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Factory for creating instance of Kvaser interface.
        /// </summary>
        public static KvaserInterfaceFactory Factory = new KvaserInterfaceFactory();

        /// <summary>
        /// Kvaser handle.
        /// </summary>
        private int __readHandle;
        /// <summary>
        /// Holds -1 while closed; Open, Connect and Close treat any negative value as not open, and
        /// Listener refuses to run without it.
        /// </summary>
        private int _writeHandle;

        /// <summary>
        /// Task cancellation variables.
        /// </summary>
        private CancellationTokenSource listenerCancelationTokenSource;
        /// <summary>
        /// Copied from the token source so the listener loop can poll it; StartListener replaces
        /// both together because a source cancelled by an earlier stop would otherwise end the next
        /// loop at once.
        /// </summary>
        private CancellationToken listenerCancelationToken;

        /// <summary>
        /// Event fired each time frame is received on a interface.
        /// </summary>
        public event FrameReceivedDelegate FrameReceived;

        /// <summary>
        /// Interface configuration.
        /// </summary>
        private InterfaceConfigBase _Configuration;

        /// <summary>
        /// Reset events used for recieve and transmit.
        /// </summary>
        private readonly EventWaitHandle _receiveReady;
        private readonly EventWaitHandle _TxSyncEvent;
        private readonly EventWaitHandle _BusOffEvent;

        /// <summary>
        /// ReadError event, it is invoked when reading a frame fails with a status that is not listed in IgnoredReadErrors.
        /// </summary>
        public Action<InterfaceError> ReadError;
        private int readStatus;


        /// <summary>
        /// Is interface connected to network.
        /// </summary>
        public bool IsConnected { get; private set; }
        /// <summary>
        /// Name of the interface.
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// Channel id.
        /// </summary>
        public int ChannelID { get; private set; }

        /// <summary>
        /// Serial number.
        /// </summary>
        public long SerialNumber { get; private set; }

        /// <summary>
        /// Interface configuration.
        /// </summary>
        public InterfaceConfigBase Configuration
        {
            get => _Configuration;
            set
            {
                // Refused while connected because bus parameters are applied from the
                // configuration during Connect and the listener reads it when opening its handle.
                if (IsConnected)
                {
                    throw new KvaserException("Can't change configuration while connected.", this);
                }
                else
                {
                    _Configuration = value;
                }
            }
        }
        public KvaserSystemConfig SystemConfiguration { get; set; }

        public List<InterfaceError> IgnoredReadErrors { get; set; }
        /// <summary>
        /// Typed view of the shared configuration field; the as cast yields null when the stored
        /// object is not a CanInterfaceConfig.
        /// </summary>
        private CanInterfaceConfig _canInterfaceConfig
        {
            get => _Configuration as CanInterfaceConfig;
            set { _Configuration = value; }
        }
        /// <summary>
        /// Non-null exactly when the configuration is a CanFDInterfaceConfig; Open, Connect and
        /// Listener test that same condition before reading FD settings.
        /// </summary>
        private CanFDInterfaceConfig _canFDInterfaceConfig
        {
            get => _Configuration as CanFDInterfaceConfig;
            set { _Configuration = value; }
        }


        public bool IsOpen { get; private set; }

        /// <summary>
        /// Set by TerminateListener before it cancels and read by Listener once its loop ends; it
        /// keeps its value until the next TerminateListener call.
        /// </summary>
        bool forcedTermination;

        /// <summary>
        /// Creating instance of Kvaser can interface
        /// </summary>
        /// <param name="name">Name of the interface</param>
        /// <param name="id">Channel id</param>
        /// <param name="serialNumber">Serial number of the kvaser interface</param>
        /// <returns>Instance of Kvaser communications interface <see cref="KvaserCanInterface"/></returns>
        public static KvaserCanInterface Create(string name, int id, long serialNumber)
        {
            // Accepts ids from 0 up to one below KvaserInterfaceFactory.NumberOfChannels; with two
            // channels, 0 and 1 succeed while 2 or -1 throw.
            if (id < KvaserInterfaceFactory.NumberOfChannels && id >= 0)
            {
                return new KvaserCanInterface(name, id, serialNumber);
            }
            else
                throw new KvaserException($"Can't create interface. Inavlid channael id: {id}.");
        }
        private KvaserCanInterface(string name, int index, long serialNumber)
        {
            // Canlib is initialized by every instance before any handle is opened.
            global::Kvaser.CanLib.Canlib.canInitializeLibrary();
            Name = name;
            ChannelID = index;
            SerialNumber = serialNumber;
            IgnoredReadErrors = new List<InterfaceError>();
            // Defaults to a classic CAN configuration; an FD configuration has to be assigned
            // before Open to get an FD channel.
            _Configuration = new CanInterfaceConfig();
            // Auto-reset, so the single Set from a listener releases exactly one wait in Connect.
            _receiveReady = new EventWaitHandle(false, EventResetMode.AutoReset);
            listenerCancelationTokenSource = new CancellationTokenSource();
            listenerCancelationToken = listenerCancelationTokenSource.Token;
            _listener = new Thread(Listener) { IsBackground = true };
            _TxSyncEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            __readHandle = -1;
            _writeHandle = -1;
            _BusOffEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            SystemConfiguration = new KvaserSystemConfig();
        }

        /// <summary>
        /// Maps a bit rate in bit/s to Canlib's predefined bitrate constant; any value not listed
        /// is returned unchanged, so 83333, for instance, is passed on as 83333 because only 83000
        /// matches the 83K constant.
        /// </summary>
        public int TranslateBaudRateToKvaserEnum(int bitrate)
        {

            switch (bitrate)
            {
                case 10000:
                    return global::Kvaser.CanLib.Canlib.canBITRATE_10K;              // 10kHz
                case 83000:
                    return global::Kvaser.CanLib.Canlib.canBITRATE_83K;               // 83.3kHz * 
                case 62000:
                    return global::Kvaser.CanLib.Canlib.canBITRATE_62K;               // 62kHz *
                case 100000:
                    return global::Kvaser.CanLib.Canlib.canBITRATE_100K;             // 100kHz
                case 125000:
                    return global::Kvaser.CanLib.Canlib.canBITRATE_125K;             // 125kHz
                case 250000:
                    return global::Kvaser.CanLib.Canlib.canBITRATE_250K;             // 250kHz
                case 500000:
                    return global::Kvaser.CanLib.Canlib.canBITRATE_500K;             // 500kHz
                case 1000000:
                    return global::Kvaser.CanLib.Canlib.canBITRATE_1M;               // 1000kHz
                default:
                    return bitrate;
            }
        }
        /// <summary>
        /// Same idea for the FD data phase: 500 kbit/s up to 8 Mbit/s map to Canlib FD constants,
        /// anything else passes through unchanged.
        /// </summary>
        public int TranslateFdBaudRateToKvaserEnum(int bitrate)
        {
            switch (bitrate)
            {
                case 500000:
                    return global::Kvaser.CanLib.Canlib.canFD_BITRATE_500K_80P;
                case 1000000:
                    return global::Kvaser.CanLib.Canlib.canFD_BITRATE_1M_80P;
                case 2000000:
                    return global::Kvaser.CanLib.Canlib.canFD_BITRATE_2M_80P;
                case 4000000:
                    return global::Kvaser.CanLib.Canlib.canFD_BITRATE_4M_80P;
                case 8000000:
                    return global::Kvaser.CanLib.Canlib.canFD_BITRATE_8M_60P;
                default:
                    return bitrate;
            }
        }

        /// <summary>
        /// Open interface.
        /// </summary>
        public InterfaceResult Open()
        {
            logger.Info("Interface: "+this.ToString()+"(Trying to open)");

            // A non-negative write handle means Open already succeeded, which the else branch
            // reports as AlreadyOpen.
            if (_writeHandle < 0)
            {
                // Virtual channels are accepted, and an FD configuration adds the ISO or non-ISO
                // FD open flag according to FDType; Canlib returns a negative status instead of a
                // handle on failure.
                _writeHandle = global::Kvaser.CanLib.Canlib.canOpenChannel(ChannelID, (Configuration is CanFDInterfaceConfig)
                    ? global::Kvaser.CanLib.Canlib.canOPEN_ACCEPT_VIRTUAL | (_canFDInterfaceConfig.FDType == FDType.ISO ? global::Kvaser.CanLib.Canlib.canOPEN_CAN_FD : global::Kvaser.CanLib.Canlib.canOPEN_CAN_FD_NONISO)
                    : global::Kvaser.CanLib.Canlib.canOPEN_ACCEPT_VIRTUAL);

                if (_writeHandle < 0)
                {
                    logger.Debug($"Interface: {this.ToString()} Open failed when trying to obtain handle");
                    return InterfaceResult.Error;
                }

                if (Configuration.SilentMode)
                {
                    global::Kvaser.CanLib.Canlib.canStatus handleStatus = global::Kvaser.CanLib.Canlib.canSetBusOutputControl(_writeHandle, global::Kvaser.CanLib.Canlib.canDRIVER_SILENT);

                    // Canlib error statuses are negative, so a value below canOK means failure.
                    if (handleStatus < global::Kvaser.CanLib.Canlib.canStatus.canOK)
                    {
                        // The handle is closed and reset to -1 so the interface is back in the
                        // not-open state and Open can be tried again.
                        global::Kvaser.CanLib.Canlib.canClose(_writeHandle);
                        _writeHandle = -1;

                        logger.Error($"Interface: {this.ToString()} Open failed when trying to set SilentMode");
                        return handleStatus.ResultTranslator();
                    }
                }
            }
            else
            {

                logger.Error($"Interface: {this.ToString()} Open failed InterfaceResult: {InterfaceResult.AlreadyOpen}");
                return InterfaceResult.AlreadyOpen;
            }
            IsOpen = true;
            logger.Info("Interface: " + this.ToString() + "(Opened)");
            return InterfaceResult.Ok;
        }

        /// <summary>
        /// Connect to CanBus.
        /// </summary>
        /// <returns>Interface result</returns>
        public InterfaceResult Connect()
        {
            logger.Info("Interface: "+this.ToString() +"(Trying to connect)");
            if (_writeHandle >= 0)
            {
                // Nominal bit rate and bit timing come from the classic configuration part and are
                // applied to the write handle only; the listener's read handle does not set them
                // itself.
                global::Kvaser.CanLib.Canlib.canStatus handleStatus = global::Kvaser.CanLib.Canlib.canSetBusParams(_writeHandle, TranslateBaudRateToKvaserEnum(_canInterfaceConfig.BaudRate), _canInterfaceConfig.Tseg1, _canInterfaceConfig.Tseg2, _canInterfaceConfig.SynchronizationJumpWidth, _canInterfaceConfig.NoSamp);

                if (handleStatus < global::Kvaser.CanLib.Canlib.canStatus.canOK)
                {
                    logger.Error($"Interface: {this.ToString()} Connect failed when setting can parameters ({handleStatus})");
                    return handleStatus.ResultTranslator();
                }

                // The USB throttle is applied only when SystemConfiguration is set and the value
                // is zero or more, since a null SystemConfiguration makes the lifted comparison
                // false; a failure here is logged but does not stop Connect.
                if (this.SystemConfiguration?.UsbThrottle >= 0)
                {
                    // Boxed as uint because canIoCtl takes its parameter by ref as an object.
                    object p = (uint)this.SystemConfiguration.UsbThrottle;

                    handleStatus = global::Kvaser.CanLib.Canlib.canIoCtl(_writeHandle, global::Kvaser.CanLib.Canlib.canIOCTL_SET_USB_THROTTLE, ref p);
                    if (handleStatus < global::Kvaser.CanLib.Canlib.canStatus.canOK)
                    {
                        logger.Error($"Interface: {this.ToString()} canIoCtl-USB Throttle ({handleStatus})");
                    }
                }

                // Data-phase bit rate and timing are set only for an FD configuration, after the
                // nominal parameters.
                if (Configuration as CanFDInterfaceConfig != null)
                {
                    handleStatus = global::Kvaser.CanLib.Canlib.canSetBusParamsFd(_writeHandle, TranslateFdBaudRateToKvaserEnum(_canFDInterfaceConfig.DataPhaseBaudRate), _canFDInterfaceConfig.Tseg1_FD, _canFDInterfaceConfig.Tseg2_FD, _canFDInterfaceConfig.SynchronizationJumpWidth_FD);
                    if (handleStatus < global::Kvaser.CanLib.Canlib.canStatus.canOK)
                    {
                        logger.Error($"Interface: {this.ToString()} Connect failed when setting can fd parameters ({handleStatus})");
                        return handleStatus.ResultTranslator();
                    }
                }

                // The write handle goes on the bus only after all parameters have been applied.
                handleStatus = global::Kvaser.CanLib.Canlib.canBusOn(_writeHandle);

                if (handleStatus < global::Kvaser.CanLib.Canlib.canStatus.canOK)
                {
                    logger.Error($"Connecting to bus failed. {handleStatus}");
                    return handleStatus.ResultTranslator();
                }

                // Set before the listener starts because Listener checks IsConnected on entry and
                // would otherwise cancel itself and throw.
                IsConnected = true;

                try
                {
                    // A ThreadStateException from starting the thread is rethrown as
                    // KvaserException.
                    StartListener();
                }
                catch (ThreadStateException)
                {
                    throw new KvaserException("Failed to start listener thread.");
                }

                readStatus = 0;
                // Blocks until Listener has opened and bused on its own read handle, so frames are
                // not missed right after Connect returns. If Listener ends before signalling,
                // the bus is taken off and an error is returned.
                bool ready;
                // Polls in 50 ms slices, so the wait ends either on the listener's signal or once
                // its thread has died, for example after failing to open or bus on the read
                // handle.
                while (!(ready = _receiveReady.WaitOne(50)) && _listener.IsAlive) { }
                // The final zero-timeout check catches a Set that landed after a 50 ms wait timed
                // out but before IsAlive turned false; on the failure path the write handle stays
                // open, so Connect can be called again without Open.
                if (!ready && !_receiveReady.WaitOne(0))
                {
                    global::Kvaser.CanLib.Canlib.canBusOff(_writeHandle);
                    IsConnected = false;
                    logger.Error($"Interface: {this.ToString()} Connect failed when starting listener");
                    return InterfaceResult.Error;
                }
                // Clears any leftover signal so a later Connect waits for its own listener.
                _receiveReady.Reset();
            }
            else
            {
                logger.Error<KvaserCanInterface>("Interface.", this);
                return InterfaceResult.NotOpen;
            }
            logger.Info("Interface: "+this.ToString() +"(Connected)");

            return InterfaceResult.Ok;
        }

        /// <summary>
        /// Disconnect from network.
        /// </summary>
        /// <returns>Interface result</returns>
        public InterfaceResult Disconnect()
        {
            logger.Info("Interface: "+this.ToString() +"(Trying to disconnect)");
            if (IsConnected == false)
            {
                logger.Error<KvaserCanInterface>("Not connected.(While trying to disconnect.)", this);
                return InterfaceResult.NotConnected;
            }

            // The listener is stopped first so its read handle is off the bus and closed before
            // the write handle goes off; the listener also clears IsConnected when it ends.
            TerminateListener();
            global::Kvaser.CanLib.Canlib.canStatus disconnectStatus = global::Kvaser.CanLib.Canlib.canBusOff(_writeHandle);
            // A failed bus off is only logged; Disconnect still reports Ok and marks the interface
            // disconnected.
            if (disconnectStatus < global::Kvaser.CanLib.Canlib.canStatus.canOK)
            {
                logger.Info($"Interface: {this.ToString()} Disconecting failed. {disconnectStatus}");
            }

            IsConnected = false;
            logger.Info("Interface: "+this.ToString() +"(Disconnected)");
            return InterfaceResult.Ok;
        }

        /// <summary>
        /// Close connection with interface.
        /// </summary>
        /// <returns>Interface result</returns>
        public InterfaceResult Close()
        {
            logger.Info("Interface: "+this.ToString()+"(Trying to close)");
            // Only the write handle is checked here, not IsConnected.
            if (_writeHandle < 0)
            {
                logger.Error("Connection is not opened.");
                return InterfaceResult.NotOpened;
            }

            global::Kvaser.CanLib.Canlib.canStatus closeStatus = global::Kvaser.CanLib.Canlib.canClose(_writeHandle);
            // On failure the handle value is kept, so the interface stays open and Close can be
            // retried.
            if (closeStatus < global::Kvaser.CanLib.Canlib.canStatus.canOK)
            {
                logger.Error($"Can't close connection. {closeStatus}");
                return closeStatus.ResultTranslator();
            }

            _writeHandle = -1;
            IsOpen = false;
            logger.Info("Interface: "+this.ToString()+"(Closed)");
            return InterfaceResult.Ok;
        }

        /// <summary>
        /// Transmit sync.
        /// </summary>
        /// <returns>Interface result</returns>
        public InterfaceResult TransmitWriteSync()
        {
            // Blocks up to WriteTimeout from the classic configuration until frames queued on the
            // write handle are sent; through ResultTranslator only canOK gives Ok and canERR_NOMSG
            // gives Timeout.
            global::Kvaser.CanLib.Canlib.canStatus writeSyncStatus = global::Kvaser.CanLib.Canlib.canWriteSync(_writeHandle, _canInterfaceConfig.WriteTimeout);

            if (writeSyncStatus < global::Kvaser.CanLib.Canlib.canStatus.canOK)
            {
                string msg;
                global::Kvaser.CanLib.Canlib.canGetErrorText(writeSyncStatus, out msg);
                logger.Error("canWriteSync(): " + msg);
            }

            return writeSyncStatus.ResultTranslator();
        }

        /// <summary>
        /// Transmit frame
        /// </summary>
        /// <param name="frame">Frame that will be transmited</param>
        /// <param name="ignoreWriteSync">Ignore sync during write <see cref="KvaserCanInterface.TransmitWriteSync"/></param>
        /// <returns>Interface result</returns>
        public InterfaceResult TransmitFrame(FrameBase frame, bool ignoreWriteSync = false)
        {
            // Flags follow the frame's runtime type: a CanFDFrame always carries FDF, and anything
            // else is treated as a classic CanFrame; identifier, data and FrameLength are passed
            // to canWrite as they are.
            global::Kvaser.CanLib.Canlib.canStatus writeFrameStatus = global::Kvaser.CanLib.Canlib.canWrite(_writeHandle, frame.Identifier, frame.Data, frame.FrameLength, (frame is CanFDFrame) ? (frame as CanFDFrame).GetKvaserFlags() : (frame as CanFrame).GetKvaserFlags());

            // A failed write throws instead of returning a result, with Canlib's error text in the
            // message.
            if (writeFrameStatus < global::Kvaser.CanLib.Canlib.canStatus.canOK)
            {
                string msg;
                global::Kvaser.CanLib.Canlib.canGetErrorText(writeFrameStatus, out msg);
                throw new KvaserException("(Write failed: " + msg +")");
            }

            // By default each transmit waits for completion; passing true queues the frame, so a
            // burst can be written and then flushed with one TransmitWriteSync call.
            if (ignoreWriteSync == false)
            {
                return TransmitWriteSync();
            }
            else
            {
                return writeFrameStatus.ResultTranslator();
            }
        }

        /// <summary>
        /// Listening loop
        /// </summary>
        private void Listener()
        {
            // Runs on the thread from StartListener and proceeds only after Connect has opened the
            // write handle and set IsConnected; the else branch handles any other state.
            if (_writeHandle >= 0 && IsConnected)
            {
                logger.Info("Interface: "+this.ToString()+"(Start listening)");

                // The read handle is opened with the same flags as the write handle in Open, so
                // both use the same frame format.
                __readHandle = global::Kvaser.CanLib.Canlib.canOpenChannel(ChannelID, (Configuration is CanFDInterfaceConfig)
                    ? global::Kvaser.CanLib.Canlib.canOPEN_ACCEPT_VIRTUAL | (_canFDInterfaceConfig.FDType == FDType.ISO ? global::Kvaser.CanLib.Canlib.canOPEN_CAN_FD : global::Kvaser.CanLib.Canlib.canOPEN_CAN_FD_NONISO)
                    : global::Kvaser.CanLib.Canlib.canOPEN_ACCEPT_VIRTUAL);

                // Throwing here ends the thread before _receiveReady is set; RunListener logs it,
                // and Connect sees a dead thread and fails.
                if (__readHandle < 0)
                {
                    throw new KvaserException("Pooling data failed", this);
                }

                global::Kvaser.CanLib.Canlib.canStatus readStatusCode = global::Kvaser.CanLib.Canlib.canBusOn(__readHandle);
                if (readStatusCode < global::Kvaser.CanLib.Canlib.canStatus.canOK)
                {
                    global::Kvaser.CanLib.Canlib.canClose(__readHandle);
                    __readHandle = -1;
                    throw new KvaserException("Pooling data failed.(Can't connect to bus.)", readStatusCode, this);
                }

                object ioParam;
                // Local TX echo on the read handle is switched off only when TxEcho is false; on
                // failure the handle is taken off the bus and closed before throwing, with a
                // second exception attached as inner when that bus off also fails.
                if (!_canInterfaceConfig.TxEcho)
                {
                    ioParam = (uint)0;
                    readStatusCode = global::Kvaser.CanLib.Canlib.canIoCtl(__readHandle, global::Kvaser.CanLib.Canlib.canIOCTL_SET_LOCAL_TXECHO, ref ioParam);
                    if (readStatusCode < global::Kvaser.CanLib.Canlib.canStatus.canOK)
                    {
                        global::Kvaser.CanLib.Canlib.canStatus busOffStatus = global::Kvaser.CanLib.Canlib.canBusOff(__readHandle);
                        global::Kvaser.CanLib.Canlib.canClose(__readHandle);
                        __readHandle = -1;
                        throw new KvaserException("Setting TX echo off failed.", readStatusCode, this,
                            (busOffStatus >= global::Kvaser.CanLib.Canlib.canStatus.canOK)
                                ? null
                                : new KvaserException("Exception while disconnecting bus on RX channel.", readStatusCode, this));
                    }
                }

                ioParam = (uint)1;
                // The timer scale applies to the timestamps canReadWait returns; its status is not
                // checked.
                global::Kvaser.CanLib.Canlib.canIoCtl(__readHandle, global::Kvaser.CanLib.Canlib.canIOCTL_SET_TIMER_SCALE, ref ioParam);
                // Readiness is signalled only once the read handle is on the bus, so Connect
                // returns only when frames can be received.
                _receiveReady.Set();

                while (!listenerCancelationToken.IsCancellationRequested)
                {
                    try
                    {
                        // 64 bytes holds the largest CAN FD payload, so one buffer fits both frame
                        // kinds.
                        byte[] data = new byte[64];
                        int id, dlc;
                        int flags = 0;
                        long timestamp;

                        // The 50 ms timeout bounds how long a cancellation goes unnoticed; on an
                        // idle bus each timeout returns canERR_NOMSG.
                        global::Kvaser.CanLib.Canlib.canStatus readWaitStatus =
                            global::Kvaser.CanLib.Canlib.canReadWait(__readHandle, out id, data, out dlc, out flags, out timestamp, 50);
                        readStatusCode = readWaitStatus;

                        if (readWaitStatus >= global::Kvaser.CanLib.Canlib.canStatus.canOK)
                        {
                            // Only the first dlc bytes are copied, so each frame gets an array
                            // sized to its payload.
                            byte[] frameData = new byte[dlc];

                            Array.Copy(data, 0, frameData, 0, dlc);

                            FrameBase frame;
                            // The FDF bit decides which frame type is built, and each type then
                            // reads its own flags.
                            if (((Helper.Flags)flags).HasFlag(Helper.Flags.FDF))
                            {
                                frame = new CanFDFrame(id, frameData, timestamp);
                                (frame as CanFDFrame).ResolveKvaserFlags(flags);
                            }
                            else
                            {
                                frame = new CanFrame(id, frameData, timestamp);
                                (frame as CanFrame).ResolveKvaserFlags(flags);
                            }

                            // Handlers run synchronously on the listener thread, so a slow handler
                            // delays the next read.
                            FrameReceived?.Invoke(frame);
                        }
                        else
                        {
                            // Every failure status not in IgnoredReadErrors is raised, including
                            // the idle-bus timeout: with an empty list and no traffic, ReadError
                            // fires about 20 times a second, once per 50 ms wait.
                            if (!IgnoredReadErrors.Contains(readWaitStatus))
                            {
                                ReadError?.Invoke(readWaitStatus);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception in an iteration, including one thrown by a FrameReceived
                        // or ReadError handler, cancels the token, so the loop ends and the read
                        // handle is closed; the exception itself is not passed on.
                        listenerCancelationTokenSource.Cancel();
                    }
                }
                // After a forced stop bus off is skipped and the read handle is only closed.
                if (forcedTermination == false)
                {
                    // After a normal stop the read handle goes off the bus and is closed; a failed
                    // bus off is thrown only after the handle has been closed and reset.
                    global::Kvaser.CanLib.Canlib.canStatus disconnectStatus = global::Kvaser.CanLib.Canlib.canBusOff(__readHandle);
                    global::Kvaser.CanLib.Canlib.canClose(__readHandle);
                    __readHandle = -1;
                    if (disconnectStatus < global::Kvaser.CanLib.Canlib.canStatus.canOK)
                    {
                        throw new KvaserException("Exception while disconnecting bus on RX cahnnel.", disconnectStatus, this);
                    }
                }
                else
                {
                    global::Kvaser.CanLib.Canlib.canClose(__readHandle);
                    __readHandle = -1;
                }
            }
            else
            {
                // Reached when the thread starts without an open, connected write handle: the
                // token is cancelled and the thread throws, which RunListener logs.
                listenerCancelationTokenSource.Cancel();
                __readHandle = -1;
                if (_writeHandle < 0)
                {
                    throw new KvaserException("Connection is not opened.", this);
                }
                if (!IsConnected)
                {
                    throw new KvaserException("Not connected.", this);
                }
            }
            logger.Info("Interface: "+this.ToString()+" (Stoped listening)");
            // The interface is marked disconnected whenever the listener ends normally, whatever
            // stopped it; RunListener does the same when it ends with a KvaserException.
            IsConnected = false;
        }

        /// <summary>
        /// Stop reading. <see cref="KvaserCanInterface.StartListener"/>
        /// </summary>
        public void TerminateListener(bool forced = false)
        {
            // The flag has to be stored before cancelling, because Listener reads it right after
            // its loop ends.
            forcedTermination = forced;
            listenerCancelationTokenSource.Cancel();
            if (_listener.IsAlive==false)
            {
                return;
            }
            // Waits up to two seconds, about forty 50 ms read timeouts, for the loop to notice the
            // cancellation and clean up; only a thread still alive after that is aborted.
            this._listener.Join(TimeSpan.FromSeconds(2));
            if (_listener.IsAlive == false)
            {
                return;
            }
            this._listener.Abort();
        }

        /// <summary>
        /// Start reading thread.
        /// </summary>
        public void StartListener()
        {
            // A new Thread is needed each time because a Thread cannot be started twice, and a new
            // token source because the old one may already be cancelled.
            _listener = new Thread(RunListener) { IsBackground = true };
            listenerCancelationTokenSource = new CancellationTokenSource();
            listenerCancelationToken = listenerCancelationTokenSource.Token;
            _listener.Start();
        }

        private void RunListener()
        {
            try
            {
                // Only KvaserException is caught and logged here, with IsConnected cleared; other
                // exception types propagate out of the thread.
                Listener();
            }
            catch (KvaserException e)
            {
                logger.Error(e, "Interface: " + this.ToString() + " (Listener stopped with error)");
                IsConnected = false;
            }
        }

        /// <summary>
        /// Instance to string.
        /// </summary>
        public override string ToString()
        {
            // Used as the interface label in the log lines of this class.
            return String.Format("Name: {0}, Index: {1}, S/N: {2}", Name, ChannelID, SerialNumber);
        }
    }
}
