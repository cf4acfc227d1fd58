// Stand-in for an MTXP gateway device: firmware download (bootloader, flashing progress, hex loader), the DeBus
// tunnel (objects 0x5BF101/0x5BF102) and Excom stream services with HART field devices, all from MtxpDeviceState.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarivik.Protocols.Mtxp.Connector.Enums;

namespace MtxpDevice
{
    public partial class MtxpDeviceServer
    {
        const uint DebusTunnelObject = 0x5BF101;
        const uint DebusDataObject = 0x5BF102;
        /// <summary>Excom index of HART port 0; port n (where a HART device is attached) is at HartIndexBase + n.</summary>
        const int HartIndexBase = 108;

        void AddDownloadServices()
        {
            Add(MtxpServiceId.STARTBOOTLOADER, d => { State.InBootloader = true; return new byte[0]; });
            // Flashing runs on the image that DownloadImageEnd took (all the announced bytes); each
            // status read flashes half of it. Without such an image it stays at 0.
            Add(MtxpServiceId.GetFlashingProgress, d =>
            {
                if (State.ImageLength > 0 && State.Image.Length == State.ImageLength && State.ImageBuffer.Count == State.ImageLength)
                    State.FlashProgress = (byte)Math.Min(100, State.FlashProgress + 50);
                return new byte[] { 0, State.FlashProgress, 0, 0 };
            });
            Add(MtxpServiceId.HEX_LOADER_START_FW_DOWNLOAD, d => new byte[0]);
        }

        /// <summary>
        /// Intel-hex raw loader: answers 'r' (ready), then takes records ':' count addr-hi addr-lo type data checksum
        /// as bytes; each is answered '!' or 'E' (checksum). The end-of-file record hands the line back to MTXP.
        /// </summary>
        void ServeHexLoader(Stream input, Stream output)
        {
            output.WriteByte((byte)'r');
            output.Flush();
            uint baseAddress = 0;
            while (true)
            {
                int b;
                do
                {
                    b = input.ReadByte();
                    if (b < 0)
                        return;
                } while (b != ':');
                var count = ReadExactly(input, 1);
                var rest = count == null ? null : ReadExactly(input, count[0] + 4);
                if (rest == null)
                    return;
                var record = count.Concat(rest).ToArray();
                if (record.Sum(x => x) % 256 != 0)
                {
                    output.WriteByte((byte)'E');
                    output.Flush();
                    continue;
                }
                var address = (uint)(record[1] << 8 | record[2]);
                var type = record[3];
                lock (_lock)
                {
                    if (type == 0)
                    {
                        for (var i = 0; i < record[0]; i++)
                            State.HexMemory[baseAddress + address + (uint)i] = record[4 + i];
                        State.HexRecordCount++;
                    }
                    else if (type == 2)
                        baseAddress = (uint)(record[4] << 8 | record[5]) << 4;
                    else if (type == 4)
                        baseAddress = (uint)(record[4] << 8 | record[5]) << 16;
                }
                output.WriteByte((byte)'!');
                output.Flush();
                if (type == 1)
                    return;
            }
        }

        byte[] DebusGet(uint uid, ushort channel)
        {
            if (uid == DebusTunnelObject)
                return new byte[] { (byte)(State.DebusTunnels.Contains(channel) ? 1 : 0), 0, (byte)channel, 0 };
            if (!State.DebusTunnels.Contains(channel))
                throw new MtxpExecException("DeBus tunnel closed");
            var output = State.DebusOutput[channel];
            var result = output.ToArray();
            output.Clear();
            return result;
        }

        /// <summary>Tunnel object: first byte 1 opens, 0 closes. Data object: raw DeBus frames for the reader.</summary>
        void DebusSet(uint uid, ushort channel, byte[] value)
        {
            if (uid == DebusTunnelObject)
            {
                if (value.Length > 0 && value[0] == 1)
                {
                    State.DebusTunnels.Add(channel);
                    if (!State.DebusReaders.ContainsKey(channel))
                        State.DebusReaders[channel] = new DeBusReader.Reader();
                    if (!State.DebusOutput.ContainsKey(channel))
                        State.DebusOutput[channel] = new List<byte>();
                }
                else
                    State.DebusTunnels.Remove(channel);
                return;
            }
            if (!State.DebusTunnels.Contains(channel))
                throw new MtxpExecException("DeBus tunnel closed");
            // Answers wait as records: 2-byte little-endian length, then the frame.
            foreach (var answer in State.DebusReaders[channel].Receive(value))
            {
                State.DebusOutput[channel].AddRange(BitConverter.GetBytes((ushort)answer.Length));
                State.DebusOutput[channel].AddRange(answer);
            }
        }

        class ExcomRequest
        {
            public int Port = -1;
            public byte[] Answer;
            public int BusyPolls = 1;
        }

        readonly Dictionary<byte, ExcomRequest> _excomRequests = new Dictionary<byte, ExcomRequest>();

