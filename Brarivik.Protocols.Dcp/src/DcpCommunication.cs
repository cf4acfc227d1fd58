using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Brarivik.Common.Logging;
using Brarivik.Protocols.Dcp.Entities;
using Brarivik.Protocols.Dcp.Enums;
using NPCat;

namespace Brarivik.Protocols.Dcp
{
    /// <summary>
    /// PROFINET DCP on one network card, through the NPCat packet driver: identify all devices, and
    /// set IP configuration or name, signal (wink) and factory reset on one device by its MAC address.
    /// </summary>
    public class DcpCommunication : IDisposable
    {
        public const ushort EtherType = 0x8892;
        private const ushort FrameIdGetSet = 0xFEFD;
        private const ushort FrameIdIdentifyRequest = 0xFEFE;
        private const ushort FrameIdIdentifyResponse = 0xFEFF;
        private const int HeaderLength = 26;

        private const byte OptionIp = 0x01;
        private const byte OptionDeviceProperties = 0x02;
        private const byte OptionControl = 0x05;
        private const byte OptionAll = 0xFF;
        private const byte SubOptionIpParameter = 0x02;
        private const byte SubOptionTypeOfStation = 0x01;
        private const byte SubOptionNameOfStation = 0x02;
        private const byte SubOptionDeviceId = 0x03;
        private const byte SubOptionResponse = 0x04;
        private const byte SubOptionSignal = 0x03;
        private const byte SubOptionResetFactorySettings = 0x05;

        private static readonly ILog Log = LogManager.GetLogger(typeof(DcpCommunication));
        private static readonly byte[] IdentifyMulticastMac = { 0x01, 0x0E, 0xCF, 0x00, 0x00, 0x00 };
        private static int _xid = Environment.TickCount;

        private NPCatAdapter _networkCard;
        private IPAddress _networkCardIp;

        /// <summary>
        /// Milliseconds to wait for the answer to a set request.
        /// </summary>
        public int ResponseTimeout { get; set; } = 2000;

        public InitializeResult Initialize(IPAddress networkCardIp)
        {
            if (!NPCatDriver.IsInstalled)
                return InitializeResult.WinPcapNotInstalled;
            if (!NPCatDriver.IsRunning)
                return InitializeResult.WinPcapNotRunning;
            try
            {
                _networkCard = NPCatAdapter.Open(networkCardIp, EtherType);
                _networkCardIp = networkCardIp;
                return InitializeResult.Success;
            }
            catch (Exception e)
            {
                Log.Error(new DcpStatus(DcpStatusId.IdOpeningNetworkCardFailed, StatusSeverity.Error, networkCardIp + ": " + e.Message).ToString());
                return InitializeResult.UnknownFailure;
            }
        }

        /// <summary>
        /// Sends an Identify-All request and collects the answers that come within the timeout.
        /// </summary>
        public List<DcpDevice> Identify(int timeoutMs)
        {
            uint xid = NextXid();
            var blocks = new List<byte[]> { Block(OptionAll, OptionAll, new byte[0]) };
            var devices = new List<DcpDevice>();
            if (!SendFrame(IdentifyMulticastMac, FrameIdIdentifyRequest, ServiceIdValue.Identify, xid, 1, blocks))
            {
                Log.Error(new DcpStatus(DcpStatusId.IdSendingPackedForScanFailed, StatusSeverity.Error).ToString());
                return devices;
            }

            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            for (int left = timeoutMs; left > 0; left = (int)(end - DateTime.UtcNow).TotalMilliseconds)
            {
                byte[] frame = _networkCard.Receive(left);
                if (frame == null)
                    break;
                if (!IsResponse(frame, FrameIdIdentifyResponse, ServiceIdValue.Identify, xid))
                    continue;

                var device = new DcpDevice
                {
                    MacAddress = new PhysicalAddress(frame.Skip(6).Take(6).ToArray()),
                    NetworkCardIp = _networkCardIp
                };
                foreach (var block in ReadBlocks(frame))
                {
                    byte[] data = block.Value;
                    if (block.Key == (OptionDeviceProperties << 8 | SubOptionTypeOfStation))
                        device.Type = Encoding.ASCII.GetString(data, 2, data.Length - 2);
                    else if (block.Key == (OptionDeviceProperties << 8 | SubOptionNameOfStation))
                        device.Name = Encoding.ASCII.GetString(data, 2, data.Length - 2);
                    else if (block.Key == (OptionDeviceProperties << 8 | SubOptionDeviceId) && data.Length >= 6)
                    {
                        device.VendorId = ReadUShort(data, 2);
                        device.DeviceId = ReadUShort(data, 4);
                    }
                    else if (block.Key == (OptionIp << 8 | SubOptionIpParameter) && data.Length >= 14)
                    {
                        device.IpAddress = new IPAddress(data.Skip(2).Take(4).ToArray());
                        device.SubNetMask = new IPAddress(data.Skip(6).Take(4).ToArray());
                        device.Gateway = new IPAddress(data.Skip(10).Take(4).ToArray());
                    }
                }
                if (!devices.Any(d => d.MacAddress.Equals(device.MacAddress)))
                    devices.Add(device);
            }
            return devices;
        }

