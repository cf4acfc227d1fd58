// Stand-in for an MTXP gateway device: answers MTXP frames from its MtxpDeviceState, over TCP, a stream
// (serial line / pty) or an MQTT proxy topic set. Later services are added through Services[id].
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Mqtt;
using Brarivik.Protocols.Mtxp.FrameConverter;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace MtxpDevice
{
    /// <summary>A service handler throws this to answer with the exec-error flag (0xC000).</summary>
    public class MtxpExecException : Exception
    {
        public MtxpExecException(string message) : base(message)
        {
        }
    }

    public partial class MtxpDeviceServer : IDisposable
    {
        public MtxpDeviceState State { get; }

        /// <summary>Service id to handler: request data in, reply data out.</summary>
        public Dictionary<ushort, Func<byte[], byte[]>> Services { get; } = new Dictionary<ushort, Func<byte[], byte[]>>();

        /// <summary>Every service id received, in order.</summary>
        public List<ushort> Received { get; } = new List<ushort>();

        readonly object _lock = new object();
        readonly List<IDisposable> _open = new List<IDisposable>();
        TcpListener _listener;

        public MtxpDeviceServer(MtxpDeviceState state = null)
        {
            State = state ?? new MtxpDeviceState();
            var s = State;
            Add(MtxpServiceId.GetModuleIdList, d => s.ModuleIds.SelectMany(BitConverter.GetBytes).ToArray());
            Add(MtxpServiceId.GetModuleInputList, d => s.ProcessIn);
            Add(MtxpServiceId.GetModuleOutputList, d => s.ProcessOut);
            Add(MtxpServiceId.SetModuleOutputList, d => { s.ProcessOut = d; return new byte[0]; });
            Add(MtxpServiceId.GetCompleteParamList, d => s.Parameters);
            Add(MtxpServiceId.SetCompleteParamList, d => { s.Parameters = d; return new byte[0]; });
            Add(MtxpServiceId.GetCompleteDiagList, d => s.Diagnostics);
            Add(MtxpServiceId.GetModuleSwRev, d => s.ModuleSwRev);
            Add(MtxpServiceId.GetModuleTyp, d => s.ModuleTyp);
            Add(MtxpServiceId.GetGatewayIdString, d => Padded(s.GatewayIdString, 32));
            Add(MtxpServiceId.GetGatewayVersion, d => s.GatewayVersion);
            Add(MtxpServiceId.GetGatewayBootFunctionIdString, d => Padded(s.BootFunctionIdString, 32));
            Add(MtxpServiceId.GetGatewayBootVersion, d => s.BootVersion);
            Add(MtxpServiceId.GetGatewayErrorList, d => ErrorLogBytes());
            Add(MtxpServiceId.GetGatewayOperatingMode, d => new[] { s.OperatingMode });
            Add(MtxpServiceId.SetGatewayOperatingMode, d => { s.OperatingMode = d[0]; return new byte[0]; });
            Add(MtxpServiceId.GetGatewayVersionString, d => Padded(s.VersionString, 16));
            Add(MtxpServiceId.ExecHardwareReset, d => Reset());
            Add(MtxpServiceId.GetGatewayId, d => BitConverter.GetBytes(s.GatewayId));
            Add(MtxpServiceId.GetGatewayAddress, d => s.StationAddress);
            Add(MtxpServiceId.SetGatewayAddress, d => { s.StationAddress = d; return new byte[0]; });
            Add(MtxpServiceId.GetGatewayCurrentSystemTime, d => BitConverter.GetBytes(s.Uptime));
            Add(MtxpServiceId.SetGatewayServiceBaudrate, d => { s.BaudrateIndex = d[0]; return new byte[0]; });
            Add(MtxpServiceId.GetGwMacAddress, d => s.Mac.Reverse().ToArray());
            Add(MtxpServiceId.EnterPrivilegedMode, EnterPrivilegedMode);
            Add(MtxpServiceId.GetPrivilegedName, d => Padded(s.PrivilegedName, 32));
            Add(MtxpServiceId.DownloadImageStart, d => { s.ImageLength = BitConverter.ToUInt32(d, 0); s.ImageAddress = d.Length >= 8 ? BitConverter.ToInt32(d, 4) : -1; s.ImageBuffer.Clear(); s.FlashProgress = 0; return new byte[0]; });
            Add(MtxpServiceId.DownloadImage, d => { s.ImageBuffer.AddRange(d); return new byte[0]; });
            Add(MtxpServiceId.DownloadImageEnd, d => ImageEnd());
            Add(MtxpServiceId.SrvObjGet, ObjGet);
            Add(MtxpServiceId.SrvObjSet, ObjSet);
            AddDownloadServices();
            AddExcomServices();
        }

        void Add(MtxpServiceId id, Func<byte[], byte[]> handler)
        {
            Services[(ushort)id] = handler;
        }

        static byte[] Padded(string text, int length)
        {
            var bytes = Encoding.ASCII.GetBytes(text ?? "");
            return bytes.Concat(new byte[Math.Max(0, length - bytes.Length)]).ToArray();
        }

        byte[] ErrorLogBytes()
        {
            var result = new List<byte>();
            foreach (var entry in State.ErrorLog)
            {
                result.Add(6);
                result.Add(entry.Item1);
                result.AddRange(BitConverter.GetBytes(entry.Item2));
            }
            result.Add(0);
            return result.ToArray();
        }

        byte[] Reset()
        {
            State.ResetCount++;
            State.InBootloader = false;
            State.PrivilegedName = "";
            State.LoginResult = 0;
            State.StartTime = DateTime.Now;
            State.ErrorLog.Add(Tuple.Create((byte)0x01, 0u));
            return new byte[0];
        }

        byte[] ImageEnd()
        {
            if (State.ImageBuffer.Count != State.ImageLength)
                throw new MtxpExecException("image length does not match the announced length");
            State.Image = State.ImageBuffer.ToArray();
            return new byte[0];
        }

        /// <summary>
        /// Payload: client description, a zero byte, then the device time scrambled as the client does it.
        /// The time read just before (or one second earlier) is accepted.
        /// </summary>
        byte[] EnterPrivilegedMode(byte[] d)
        {
            var end = Array.IndexOf(d, (byte)0);
            if (end < 0 || d.Length < end + 5)
                throw new MtxpExecException("malformed privileged-mode request");
            var sent = BitConverter.ToUInt32(d, end + 1);
            var now = State.Uptime;
            if (sent != Scramble(now) && sent != Scramble(now - 1))
                throw new MtxpExecException("privileged mode rejected");
            State.PrivilegedName = Encoding.ASCII.GetString(d, 0, end);
            return new byte[0];
        }

        static uint Scramble(uint time)
        {
            var mappingTab = new byte[] { 8, 16, 31, 5, 25, 11, 20, 3, 26, 10, 24, 6, 18, 12, 22, 1, 29, 13, 23, 7, 21, 15, 30, 2, 17, 14, 27, 4, 19, 9, 28, 0 };
            uint value = 0;
            for (int i = 0; i < mappingTab.Length; i++)
                if ((time & (1UL << mappingTab[i])) != 0)
                    value |= 1u << i;
            return value ^ (value >> 1);
        }

        const uint WebPasswordObject = 0x36000D;
        const uint ArgeeUserLevelObject = 0x490009;

        byte[] ObjGet(byte[] d)
        {
            var uid = BitConverter.ToUInt32(d, 0);
            var instance = BitConverter.ToUInt16(d, 4);
            if (uid == WebPasswordObject)
                return new[] { string.IsNullOrEmpty(State.Password) ? (byte)1 : State.LoginResult };
            if (uid == ArgeeUserLevelObject)
                return new[] { State.ArgeeUserLevel };
            if (uid == DebusTunnelObject || uid == DebusDataObject)
                return DebusGet(uid, instance);
            return State.GetObject(uid, instance) ?? throw new MtxpExecException($"object 0x{uid:X6}/{instance} unknown");
        }

        byte[] ObjSet(byte[] d)
        {
            var uid = BitConverter.ToUInt32(d, 0);
            var instance = BitConverter.ToUInt16(d, 4);
            var length = BitConverter.ToUInt16(d, 6);
            var value = d.Skip(8).Take(length).ToArray();
            if (uid == WebPasswordObject)
            {
                // Empty value logs out; otherwise 1 = unlocked, 0xFF = authorization denied.
                var password = Encoding.ASCII.GetString(value);
                State.LoginResult = value.Length == 0 ? (byte)0 : password == State.Password ? (byte)1 : (byte)0xFF;
            }
            else if (uid == DebusTunnelObject || uid == DebusDataObject)
            {
                DebusSet(uid, instance, value);
            }
            else if (uid == ArgeeUserLevelObject)
            {
                var password = Encoding.ASCII.GetString(value);
                State.ArgeeUserLevel = password == State.Password ? (byte)3 : password == State.ReadOnlyPassword ? (byte)2 : (byte)0;
            }
            else
            {
                State.SetObject(uid, instance, value);
            }
            return new byte[0];
        }

        /// <summary>Answers one request frame with one reply frame.</summary>
        public byte[] Process(byte[] request)
        {
            var converter = new MtxpFrameConverter();
            var frame = converter.ConvertByteArrayToMtxpFrame(request);
            var id = (ushort)(frame.Service & 0x3FFF);
            ushort flags = 0x4000;
            byte[] data = new byte[0];
            lock (_lock)
            {
                Received.Add(id);
                if (!frame.CrcValid)
                    flags = 0xC000;
                else if (!Services.TryGetValue(id, out var handler))
                    flags = 0x8000;
                else
                {
                    try
                    {
                        data = handler(frame.Data);
                    }
                    catch (Exception)
                    {
                        flags = 0xC000;
                        data = new byte[0];
                    }
                }
            }
            return converter.ConvertMtxpFrameToByteArray(converter.CreateMtxpFrame((ushort)(id | flags), data));
        }

        /// <summary>Reads frames from input and writes the replies to output until input closes.</summary>
        public void Serve(Stream input, Stream output)
        {
            try
            {
                while (true)
                {
                    var header = ReadExactly(input, 5);
                    if (header == null)
                        return;
                    if (header[0] != 0xAA)
                        continue;
                    var rest = ReadExactly(input, BitConverter.ToUInt16(header, 3) + 2);
                    if (rest == null)
                        return;
                    var reply = Process(header.Concat(rest).ToArray());
                    output.Write(reply, 0, reply.Length);
                    output.Flush();
                    // A started hex loader takes this connection over until its end-of-file record.
                    if (BitConverter.ToUInt16(reply, 1) == ((ushort)MtxpServiceId.HEX_LOADER_START_FW_DOWNLOAD | 0x4000))
                        ServeHexLoader(input, output);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            return buffer;
        }

        /// <summary>Listens on address:port (0 picks a free port) and returns the port.</summary>
        public int ListenTcp(IPAddress address, int port)
        {
            _listener = new TcpListener(address, port);
            _listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = _listener.AcceptTcpClient();
                        lock (_open) _open.Add(client);
                        new Thread(() => { using (client) Serve(client.GetStream(), client.GetStream()); }) { IsBackground = true }.Start();
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true, Name = "MtxpDevice accept" }.Start();
            return ((IPEndPoint)_listener.LocalEndpoint).Port;
        }

        /// <summary>Serves the device end of a serial line (for example a pty made by socat).</summary>
        public void ServeSerial(string path)
        {
            // Separate streams: one FileStream that both reads and writes a tty writes read bytes back.
            var input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            var output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            lock (_open)
            {
                _open.Add(input);
                _open.Add(output);
            }
            new Thread(() => Serve(input, output)) { IsBackground = true, Name = "MtxpDevice serial" }.Start();
        }

        /// <summary>
        /// Acts as the MTXP proxy behind an MQTT broker: answers requests on the hashed topics of
        /// group, secret and server id, for any client.
        /// </summary>
        public void ServeMqtt(string broker, string groupId, string groupSecret, string serverId)
        {
            var client = new MqttClient(broker);
            if (client.Connect("mtxpdevice-" + serverId) != 0)
                throw new IOException("broker refused the connection");
            var raw = new Dictionary<string, List<byte>>();
            client.MqttMsgPublishReceived += (sender, e) =>
            {
                var clientId = MqttHelper.ParseClientIdFromTopic(e.Topic);
                var type = MqttHelper.ParseRequestTypeFromTopic(e.Topic);
                byte[] reply;
                lock (raw)
                {
                    if (!raw.ContainsKey(clientId))
                        raw[clientId] = new List<byte>();
                    var output = raw[clientId];
                    switch (type)
                    {
                        case MtxpProxyCommandTypes.mtxp:
                            reply = Process(e.Message);
                            break;
                        case MtxpProxyCommandTypes.rawwrite:
                            // A written frame is answered at once; its reply waits for raw reads.
                            output.AddRange(Process(e.Message));
                            reply = new byte[0];
                            break;
                        case MtxpProxyCommandTypes.rawread:
                            var count = Math.Min(int.Parse(Encoding.ASCII.GetString(e.Message)), output.Count);
                            reply = output.Take(count).ToArray();
                            output.RemoveRange(0, count);
                            break;
                        default:
                            if (Encoding.ASCII.GetString(e.Message) == "CONNECT")
                                output.Clear();
                            reply = Encoding.ASCII.GetBytes("OK");
                            break;
                    }
                }
                client.Publish(MqttHelper.GetResponseCommandTopic(type, groupId, groupSecret, serverId, clientId), reply,
                    MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE, false);
            };
            client.Subscribe(new[] { "proxy/request/+/+/" + MqttHelper.GroupAndServerIdHash(groupId, groupSecret, serverId) },
                new[] { MqttMsgBase.QOS_LEVEL_EXACTLY_ONCE });
            lock (_open) _open.Add(new Disposer(client.Disconnect));
        }

        class Disposer : IDisposable
        {
            readonly Action _action;
            public Disposer(Action action) { _action = action; }
            public void Dispose() { _action(); }
        }

        public void Dispose()
        {
            _listener?.Stop();
            lock (_open)
            {
                foreach (var item in _open)
                {
                    try { item.Dispose(); } catch (Exception) { }
                }
                _open.Clear();
            }
        }
    }
}
