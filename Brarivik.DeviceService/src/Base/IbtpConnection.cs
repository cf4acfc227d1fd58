using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Brarivik.Protocols.Ibtp;

namespace Brarivik.DeviceService.Base
{
    /// <summary>
    /// Outcome of a GOM read over IBTP.
    /// </summary>
    public enum Result
    {
        NoError,
        /// <summary>The device answered with the error opcode (unknown object, refused access).</summary>
        DeviceError,
        /// <summary>No answer came in time.</summary>
        Timeout
    }

    public class GomResult
    {
        public Result Result { get; set; }
        public IbtpFrame IbtpFrame { get; set; }
    }

    /// <summary>
    /// IBTP access to the devices behind one network adapter (061 IbtpCommunication on a socket bound
    /// to that adapter): GOM reads and writes, address, name, wink and resets.
    /// </summary>
    public class IbtpConnection : IDisposable
    {
        private const byte SuccessResponse = 2;
        private readonly IbtpCommunication _communication;

        public IPAddress Adapter { get; }

        public IbtpConnection(IPAddress adapter)
        {
            Adapter = adapter;
            var udp = UdpClientManager.CreateUdp(adapter)?.Udp
                      ?? throw new InvalidOperationException($"No IBTP socket on adapter {adapter}");
            _communication = new IbtpCommunication(udp, adapter);
            _communication.BeginListening();
        }

        private static byte[] Uid(uint uid) => BitConverter.GetBytes(uid).Reverse().ToArray();

        /// <summary>
        /// Reads a GOM object; data gives the number of bytes asked for (4 when null). Null when the
        /// device does not answer.
        /// </summary>
        public async Task<IbtpFrame> ReadGom(PhysicalAddress mac, IPAddress ip, uint uid, int instance, byte[] data = null)
        {
            var buffer = data ?? new byte[4];
            await _communication.GomObjectAccessAsync(IbtpCommunication.GomObjectAccessType.Read, mac, ip, Uid(uid),
                (short)buffer.Length, (short)instance, buffer);
            return await _communication.SearchIbtpFrameWithGomUidAsync(mac, Uid(uid));
        }

        public Task<IbtpFrame> ReadGom(IbtpDevice device, uint uid, int instance, byte[] data)
        {
            return ReadGom(device.MacAddress, device.IpAddress, uid, instance, data);
        }

        /// <summary>
        /// forceRead is the instance read.
        /// </summary>
        public async Task<GomResult> TryReadGom(PhysicalAddress mac, IPAddress ipAddress, uint address, int forceRead, byte[] data)
        {
            var frame = await ReadGom(mac, ipAddress, address, forceRead, data);
            return new GomResult
            {
                IbtpFrame = frame,
                Result = frame == null ? Result.Timeout : frame.Opcode == SuccessResponse ? Result.NoError : Result.DeviceError
            };
        }

        /// <summary>
        /// True when the device confirms the write.
        /// </summary>
        public async Task<bool> WriteGom(PhysicalAddress mac, IPAddress ip, uint uid, int instance, byte[] data)
        {
            await _communication.GomObjectAccessAsync(IbtpCommunication.GomObjectAccessType.Write, mac, ip, Uid(uid),
                (short)data.Length, (short)instance, data);
            var frame = await _communication.SearchIbtpFrameWithGomUidAsync(mac, Uid(uid));
            return frame != null && frame.Opcode == SuccessResponse;
        }

        public Task<bool> WriteGom(IbtpDevice device, uint uid, int instance, byte[] data)
        {
            return WriteGom(device.MacAddress, device.IpAddress, uid, instance, data);
        }

        /// <summary>
        /// False when the command could not be sent.
        /// </summary>
        public bool SetAddress(IPAddress newIp, IPAddress ip, IPAddress subnetMask, IPAddress gateway, PhysicalAddress mac)
        {
            try
            {
                _communication.SetIpConfiguration(mac, ip, newIp, subnetMask, gateway);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Wink(PhysicalAddress mac) => _communication.Wink(mac);

        public void PowerReset(PhysicalAddress mac, IPAddress ip) => _communication.Reset(mac, ip);

        public void NetworkReset(PhysicalAddress mac, IPAddress ip) => _communication.NetworkReset(mac, ip);

        public void LegacyFactoryReset(PhysicalAddress mac, IPAddress ip) => _communication.LegacyFactoryReset(mac, ip);

        public void FactoryReset(PhysicalAddress mac, IPAddress ip) => _communication.FactoryReset(mac, ip);

        public Task<bool> SetProfinetName(IbtpDevice device, string name)
        {
            return _communication.SetProfinetNameAsync(device.MacAddress, device.IpAddress, name);
        }

        public void Dispose()
        {
            _communication.Dispose();
        }
    }
}
