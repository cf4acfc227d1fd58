using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.DeviceService.Base.Model;
using Brarivik.Protocols.Ibtp;
using Brarivik.Protocols.Ibtp.Scan;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using Newtonsoft.Json;

namespace Brarivik.DeviceService.Base
{
    /// <summary>
    /// Base of the IBTP based services: the network scan (quick IBTP scan, then a detail read of
    /// each device over MTXP, IBTP and its web server), the scanned devices, connections and the
    /// scan settings that the program start hands on.
    /// </summary>
    public class BaseIbtpService : BaseService
    {
        public static int NumberOfThreads { get; set; } = 8;
        public static int IbtpScanTimeout { get; set; } = 1500;

        /// <summary>
        /// IPv4 addresses of the adapters to scan on; null or empty means all.
        /// </summary>
        public static string[] Adapters { get; set; }

        /// <summary>
        /// Raised with the adapters a scan ran on.
        /// </summary>
        public static event Action<NetworkInterface[]> OnAdapterListRetrieved;

        /// <summary>
        /// Devices (order numbers or names) that the scans leave out.
        /// </summary>
        public static List<string> BlackList { get; private set; } = new List<string>();

        private static Dictionary<string, string> _gatewayList = new Dictionary<string, string>();

        /// <summary>
        /// Device type by order number.
        /// </summary>
        protected Dictionary<string, string> GWList => _gatewayList;

        /// <summary>
        /// Reads a JSON array of strings (UTF-8).
        /// </summary>
        public static void ReadBlackList(byte[] json)
        {
            BlackList = JsonConvert.DeserializeObject<List<string>>(Encoding.UTF8.GetString(json)) ?? new List<string>();
        }

        /// <summary>
        /// Reads a JSON object that maps order numbers to device types (UTF-8).
        /// </summary>
        public static void ReadGatewayList(byte[] json)
        {
            _gatewayList = JsonConvert.DeserializeObject<Dictionary<string, string>>(Encoding.UTF8.GetString(json)) ?? new Dictionary<string, string>();
        }

        private const string DefaultIp = "192.168.1.254";
        private const uint OrderNumberObject = 0x1B0016;
        private const uint ArgeeRuntimeVersionObject = 0x490000;

        /// <summary>
        /// The devices of the last scan. One network, so every service sees the same list.
        /// </summary>
        private static List<ScannedDevice> _scannedDevices;

        protected List<ScannedDevice> ScannedDevices
        {
            get => _scannedDevices;
            set => _scannedDevices = value;
        }

        /// <summary>
        /// Devices whose details the running or last detail scan has read.
        /// </summary>
        private ConcurrentBag<ScannedDevice> _detailedDevices = new ConcurrentBag<ScannedDevice>();

        private readonly ConcurrentDictionary<IPAddress, IbtpConnection> _connections = new ConcurrentDictionary<IPAddress, IbtpConnection>();

        private DeviceManager _deviceManager;

        protected DeviceManager DeviceManager => _deviceManager ?? (_deviceManager = new DeviceManager());

        protected void SetScanProgress(IProgress<ScanProgress> progress, bool boosting, int procent, string message)
        {
            progress?.Report(new ScanProgress { Completed = boosting, Progress = procent, Info = message });
        }

        /// <summary>
        /// Runs body for each item, NumberOfThreads at a time.
        /// </summary>
        protected async Task ParallelForEachAsync<T>(IEnumerable<T> items, Func<T, Task> body)
        {
            using (var gate = new SemaphoreSlim(Math.Max(1, NumberOfThreads)))
            {
                await Task.WhenAll(items.Select(async item =>
                {
                    await gate.WaitAsync();
                    try
                    {
                        await body(item);
                    }
                    finally
                    {
                        gate.Release();
                    }
                }));
            }
        }

        /// <summary>
        /// The last scan, or a new one (progress 0 to 70) when refresh is set or none was made. A
        /// copy: what a service adds to it stays out of the scanned devices.
        /// </summary>
        public async Task<List<ScannedDevice>> GetIbtpScan(IProgress<ScanProgress> progress, CancellationToken? ct, bool refresh)
        {
            if (refresh || ScannedDevices == null)
            {
                await BasicScan();
                await DoDetailScan(progress, ct, 0, 30, 70, 70);
            }
            return new List<ScannedDevice>(ScannedDevices);
        }

        /// <summary>
        /// A full network scan; the progress ends completed at 100.
        /// </summary>
        public async Task<List<ScannedDevice>> Scan(IProgress<ScanProgress> progress)
        {
            SetScanProgress(progress, false, 0, "");
            await BasicScan();
            return await DoDetailScan(progress, null, 0, 30, 70, 100);
        }