        public DcpStatus SetIpConfiguration(PhysicalAddress mac, IPAddress ip, IPAddress subNetMask, IPAddress gateway, ChangeIpModeValues mode)
        {
            byte[] data = Qualifier((ushort)mode).Concat(ip.GetAddressBytes()).Concat(subNetMask.GetAddressBytes()).Concat(gateway.GetAddressBytes()).ToArray();
            return Set(mac, OptionIp, SubOptionIpParameter, data, DcpStatusId.IdSendingPackedToSetIpFailed, DcpStatusId.IdSettingIpConfigurationFailed);
        }

        public DcpStatus SetName(PhysicalAddress mac, string name, ChangeNameModeValues mode)
        {
            DcpStatus nameStatus = CheckName(name);
            if (nameStatus.Severity != StatusSeverity.Success)
                return nameStatus;
            byte[] data = Qualifier((ushort)mode).Concat(Encoding.ASCII.GetBytes(name)).ToArray();
            return Set(mac, OptionDeviceProperties, SubOptionNameOfStation, data, DcpStatusId.IdSendingPackedToSetNameFailed, DcpStatusId.IdSettingNameFailed);
        }

        /// <summary>
        /// Signal: the device flashes its LED.
        /// </summary>
        public DcpStatus Wink(PhysicalAddress mac)
        {
            byte[] data = Qualifier(0).Concat(new byte[] { 0x01, 0x00 }).ToArray();
            return Set(mac, OptionControl, SubOptionSignal, data, DcpStatusId.IdSendingPackedForWinkFailed, DcpStatusId.IdSendingPackedForWinkFailed);
        }

        public DcpStatus FactoryReset(PhysicalAddress mac)
        {
            return Set(mac, OptionControl, SubOptionResetFactorySettings, Qualifier(1), DcpStatusId.IdSendingPackedForFactoryResetFailed, DcpStatusId.IdFactoryResetFailed);
        }

        /// <summary>
        /// The rules of a PROFINET name of station; the first broken rule is reported.
        /// </summary>
        public static DcpStatus CheckName(string name)
        {
            DcpStatusId id = DcpStatusId.IdNotSet;
            string[] labels = name.Split('.');
            if (name.Length == 0 || name.Length > 240)
                id = DcpStatusId.IdNameTooLong;
            else if (!Regex.IsMatch(name, "^[a-z0-9.-]+$"))
                id = DcpStatusId.IdNameWithInvalidCharacters;
            else if (labels.Any(l => l.Length == 0 || l.Length > 63))
                id = DcpStatusId.IdNameWithTooLongLabel;
            else if (labels.Any(l => l.StartsWith("-")))
                id = DcpStatusId.IdNameWrongFirstCharacter;
            else if (labels.Any(l => l.EndsWith("-")))
                id = DcpStatusId.IdNameWrongLastCharacter;
            else if (Regex.IsMatch(labels[0], "^port-[0-9]{3}(-[0-9]{5})?$"))
                id = DcpStatusId.IdNameWithWrongBeginning;
            else if (Regex.IsMatch(name, "^[0-9]{1,3}(\\.[0-9]{1,3}){3}$"))
                id = DcpStatusId.IdNameWithIpFormat;
            else if (char.IsDigit(name[0]))
                id = DcpStatusId.IdNameWithNumericStartingLabel;

            return id == DcpStatusId.IdNotSet
                ? new DcpStatus(DcpStatusId.IdNotSet, StatusSeverity.Success)
                : new DcpStatus(id, StatusSeverity.Error, name);
        }

        public void Dispose()
        {
            _networkCard?.Dispose();
            _networkCard = null;
        }

