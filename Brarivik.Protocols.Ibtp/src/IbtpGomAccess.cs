namespace Brarivik.Protocols.Ibtp
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Threading.Tasks;

    using Brarivik.Common.Logging;

    /// <summary>
    /// Abstracts access to GOM object of Ibtp device.
    /// </summary>
    public class IbtpGomAccess : IDisposable
    {
        /// <summary>
        /// Local IP of the network adapter to the devices
        /// </summary>
        public IPAddress Adapter { get; }

        private static readonly ILog log = LogManager.GetLogger(typeof(IbtpGomAccess));

        public readonly IPAddress Multicast = IPAddress.Parse("224.0.5.128");
        public readonly IPAddress Broadcast = IPAddress.Parse("255.255.255.255");

        public readonly IPAddress BrarivikDefault = IPAddress.Parse("192.168.1.254");

        private readonly IbtpManager _ibtpManager = IbtpManager.GetInstance();

        /// <summary>
        /// Time to wait in ms before a timeout. Default is 300.
        /// </summary>
        public int Timeout { get; set; } = 300;

        public IbtpGomAccess(IPAddress adapter, int timeout = 300)
        {
            this.Adapter = adapter;
            this.Timeout = timeout;
            // Opens the manager's socket on this adapter and starts its receive loop.
            _ibtpManager.RegisterAdapter(adapter);
        }

        /// <summary>
        /// Gets a sender address that the device will respond to as this is usually the case.
        /// (If the devices is not on the subnet then it will not respond - generally)
        /// </summary>
        /// <param name="ipAddress">Desired address</param>
        private IPAddress GetSuitableAddress(IPAddress ipAddress)
        {
            var helper = IbtpHelpers.HelpersInstance;
            var subnetMask = GetMask(this.Adapter);

            // A missing address or the default device address is replaced by broadcast.
            if (ipAddress == null || ipAddress.Equals(BrarivikDefault))
                ipAddress = Broadcast;

            if (!ipAddress.Equals(Multicast) &&
                (helper.IpAddressToLong(ipAddress) & helper.IpAddressToLong(subnetMask)) != (helper.IpAddressToLong(Adapter) & helper.IpAddressToLong(subnetMask)))
                ipAddress = Broadcast;

            return ipAddress;
        }

        private IPAddress GetMask(IPAddress adapter)
        {
            // Finds the interface carrying the adapter address and returns the mask of that
            // interface's first IPv4 address. Returns null if no interface matches.
            var info = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(networkInterface =>
                networkInterface.GetIPProperties().UnicastAddresses
                    .Select(u => u)
                    .Where(u => u.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    .Select(i => i.Address)
                    .Contains(adapter));
            return info?.GetIPProperties().UnicastAddresses
                .FirstOrDefault(x => x.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)?.IPv4Mask;
        }

        /// <summary>
        /// Access a GOM object by its type.
        /// </summary>
        /// <param name="deviceIp">Ip address of the device</param>
        /// <param name="mac">MAC-address of the device</param>
        /// <param name="gomId">Type of GOM object</param>
        /// <param name="instance">Instance of the GOM object</param>
        public async Task<uint> GetUint32ById(IPAddress deviceIp, PhysicalAddress mac, uint gomId, short instance)
        {
            var bytes = await GetObjectById(deviceIp, mac, gomId, instance, 32);
            // An empty reply yields 0. Otherwise the first four bytes are read in machine byte
            // order, and a reply of one to three bytes throws.
            return bytes.Any() ? BitConverter.ToUInt32(bytes, 0) : 0;
        }

        private async Task<byte[]> OnTimeout(IbtpManager manager, string frameId)
        {
            // The timer starts only after the send has finished. Removing the receiver afterwards
            // makes any later reply log as timed out.
            await Task.Delay(Timeout);
            manager.StoppReceiveFrame(frameId);
            return Array.Empty<byte>();
        }

        /// <summary>
        /// Access a GOM object by its type.
        /// </summary>
        /// <param name="deviceIp">Ip address of the device</param>
        /// <param name="mac">MAC-address of the device</param>
        /// <param name="gomId">Type of GOM object</param>
        /// <param name="expectedGomSize">Number of bytes to read from the GOM, as defined, not the bytes truely received.</param>
        public async Task<byte[]> GetObjectById(IPAddress deviceIp, PhysicalAddress mac, uint gomId, short instance, short expectedGomSize = 32)
        {
            // The first attempt uses the suitable address and the retry always uses broadcast.
            // Only timeouts are retried, and a second timeout is rethrown.
            var senderAddress = GetSuitableAddress(deviceIp);
            try
            {
                return await PrivateGetObjectById(senderAddress, mac, gomId, instance, expectedGomSize);
            }
            catch (TimeoutException)
            {
                log.Warn($"Timeout for device (1st){deviceIp}-{mac}-{gomId:X4}-{instance}");
                try
                {
                    return await PrivateGetObjectById(IPAddress.Broadcast, mac, gomId, instance, expectedGomSize);
                }
                catch (TimeoutException e)
                {
                    log.Error($"Timeout for device (2nd){deviceIp}-{mac}-{gomId:X4}-{instance}");
                    throw e;
                }
            }
        }

        private async Task<byte[]> PrivateGetObjectById(IPAddress deviceIp, PhysicalAddress mac, uint gomId, short instance, short expectedGomSize)
        {
            // The GOM id goes on the wire big-endian. Example: 0x01020304 becomes 01 02 03 04.
            var gomUid = BitConverter.GetBytes(gomId).Reverse().ToArray();
            var ibtpFrame = new IbtpFrame
            {
                Mac = mac.GetAddressBytes(),
                Ver = IbtpFrame.IbtpVersion112,
                Cmd = IbtpFrame.IbtpCommandGetGomObj,
                GomUid = gomUid,
                GomInstance = instance,
                GomSize = expectedGomSize
            };

            var ibtpManager = this._ibtpManager;
            var frameData = ibtpManager.FrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            var frameId = ibtpFrame.GetFrameId();
            var receivePromise = new TaskCompletionSource<byte[]>();

            // The receiver is registered before sending, so a fast reply cannot arrive unmatched.
            // The callback runs on the receive loop, and a null GomData completes with an empty
            // array.
            ibtpManager.OnReceiveFrame(frameId, receivedFrame =>
            {
                var gomData = receivedFrame?.GomData ?? Array.Empty<byte>();
                receivePromise.SetResult(gomData);
            });

            await ibtpManager.Send(deviceIp, frameData, frameId, frameData.Length);

            var timeoutTask = OnTimeout(ibtpManager, frameId);

            if (await Task.WhenAny(timeoutTask, receivePromise.Task) == receivePromise.Task)
                return receivePromise.Task.Result;

            throw new TimeoutException("Timed out");
        }

        public void Dispose()
        {
            // Closes the manager's socket, which ends its receive loop. Requests still pending
            // then time out.
            _ibtpManager.Release();
        }
    }
}