        void AddExcomServices()
        {
            // Request: slot, index low, index high, then data to write (none: read).
            Add(MtxpServiceId.ExcomRead, d =>
            {
                var slot = d[0];
                var index = (ushort)(d[1] | d[2] << 8);
                var data = d.Skip(3).ToArray();
                if (State.HartDevices.TryGetValue(Tuple.Create(slot, index - HartIndexBase), out var device))
                {
                    var port = index - HartIndexBase;
                    if (data.Length > 0)
                        device.Request(data);
                    _excomRequests[slot] = new ExcomRequest { Port = port };
                }
                else if (data.Length > 0)
                {
                    State.ExcomRecords[Tuple.Create(slot, index)] = data;
                    _excomRequests[slot] = new ExcomRequest { Answer = new byte[0] };
                }
                else
                {
                    State.ExcomRecords.TryGetValue(Tuple.Create(slot, index), out var value);
                    _excomRequests[slot] = new ExcomRequest { Answer = value };
                }
                return new byte[0];
            });
            Add(MtxpServiceId.ExcomReadCancel, d => { _excomRequests.Remove(d[0]); return new byte[0]; });
            // Fetch: slot, then 0xFF 0x00 for a record, or the HART port (low, high). A status word of 8191 means busy.
            Add(MtxpServiceId.ExcomGetStreamData, d =>
            {
                if (!_excomRequests.TryGetValue(d[0], out var request))
                    throw new MtxpExecException("nothing requested on this slot");
                var busy = new byte[] { 0xFF, 0x1F, 0, 0, 0, 0 };
                if (request.Port >= 0)
                {
                    if ((d[1] | d[2] << 8) != request.Port)
                        throw new MtxpExecException("HART port does not match the request");
                    var device = State.HartDevices[Tuple.Create(d[0], request.Port)];
                    if (device.BusyPolls > 0)
                    {
                        device.BusyPolls--;
                        busy[4] = 242;
                        return busy;
                    }
                    return new byte[] { 0, 0 }.Concat(device.Reply).ToArray();
                }
                if (request.BusyPolls-- > 0)
                    return busy;
                if (request.Answer == null)
                    throw new MtxpExecException("unknown index");
                return new byte[] { 0, 0 }.Concat(request.Answer).ToArray();
            });
        }
    }

    /// <summary>
    /// Stand-in for a HART field device behind an Excom port: answers short (0x02) and long (0x82) frames addressed
    /// to it with commands 0 (identity), 1 (primary value) and 6 (polling address); others get response code 64.
    /// </summary>
    public class HartDevice
    {
        public byte Manufacturer = 0x26;
        public byte DeviceType = 0x0A;
        public byte[] DeviceId = { 0x12, 0x34, 0x56 };
        public byte PollingAddress;
        public byte Unit = 32;
        public float PrimaryValue = 21.5f;
        /// <summary>Answer to the last command: one preamble byte, then the HART reply frame.</summary>
        public byte[] Reply = new byte[0];
        /// <summary>Fetches answered "busy" after a command.</summary>
        public int BusyPolls;
        public List<byte> Commands = new List<byte>();

        public void Request(byte[] frame)
        {
            Reply = new byte[0];
            BusyPolls = 1;
            if (frame.Length < 5 || frame.Take(frame.Length - 1).Aggregate((byte)0, (a, b) => (byte)(a ^ b)) != frame[frame.Length - 1])
                return;
            var addressLength = frame[0] == 0x82 ? 5 : frame[0] == 0x02 ? 1 : 0;
            if (addressLength == 0)
                return;
            var address = frame.Skip(1).Take(addressLength).ToArray();
            var matches = addressLength == 1
                ? (address[0] & 0x3F) == PollingAddress
                : (address[0] & 0x3F) == (Manufacturer & 0x3F) && address[1] == DeviceType && address.Skip(2).SequenceEqual(DeviceId);
            if (!matches)
                return;
            var cmd = frame[1 + addressLength];
            var data = frame.Skip(3 + addressLength).Take(frame[2 + addressLength]).ToArray();
            Commands.Add(cmd);
            byte responseCode = 0;
            var replyData = new byte[0];
            if (cmd == 0)
                replyData = new byte[] { 254, Manufacturer, DeviceType, 5, 7, 1, 1, 8, 0 }.Concat(DeviceId).ToArray();
            else if (cmd == 1)
                replyData = new[] { Unit }.Concat(BitConverter.GetBytes(PrimaryValue).Reverse()).ToArray();
            else if (cmd == 6 && data.Length > 0)
                replyData = new[] { PollingAddress = data[0] };
            else
                responseCode = 64;
            var reply = new List<byte> { (byte)(frame[0] | 0x04) };
            reply.AddRange(address);
            reply.Add(cmd);
            reply.Add((byte)(replyData.Length + 2));
            reply.Add(responseCode);
            reply.Add(0);
            reply.AddRange(replyData);
            reply.Add(reply.Aggregate((byte)0, (a, b) => (byte)(a ^ b)));
            Reply = new byte[] { 0xFF }.Concat(reply).ToArray();
        }
    }
}