        private DcpStatus Set(PhysicalAddress mac, byte option, byte subOption, byte[] data, DcpStatusId sendFailed, DcpStatusId setFailed)
        {
            uint xid = NextXid();
            if (!SendFrame(mac.GetAddressBytes(), FrameIdGetSet, ServiceIdValue.Set, xid, 0, new List<byte[]> { Block(option, subOption, data) }))
                return new DcpStatus(sendFailed, StatusSeverity.Error, mac.ToString());

            var expected = new DcpBlockOption(OptionControl, SubOptionResponse, option, subOption);
            DateTime end = DateTime.UtcNow.AddMilliseconds(ResponseTimeout);
            for (int left = ResponseTimeout; left > 0; left = (int)(end - DateTime.UtcNow).TotalMilliseconds)
            {
                byte[] frame = _networkCard.Receive(left);
                if (frame == null)
                    break;
                if (!IsResponse(frame, FrameIdGetSet, ServiceIdValue.Set, xid) || !frame.Skip(6).Take(6).SequenceEqual(mac.GetAddressBytes()))
                    continue;

                foreach (var block in ReadBlocks(frame).Where(b => b.Key == (OptionControl << 8 | SubOptionResponse) && b.Value.Length >= 3))
                {
                    var response = new DcpBlockOption(OptionControl, SubOptionResponse, block.Value[0], block.Value[1], block.Value[2]);
                    if (response.Equals(expected))
                    {
                        return response.ResponseBlockError == 0
                            ? new DcpStatus(DcpStatusId.IdNotSet, StatusSeverity.Success)
                            : new DcpStatus(setFailed, StatusSeverity.Error, "block error " + response.ResponseBlockError);
                    }
                }
            }
            return new DcpStatus(setFailed, StatusSeverity.Error, "no answer from " + mac);
        }

        private bool SendFrame(byte[] destination, ushort frameId, ServiceIdValue service, uint xid, ushort responseDelay, List<byte[]> blocks)
        {
            if (_networkCard == null)
            {
                Log.Error(new DcpStatus(DcpStatusId.IdNetworkCardNotFound, StatusSeverity.Error).ToString());
                return false;
            }
            byte[] data = blocks.SelectMany(b => b.Length % 2 == 0 ? b : b.Concat(new byte[1])).ToArray();
            var frame = new List<byte>();
            frame.AddRange(destination);
            frame.AddRange(_networkCard.MacAddress.GetAddressBytes());
            frame.AddRange(UShort(EtherType));
            frame.AddRange(UShort(frameId));
            frame.Add((byte)service);
            frame.Add((byte)ServiceTypeValue.Request);
            frame.AddRange(UShort((ushort)(xid >> 16)));
            frame.AddRange(UShort((ushort)xid));
            frame.AddRange(UShort(responseDelay));
            frame.AddRange(UShort((ushort)data.Length));
            frame.AddRange(data);
            while (frame.Count < 60)
                frame.Add(0);
            try
            {
                _networkCard.Send(frame.ToArray());
                return true;
            }
            catch (Exception e)
            {
                Log.Error("Sending a DCP frame failed", e);
                return false;
            }
        }

        private static bool IsResponse(byte[] frame, ushort frameId, ServiceIdValue service, uint xid)
        {
            return frame.Length >= HeaderLength
                   && ReadUShort(frame, 12) == EtherType
                   && ReadUShort(frame, 14) == frameId
                   && frame[16] == (byte)service
                   && (frame[17] & 0x01) == (byte)ServiceTypeValue.Response
                   && (uint)(ReadUShort(frame, 18) << 16 | ReadUShort(frame, 20)) == xid;
        }

        /// <summary>
        /// The blocks of a response by option and suboption (high and low byte of the key).
        /// </summary>
        private static IEnumerable<KeyValuePair<int, byte[]>> ReadBlocks(byte[] frame)
        {
            int end = Math.Min(frame.Length, HeaderLength + ReadUShort(frame, 24));
            for (int i = HeaderLength; i + 4 <= end;)
            {
                int length = ReadUShort(frame, i + 2);
                if (i + 4 + length > end)
                    yield break;
                yield return new KeyValuePair<int, byte[]>(frame[i] << 8 | frame[i + 1], frame.Skip(i + 4).Take(length).ToArray());
                i += 4 + length + length % 2;
            }
        }

        private static byte[] Block(byte option, byte subOption, byte[] data)
        {
            return new[] { option, subOption }.Concat(UShort((ushort)data.Length)).Concat(data).ToArray();
        }

        private static byte[] Qualifier(ushort value) => UShort(value);

        private static byte[] UShort(ushort value)
        {
            var union = new DataTypeUnion { us0 = value };
            return new[] { union.ub1, union.ub0 };
        }

        private static ushort ReadUShort(byte[] data, int offset) => (ushort)(data[offset] << 8 | data[offset + 1]);

        private static uint NextXid() => (uint)Interlocked.Increment(ref _xid);
    }
}