        /// <summary>
        /// The quick scan: the devices that answer the IBTP broadcast, without details. They become
        /// the scanned devices.
        /// </summary>
        public async Task<List<BasicScannedDevice>> BasicScan()
        {
            var devices = await Task.Run(() => DeviceManager.GetDevices(null, IbtpScanTimeout));
            var adapters = Adapters?.Where(a => !string.IsNullOrEmpty(a)).ToList();
            OnAdapterListRetrieved?.Invoke(NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.GetIPProperties().UnicastAddresses.Any(u => u.Address.AddressFamily == AddressFamily.InterNetwork
                    && (adapters == null || adapters.Count == 0 || adapters.Contains(u.Address.ToString())))).ToArray());

            var scanned = devices
                .Where(d => adapters == null || adapters.Count == 0 || adapters.Contains(d.NetworkAdapterIp.ToString()))
                .Where(d => !BlackList.Contains(d.Type))
                .GroupBy(d => d.MacAddress.ToString())
                .Select(g =>
                {
                    var device = ToScannedDevice(g.First());
                    device.AllAdapterIps = g.Select(d => d.NetworkAdapterIp.ToString()).ToList();
                    return device;
                })
                .ToList();
            _detailedDevices = new ConcurrentBag<ScannedDevice>();
            ScannedDevices = scanned;
            return scanned.Cast<BasicScannedDevice>().ToList();
        }

        /// <summary>
        /// Reads the details of the scanned devices. Progress: start when it begins, detailStart to
        /// detailEnd while devices are read, then end (completed when end is 100).
        /// </summary>
        public async Task<List<ScannedDevice>> DoDetailScan(IProgress<ScanProgress> progress, CancellationToken? ct,
            int start, int detailStart, int detailEnd, int end)
        {
            var devices = ScannedDevices ?? new List<ScannedDevice>();
            SetScanProgress(progress, false, detailStart, "");
            var done = 0;
            var result = new ConcurrentBag<ScannedDevice>();
            await ParallelForEachAsync(devices, async basic =>
            {
                ct?.ThrowIfCancellationRequested();
                var device = await RetrieveInfo(basic.IbtpDevice);
                device.AllAdapterIps = basic.AllAdapterIps;
                CheckDeviceFeatures(device);
                result.Add(device);
                _detailedDevices.Add(device);
                SetScanProgress(progress, false, detailStart + (detailEnd - detailStart) * Interlocked.Increment(ref done) / devices.Count, device.Ip);
            });
            // Kept in the order the quick scan found them.
            var list = devices.Select(d => result.First(r => r.Mac == d.Mac)).ToList();
            ScannedDevices = list;
            SetScanProgress(progress, end >= 100, end, "");
            return list;
        }

        /// <summary>
        /// The devices the detail scan has read so far.
        /// </summary>
        public List<ScannedDevice> FetchDetailScanResults()
        {
            return _detailedDevices.ToList();
        }

        /// <summary>
        /// Scans the network for the device with this MAC; null when it does not answer.
        /// </summary>
        public async Task<IbtpDevice> ScanSingleDevice(PhysicalAddress mac)
        {
            var devices = await Task.Run(() => DeviceManager.GetDevices(null, IbtpScanTimeout));
            return devices.FirstOrDefault(d => d.MacAddress.Equals(mac));
        }

        private static ScannedDevice ToScannedDevice(IbtpDevice d)
        {
            return new ScannedDevice
            {
                Mac = d.MacAddress.ToString(),
                Ip = d.IpAddress?.ToString(),
                SubnetIp = d.SubNetMask?.ToString(),
                GatewayIp = d.Gateway?.ToString(),
                AdapterIp = d.NetworkAdapterIp?.ToString(),
                AllAdapterIps = new List<string> { d.NetworkAdapterIp?.ToString() },
                Name = d.Type,
                FirmwareVersion = d.Version?.ToString(),
                IsDefaultIp = d.IpAddress?.ToString() == DefaultIp,
                IbtpDevice = d
            };
        }

        /// <summary>
        /// Reads the details of an IBTP device: ping, MTXP (when the device is reachable over TCP)
        /// or else IBTP, and its web server.
        /// </summary>
        public async Task<ScannedDevice> RetrieveInfo(IbtpDevice ibtpDevice)
        {
            var device = ToScannedDevice(ibtpDevice);
            await ReadPing(device);
            device.TasteTcpReachable = ibtpDevice.IpAddress != null && ibtpDevice.SubNetMask != null && ibtpDevice.GetIsTcpReachable();
            if (!(device.TasteTcpReachable && device.TasteRespondsToPing && await ReadInfoViaMtxp(device)))
                await ReadInfoViaIbtp(device);
            await ReadWebServerInfo(device);
            return device;
        }

