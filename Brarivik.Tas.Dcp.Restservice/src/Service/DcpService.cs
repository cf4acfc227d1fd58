using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Base.Model;
using Brarivik.Protocols.Dcp;
using Brarivik.Protocols.Dcp.Entities;
using Brarivik.Protocols.Dcp.Enums;
using Brarivik.Tas.Dcp.Resource;
using NPCat;

namespace Brarivik.Tas.Dcp.Service
{
    /// <summary>
    /// PROFINET DCP for the tray server: scans the adapters (those of --adapterIps, else all) and configures
    /// one device on the adapter it answered on.
    /// </summary>
    public class DcpService : BaseService
    {
        /// <summary>
        /// Milliseconds to collect identify answers on each adapter.
        /// </summary>
        public static int ScanTimeout { get; set; } = 2000;

        private List<ScannedDcpDevice> _lastScan = new List<ScannedDcpDevice>();

        public async Task<List<ScannedDcpDevice>> Scan(IProgress<ScanProgress> progress)
        {
            try
            {
                SetScanProgress(progress, false, 1, Localize("msgDcpScanStarted"));
                List<IPAddress> adapters = GetAdapterIps();
                // Reported as each adapter starts: Progress<T> may deliver reports out of order, and one
                // made just before the final report could overwrite its completion.
                int started = 0;
                var scans = adapters.Select(adapterIp => Task.Run(() =>
                {
                    SetScanProgress(progress, false, 1 + 50 * Interlocked.Increment(ref started) / adapters.Count, Localize("msgDcpScanAdapter", adapterIp));
                    return RunOnAdapter(adapterIp, dcp => dcp.Identify(ScanTimeout)).Select(ToScannedDevice).ToList();
                }));
                _lastScan = (await Task.WhenAll(scans)).SelectMany(found => found).ToList();
                SetScanProgress(progress, true, 100, Localize("msgDcpScanSuccessful", _lastScan.Count));
            }
            catch (Exception exception)
            {
                LogException(exception);
                SetScanProgress(progress, true, 100, Localize("msgDcpScanFailed"));
            }
            return _lastScan;
        }

        public Task<List<ScannedDcpDevice>> BasicScan()
        {
            return Scan(null);
        }

        public List<ScannedDcpDevice> LastScan()
        {
            return _lastScan;
        }

        public bool Wink(IPAddress adapterIp, PhysicalAddress mac)
        {
            return Succeeded(RunOnAdapter(adapterIp, dcp => dcp.Wink(mac)));
        }

        public bool FactoryReset(IPAddress adapterIp, PhysicalAddress mac)
        {
            return Succeeded(RunOnAdapter(adapterIp, dcp => dcp.FactoryReset(mac)));
        }

        public bool SetIpConfiguration(IPAddress adapterIp, PhysicalAddress mac, IPAddress ip, IPAddress subNetMask, IPAddress gateway, bool permanent)
        {
            var mode = permanent ? ChangeIpModeValues.Permanent : ChangeIpModeValues.Temporary;
            return Succeeded(RunOnAdapter(adapterIp, dcp => dcp.SetIpConfiguration(mac, ip, subNetMask, gateway, mode)));
        }

        public bool SetName(IPAddress adapterIp, PhysicalAddress mac, string name, bool permanent)
        {
            DcpStatus nameStatus = DcpCommunication.CheckName(name ?? "");
            if (nameStatus.Severity != StatusSeverity.Success)
                throw new ArgumentException(Localize(nameStatus.DcpStatusId.ToString()));

            var mode = permanent ? ChangeNameModeValues.Permanent : ChangeNameModeValues.Temporary;
            return Succeeded(RunOnAdapter(adapterIp, dcp => dcp.SetName(mac, name, mode)));
        }

        public NPCatDriverInfo GetNPCatDriverInfo()
        {
            return new NPCatDriverInfo
            {
                Installed = NPCatDriver.IsInstalled,
                Running = NPCatDriver.IsRunning,
                Version = NPCatDriver.Version
            };
        }

        public bool DcpSupported()
        {
            NPCatDriverInfo info = GetNPCatDriverInfo();
            return info.Installed && info.Running;
        }

        private T RunOnAdapter<T>(IPAddress adapterIp, Func<DcpCommunication, T> action)
        {
            using (var dcp = new DcpCommunication())
            {
                switch (dcp.Initialize(adapterIp))
                {
                    case InitializeResult.Success:
                        return action(dcp);
                    case InitializeResult.WinPcapNotInstalled:
                        throw new InvalidOperationException(Localize("msgDcpDriverNotInstalled"));
                    case InitializeResult.WinPcapNotRunning:
                        throw new InvalidOperationException(Localize("msgDcpDriverNotRunning"));
                    default:
                        throw new InvalidOperationException(Localize("msgDcpOpeningNetworkCardFailed", adapterIp));
                }
            }
        }

        private bool Succeeded(DcpStatus status)
        {
            if (status.Severity != StatusSeverity.Success)
                LogString(status.ToString(), LogLevel.Warning);
            return status.Severity == StatusSeverity.Success;
        }

        private static List<IPAddress> GetAdapterIps()
        {
            if (BaseIbtpService.Adapters != null && BaseIbtpService.Adapters.Length > 0)
                return BaseIbtpService.Adapters.Select(IPAddress.Parse).ToList();

            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(nic => nic.GetIPProperties().UnicastAddresses)
                .Where(address => address.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(address => address.Address)
                .ToList();
        }

        private static ScannedDcpDevice ToScannedDevice(DcpDevice device)
        {
            return new ScannedDcpDevice
            {
                Mac = string.Join(":", device.MacAddress.GetAddressBytes().Select(b => b.ToString("X2"))),
                AdapterIp = device.NetworkCardIp.ToString(),
                Ip = device.IpAddress.ToString(),
                SubnetMask = device.SubNetMask.ToString(),
                Gateway = device.Gateway.ToString(),
                Name = device.Name,
                DeviceType = device.Type,
                VendorId = device.VendorId,
                DeviceId = device.DeviceId
            };
        }

        private static void SetScanProgress(IProgress<ScanProgress> progress, bool completed, int percent, string info)
        {
            progress?.Report(new ScanProgress { Completed = completed, Progress = percent, Info = info });
        }

        private string Localize(string key, params object[] args)
        {
            return LanguageSupport.Message(CurrentLanguage, key, args);
        }
    }
}
