// Links of the JallaFen box stand-in to the host: STX/id/len16 LE/payload/sum8/ETX frames over TCP or a serial
// stream, or CAN frames (message id as first data byte) on the Kvaser stand-in bus; and the box's own CAN channel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Kvaser.CanLib;

namespace JallaFenBox
{
    public static class Framing
    {
        public static byte[] Encode(byte id, byte[] payload)
        {
            var frame = new List<byte> { 0x02, id, (byte)payload.Length, (byte)(payload.Length >> 8) };
            frame.AddRange(payload);
            frame.Add((byte)(id + payload.Length + payload.Sum(b => b)));
            frame.Add(0x03);
            return frame.ToArray();
        }

        /// <summary>Reads frames from a stream until it ends; frames with a bad checksum or end byte are answered with a general error.</summary>
        public static void Pump(Stream stream, BoxDevice box)
        {
            var buffer = new List<byte>();
            var chunk = new byte[512];
            int read;
            while ((read = stream.Read(chunk, 0, chunk.Length)) > 0)
            {
                buffer.AddRange(chunk.Take(read));
                while (true)
                {
                    int start = buffer.IndexOf(0x02);
                    if (start < 0) { buffer.Clear(); break; }
                    if (start > 0) buffer.RemoveRange(0, start);
                    if (buffer.Count < 6) break;
                    int len = buffer[2] | buffer[3] << 8;
                    if (buffer.Count < len + 6) break;
                    byte id = buffer[1];
                    var payload = buffer.Skip(4).Take(len).ToArray();
                    byte sum = buffer[4 + len];
                    byte end = buffer[5 + len];
                    buffer.RemoveRange(0, len + 6);
                    if (end != 0x03) box.Receive(255, new byte[] { 160, id });
                    else if (sum != (byte)(id + len + payload.Sum(b => b))) box.Receive(255, new byte[] { 161, id });
                    else box.Receive(id, payload);
                }
            }
        }
    }

    /// <summary>Serves the box on a TCP port; one host at a time.</summary>
    public class TcpLink : IDisposable
    {
        private readonly TcpListener listener;
        private readonly BoxDevice box;
        private TcpClient client;

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public TcpLink(BoxDevice box, IPAddress address, int port)
        {
            this.box = box;
            listener = new TcpListener(address, port);
            listener.Start();
            box.Output += Write;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var c = listener.AcceptTcpClient();
                    client = c;
                    try { Framing.Pump(c.GetStream(), box); } catch (IOException) { }
                    c.Close();
                }
            }
            catch (Exception) { }
        }

        private void Write(byte id, byte[] payload)
        {
            var frame = Framing.Encode(id, payload);
            try { client?.GetStream().Write(frame, 0, frame.Length); } catch (Exception) { }
        }

        public void Dispose()
        {
            box.Output -= Write;
            listener.Stop();
            client?.Close();
        }
    }

    /// <summary>Serves the box on a serial device (for example one end of a pty pair).</summary>
    public class SerialLink : IDisposable
    {
        private readonly FileStream stream;
        private readonly BoxDevice box;

        public SerialLink(BoxDevice box, string device)
        {
            this.box = box;
            stream = new FileStream(device, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            box.Output += Write;
            new Thread(() => { try { Framing.Pump(stream, box); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        private void Write(byte id, byte[] payload)
        {
            var frame = Framing.Encode(id, payload);
            lock (stream)
            {
                try { stream.Write(frame, 0, frame.Length); stream.Flush(); } catch (Exception) { }
            }
        }

        public void Dispose()
        {
            box.Output -= Write;
            stream.Dispose();
        }
    }

    /// <summary>One channel of the Kvaser stand-in bus, read on a thread of its own.</summary>
    public class CanBusPort : IDisposable
    {
        private readonly int channel;
        private readonly int bitRate;
        private int handle = -1;
        private volatile bool running;
        private Thread reader;
        public Func<uint, bool, bool, bool, byte[], bool> FrameReceived;

        public CanBusPort(int channel, int bitRate)
        {
            this.channel = channel;
            this.bitRate = bitRate;
        }

        public void Open()
        {
            if (handle >= 0) return;
            Canlib.canInitializeLibrary();
            handle = Canlib.canOpenChannel(channel, Canlib.canOPEN_ACCEPT_VIRTUAL | Canlib.canOPEN_CAN_FD_NONISO);
            if (handle < 0) throw new IOException($"CAN channel {channel} could not be opened ({(Canlib.canStatus)handle}).");
            Canlib.canSetBusParams(handle, bitRate, 0, 0, 0, 1);
            Canlib.canBusOn(handle);
            running = true;
            reader = new Thread(Read) { IsBackground = true };
            reader.Start();
        }

        public void Start(BoxDevice box)
        {
            FrameReceived = (id, ext, fd, err, data) => { box.CanFrameFromBus(id, ext, fd, err, data); return true; };
            Open();
        }

        public void Stop() => FrameReceived = null;

        public bool Transmit(uint id, bool ext, bool fd, byte[] data)
        {
            int flags = (ext ? Canlib.canMSG_EXT : Canlib.canMSG_STD) | (fd ? Canlib.canFDMSG_FDF : 0);
            return handle >= 0 && Canlib.canWrite(handle, (int)id, data, data.Length, flags) == Canlib.canStatus.canOK;
        }

        private void Read()
        {
            var data = new byte[64];
            while (running)
            {
                if (Canlib.canReadWait(handle, out int id, data, out int dlc, out int flags, out long time, 50) != Canlib.canStatus.canOK) continue;
                FrameReceived?.Invoke((uint)id, (flags & Canlib.canMSG_EXT) != 0, (flags & Canlib.canFDMSG_FDF) != 0,
                    (flags & Canlib.canMSG_ERROR_FRAME) != 0, data.Take(dlc).ToArray());
            }
        }

        public void Dispose()
        {
            running = false;
            reader?.Join(500);
            if (handle >= 0) Canlib.canClose(handle);
            handle = -1;
        }
    }

    /// <summary>Serves the box over CAN: requests come with the host's TX id, replies go out with its RX id.</summary>
    public class CanLink : IDisposable
    {
        private readonly BoxDevice box;
        private readonly CanBusPort port;
        private readonly uint requestId, replyId;
        private bool replyFd;

        public CanLink(BoxDevice box, int channel, int bitRate, uint requestId = 0x123, uint replyId = 0x321)
        {
            this.box = box;
            this.requestId = requestId;
            this.replyId = replyId;
            port = new CanBusPort(channel, bitRate);
            port.FrameReceived = OnFrame;
            box.Output += Write;
            port.Open();
        }

        private bool OnFrame(uint id, bool ext, bool fd, bool error, byte[] data)
        {
            if (id != requestId || error || data.Length == 0) return false;
            replyFd = fd;
            box.RequestOverCan = true;
            box.Receive(data[0], data.Skip(1).ToArray());
            return true;
        }

        private void Write(byte id, byte[] payload)
        {
            var data = new[] { id }.Concat(payload).ToArray();
            if (!replyFd && data.Length > 8) data = data.Take(8).ToArray();
            port.Transmit(replyId, false, replyFd, data);
        }

        public void Dispose()
        {
            box.Output -= Write;
            port.Dispose();
        }
    }
}
