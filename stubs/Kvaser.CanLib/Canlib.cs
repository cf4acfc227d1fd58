// Stand-in for Kvaser CANlib's .NET wrapper (Kvaser.CanLib.Canlib): the members the driver calls, working on
// virtual channels that share one in-process loopback bus; a frame written on one handle reaches every other
// handle that is on bus with the same bit rate.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Kvaser.CanLib
{
    public static class Canlib
    {
        public enum canStatus
        {
            canOK = 0,
            canERR_PARAM = -1,
            canERR_NOMSG = -2,
            canERR_NOTFOUND = -3,
            canERR_NOCHANNELS = -5,
            canERR_NOTINITIALIZED = -8,
            canERR_INVHANDLE = -10,
            canERR_TXBUFOFL = -13,
            canERR_NOT_IMPLEMENTED = -32,
        }

        public const int canBITRATE_1M = -1;
        public const int canBITRATE_500K = -2;
        public const int canBITRATE_250K = -3;
        public const int canBITRATE_125K = -4;
        public const int canBITRATE_100K = -5;
        public const int canBITRATE_62K = -6;
        public const int canBITRATE_50K = -7;
        public const int canBITRATE_83K = -8;
        public const int canBITRATE_10K = -9;

        public const int canFD_BITRATE_500K_80P = -1000;
        public const int canFD_BITRATE_1M_80P = -1001;
        public const int canFD_BITRATE_2M_80P = -1002;
        public const int canFD_BITRATE_4M_80P = -1003;
        public const int canFD_BITRATE_8M_60P = -1004;

        public const int canOPEN_ACCEPT_VIRTUAL = 0x0020;
        public const int canOPEN_CAN_FD = 0x0400;
        public const int canOPEN_CAN_FD_NONISO = 0x0800;

        public const int canDRIVER_NORMAL = 4;
        public const int canDRIVER_SILENT = 1;

        public const int canMSG_RTR = 0x0001;
        public const int canMSG_STD = 0x0002;
        public const int canMSG_EXT = 0x0004;
        public const int canMSG_WAKEUP = 0x0008;
        public const int canMSG_ERROR_FRAME = 0x0020;
        public const int canFDMSG_FDF = 0x010000;
        public const int canFDMSG_BRS = 0x020000;
        public const int canFDMSG_ESI = 0x040000;

        public const int canIOCTL_SET_TIMER_SCALE = 6;
        public const int canIOCTL_SET_LOCAL_TXECHO = 32;
        public const int canIOCTL_SET_USB_THROTTLE = 39;

        public const int canCHANNELDATA_CARD_SERIAL_NO = 7;
        public const int canCHANNELDATA_CHANNEL_NAME = 13;

        /// <summary>Number of virtual channels on the bus.</summary>
        public const int VirtualChannelCount = 2;
        private const long VirtualSerialNumber = 10000;

        private class Handle
        {
            public int Channel;
            public int Flags;
            public bool BusOn;
            public bool Silent;
            public bool LocalTxEcho = true;
            public int BitRate = canBITRATE_500K;
            public int FdBitRate;
            public long TimerScale = 1000;
            public BlockingCollection<(int id, byte[] data, int dlc, int flags, long ticks)> Queue =
                new BlockingCollection<(int, byte[], int, int, long)>();
        }

        private static readonly object busLock = new object();
        private static readonly Dictionary<int, Handle> handles = new Dictionary<int, Handle>();
        private static int nextHandle;
        private static bool initialized;
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public static void canInitializeLibrary()
        {
            lock (busLock) initialized = true;
        }

        public static canStatus canUnloadLibrary()
        {
            lock (busLock)
            {
                handles.Clear();
                initialized = false;
            }
            return canStatus.canOK;
        }

        public static canStatus canGetNumberOfChannels(out int channelCount)
        {
            lock (busLock)
            {
                channelCount = initialized ? VirtualChannelCount : 0;
                return initialized ? canStatus.canOK : canStatus.canERR_NOTINITIALIZED;
            }
        }

        public static canStatus canGetChannelData(int channel, int item, out object buffer)
        {
            buffer = null;
            if (channel < 0 || channel >= VirtualChannelCount) return canStatus.canERR_NOTFOUND;
            switch (item)
            {
                case canCHANNELDATA_CHANNEL_NAME: buffer = $"Kvaser Virtual CAN Driver (channel {channel})"; return canStatus.canOK;
                case canCHANNELDATA_CARD_SERIAL_NO: buffer = VirtualSerialNumber; return canStatus.canOK;
                default: return canStatus.canERR_NOT_IMPLEMENTED;
            }
        }

        public static int canOpenChannel(int channel, int flags)
        {
            lock (busLock)
            {
                if (!initialized) return (int)canStatus.canERR_NOTINITIALIZED;
                if (channel < 0 || channel >= VirtualChannelCount) return (int)canStatus.canERR_NOTFOUND;
                if ((flags & canOPEN_ACCEPT_VIRTUAL) == 0) return (int)canStatus.canERR_NOTFOUND;
                int h = nextHandle++;
                handles[h] = new Handle { Channel = channel, Flags = flags };
                return h;
            }
        }

        private static canStatus With(int handle, Func<Handle, canStatus> action)
        {
            lock (busLock)
            {
                return handles.TryGetValue(handle, out var h) ? action(h) : canStatus.canERR_INVHANDLE;
            }
        }

        public static canStatus canClose(int handle)
        {
            lock (busLock)
            {
                if (!handles.TryGetValue(handle, out var h)) return canStatus.canERR_INVHANDLE;
                h.BusOn = false;
                handles.Remove(handle);
                return canStatus.canOK;
            }
        }

        public static canStatus canSetBusOutputControl(int handle, int drivertype) =>
            With(handle, h => { h.Silent = drivertype == canDRIVER_SILENT; return canStatus.canOK; });

        public static canStatus canSetBusParams(int handle, int freq, int tseg1, int tseg2, int sjw, int noSamp) =>
            With(handle, h =>
            {
                if (freq == 0) return canStatus.canERR_PARAM;
                h.BitRate = freq;
                return canStatus.canOK;
            });

        public static canStatus canSetBusParamsFd(int handle, int freq_brs, int tseg1_brs, int tseg2_brs, int sjw_brs) =>
            With(handle, h =>
            {
                if ((h.Flags & (canOPEN_CAN_FD | canOPEN_CAN_FD_NONISO)) == 0 || freq_brs == 0) return canStatus.canERR_PARAM;
                h.FdBitRate = freq_brs;
                return canStatus.canOK;
            });

        public static canStatus canBusOn(int handle) => With(handle, h => { h.BusOn = true; return canStatus.canOK; });

        public static canStatus canBusOff(int handle) => With(handle, h => { h.BusOn = false; return canStatus.canOK; });

        public static canStatus canIoCtl(int handle, int func, ref object buffer)
        {
            object value = buffer;
            return With(handle, h =>
            {
                switch (func)
                {
                    case canIOCTL_SET_LOCAL_TXECHO: h.LocalTxEcho = Convert.ToUInt32(value) != 0; return canStatus.canOK;
                    case canIOCTL_SET_TIMER_SCALE: h.TimerScale = Math.Max(1, Convert.ToUInt32(value)); return canStatus.canOK;
                    case canIOCTL_SET_USB_THROTTLE: return canStatus.canOK;
                    default: return canStatus.canERR_NOT_IMPLEMENTED;
                }
            });
        }

        public static canStatus canWrite(int handle, int id, byte[] msg, int dlc, int flag)
        {
            lock (busLock)
            {
                if (!handles.TryGetValue(handle, out var sender)) return canStatus.canERR_INVHANDLE;
                if (!sender.BusOn || sender.Silent) return canStatus.canERR_PARAM;
                bool fd = (flag & canFDMSG_FDF) != 0;
                if (fd && (sender.Flags & (canOPEN_CAN_FD | canOPEN_CAN_FD_NONISO)) == 0) return canStatus.canERR_PARAM;
                if (dlc < 0 || dlc > (fd ? 64 : 8) || dlc > msg.Length) return canStatus.canERR_PARAM;
                var data = new byte[dlc];
                Array.Copy(msg, data, dlc);
                long ticks = clock.ElapsedTicks;
                foreach (var kv in handles.Where(k => k.Key != handle))
                {
                    var h = kv.Value;
                    if (!h.BusOn || h.BitRate != sender.BitRate) continue;
                    if (h.Channel == sender.Channel && !h.LocalTxEcho) continue;
                    if (fd && (h.Flags & (canOPEN_CAN_FD | canOPEN_CAN_FD_NONISO)) == 0) continue;
                    h.Queue.Add((id, data, dlc, flag, ticks));
                }
                return canStatus.canOK;
            }
        }

        public static canStatus canWriteSync(int handle, long timeout) =>
            With(handle, h => h.BusOn ? canStatus.canOK : canStatus.canERR_PARAM);

        public static canStatus canReadWait(int handle, out int id, byte[] msg, out int dlc, out int flag, out long time, long timeout)
        {
            id = 0; dlc = 0; flag = 0; time = 0;
            Handle h;
            lock (busLock)
            {
                if (!handles.TryGetValue(handle, out h)) return canStatus.canERR_INVHANDLE;
            }
            if (!h.Queue.TryTake(out var frame, (int)Math.Min(int.MaxValue, timeout))) return canStatus.canERR_NOMSG;
            id = frame.id;
            dlc = frame.dlc;
            flag = frame.flags;
            Array.Copy(frame.data, msg, Math.Min(frame.dlc, msg.Length));
            // Timer scale gives the timestamp unit in microseconds (1000 = milliseconds).
            time = (long)(frame.ticks * (1_000_000.0 / Stopwatch.Frequency) / h.TimerScale);
            return canStatus.canOK;
        }

        public static canStatus canGetErrorText(canStatus err, out string buf_str)
        {
            switch (err)
            {
                case canStatus.canOK: buf_str = "No error"; break;
                case canStatus.canERR_PARAM: buf_str = "Error in parameter"; break;
                case canStatus.canERR_NOMSG: buf_str = "No messages available"; break;
                case canStatus.canERR_NOTFOUND: buf_str = "Specified device not found"; break;
                case canStatus.canERR_NOTINITIALIZED: buf_str = "Library not initialized"; break;
                case canStatus.canERR_INVHANDLE: buf_str = "Handle is invalid"; break;
                default: buf_str = $"Error {(int)err}"; break;
            }
            return canStatus.canOK;
        }
    }
}