        /// <summary>
        /// What the tool offers for the device, from what was read: type by order number, CODESYS,
        /// login and firmware update.
        /// </summary>
        public void CheckDeviceFeatures(ScannedDevice device)
        {
            if (device.OrderNumber != null && GWList.TryGetValue(device.OrderNumber, out var type))
                device.DeviceType = type.ToUpper();
            // The gateway list names the CODESYS controllers "...-PLC-...".
            device.CodesysSupported = (device.DeviceType ?? device.Name ?? "").ToUpper().Contains("PLC");
            device.TasteLoginSupported = device.TasteWeb20ServicesSupported || device.TasteLoginWithOldWebserver;
            device.TasteFWUpdateServiceSupported = device.TasteWeb20ServicesSupported;
        }

        /// <summary>
        /// Reads a device by its address alone (also outside the scanned subnets), over MTXP and its
        /// web server. A scanned device is read like in the scan.
        /// </summary>
        public async Task<ScannedDevice> ReadScannedDeviceInfo(IPAddress ip)
        {
            ScannedDevice device;
            var known = GetScannedDeviceNoException(ip);
            if (known?.IbtpDevice != null)
            {
                device = await RetrieveInfo(known.IbtpDevice);
            }
            else
            {
                device = new ScannedDevice { Ip = ip.ToString(), AdapterIp = "", IsDefaultIp = ip.ToString() == DefaultIp };
                await ReadPing(device);
                if (device.TasteRespondsToPing)
                {
                    device.TasteTcpReachable = await ReadInfoViaMtxp(device);
                    await ReadWebServerInfo(device);
                }
            }
            CheckDeviceFeatures(device);
            return device;
        }

        private async Task ReadPing(ScannedDevice device)
        {
            device.TasteRespondsToPingTime = await PingDevice(device.Ip);
            device.TasteRespondsToPing = device.TasteRespondsToPingTime != long.MaxValue;
        }

        /// <summary>
        /// Order number, ARGEE version and active protocols over MTXP; false when the device does
        /// not answer MTXP.
        /// </summary>
        private async Task<bool> ReadInfoViaMtxp(ScannedDevice device)
        {
            try
            {
                using (var mtxp = MtxpConnector.OpenConnector("type:ETHERNET;address:" + device.Ip + ";port:58554"))
                {
                    try
                    {
                        var orderNumber = await mtxp.GetOrderNumberAsync();
                        device.OrderNumber = orderNumber == 0 ? null : orderNumber.ToString();
                        SetArgeeVersion(device, await GetArgeeRuntimeVersion(mtxp));
                        var protocols = await mtxp.GetActiveProtocols(PhysicalAddress.None);
                        if (protocols.Status == MtxpResponseStatus.Success)
                            device.ActiveProtocols = protocols.Data.Select(p => p.ToString()).ToList();
                        return orderNumber != 0;
                    }
                    finally
                    {
                        mtxp.Disconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                LogString($"No MTXP access to {device.Ip}: {ex.Message}", LogLevel.Debug);
                return false;
            }
        }

        private async Task ReadInfoViaIbtp(ScannedDevice device)
        {
            var ibtp = device.IbtpDevice;
            if (ibtp?.NetworkAdapterIp == null)
                return;
            var connection = GetConnection(ibtp.NetworkAdapterIp);
            var orderNumber = await connection.TryReadGom(ibtp.MacAddress, ibtp.IpAddress, OrderNumberObject, 0, new byte[4]);
            if (orderNumber.Result == Result.NoError && BitConverter.ToUInt32(orderNumber.IbtpFrame.GomData, 0) != 0)
                device.OrderNumber = BitConverter.ToUInt32(orderNumber.IbtpFrame.GomData, 0).ToString();
            SetArgeeVersion(device, await GetArgeeRuntimeVersion(ibtp.MacAddress, ibtp.IpAddress, connection));
        }

        private static void SetArgeeVersion(ScannedDevice device, Version version)
        {
            if (version == null || version == new Version(0, 0, 0, 0))
                return;
            device.ArgeeVersion = version.ToString();
            device.ComponentVersions[ComponentClassId.argee] = version;
        }

        /// <summary>
        /// Web server: the Ajax GOM services (web 2.0) or else the old form pages.
        /// </summary>
        private async Task ReadWebServerInfo(ScannedDevice device)
        {
            if (!device.TasteRespondsToPing)
                return;
            try
            {
                var userType = await MakeAjaxCall(device.Ip, GomConstants.WEBSERVER_USER_TYPE, 0, null);
                device.TasteWeb20ServicesSupported = true;
                device.TasteHttpSupported = true;
                // Administrator without logging in: the device has no password.
                device.TasteNoPasswordProtection = userType.Length > 0 && userType[0] == 1;
                return;
            }
            catch (Exception)
            {
                // no Ajax services
            }
            try
            {
                using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(3) })
                {
                    var response = await http.GetAsync("http://" + device.Ip + "/info.html");
                    device.TasteHttpSupported = true;
                    device.TasteLoginWithOldWebserver = response.IsSuccessStatusCode
                        && (await response.Content.ReadAsStringAsync()).Contains("access_password");
                }
            }
            catch (Exception)
            {
                device.TasteHttpSupported = false;
            }
        }

        /// <summary>
        /// Calls a GOM service of the device web server: data null reads the object (HTTP GET),
        /// else writes data (HTTP POST). Returns the bytes of the answer; throws when the call fails.
        /// </summary>
        public async Task<byte[]> MakeAjaxCall(string ip, uint service, uint instance, byte[] data)
        {
            var url = $"http://{ip}/ajax?uid=0x{service:X6}&inst={instance}";
            using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
            {
                var response = data == null
                    ? await http.GetAsync(url)
                    : await http.PostAsync(url, new ByteArrayContent(data));
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsByteArrayAsync();
            }
        }

        /// <summary>
        /// The round trip time in ms, long.MaxValue when the device does not answer.
        /// </summary>
        public async Task<long> PingDevice(string ip)
        {
            try
            {
                using (var ping = new Ping())
                {
                    // An address is pinged as such: the host-name form looks the name up first.
                    var reply = IPAddress.TryParse(ip, out var address) ? await ping.SendPingAsync(address, 1000) : await ping.SendPingAsync(ip, 1000);
                    return reply.Status == IPStatus.Success ? reply.RoundtripTime : long.MaxValue;
                }
            }
            catch (Exception)
            {
                return long.MaxValue;
            }
        }

        /// <summary>
        /// The ARGEE runtime version (object 0x490000, instance 1); 0.0.0.0 without ARGEE.
        /// </summary>
        public async Task<Version> GetArgeeRuntimeVersion(PhysicalAddress mac, IPAddress ip, IbtpConnection connection)
        {
            var result = await connection.TryReadGom(mac, ip, ArgeeRuntimeVersionObject, 1, new byte[4]);
            if (result.Result != Result.NoError)
                return new Version(0, 0, 0, 0);
            var d = result.IbtpFrame.GomData;
            return new Version(d[3], d[2], d[1], d[0]);
        }

        public async Task<Version> GetArgeeRuntimeVersion(IMtxpConnector mtxp)
        {
            try
            {
                return new Version(await ReadComponentVersionViaMtxp(ComponentClassId.argee, mtxp));
            }
            catch (Exception)
            {
                return new Version(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// The version of a component (object class &lt;&lt; 16, instance 1, lowest part first).
        /// </summary>
        public async Task<string> ReadComponentVersionViaMtxp(ComponentClassId component, IMtxpConnector mtxp)
        {
            var d = await mtxp.GetObjAsync((uint)component << 16, 1, 1);
            return new Version(d[3], d[2], d[1], d[0]).ToString();
        }

        public IbtpConnection GetConnection(IPAddress adapter)
        {
            return _connections.GetOrAdd(adapter, a => new IbtpConnection(a));
        }

        public ScannedDevice GetScannedDevice(PhysicalAddress mac)
        {
            if (ScannedDevices == null)
                throw new Exception("Internal - Empty Scan list. Scan before get device");
            return ScannedDevices.FirstOrDefault(d => d.Mac == mac.ToString());
        }

        public ScannedDevice GetScannedDeviceNoException(PhysicalAddress mac)
        {
            return ScannedDevices?.FirstOrDefault(d => d.Mac == mac.ToString());
        }

        public ScannedDevice GetScannedDeviceNoException(IPAddress ip)
        {
            return ScannedDevices?.FirstOrDefault(d => d.Ip == ip.ToString());
        }

        public void UpdateScannedDevice(PhysicalAddress mac, ScannedDevice device)
        {
            var list = ScannedDevices;
            var index = list?.FindIndex(d => d.Mac == mac.ToString()) ?? -1;
            if (index >= 0)
                list[index] = device;
        }
    }
}
