/*
 * Finds devices over the host's network adapters and sends commands to single devices through
 * them. ReloadNetwork picks the adapters, closes the previous communications and builds a new
 * IbtpCommunicationManager, whose communications are keyed by adapter IP. GetDevices hooks a
 * handler onto each communication, starts listening, broadcasts a request and waits per adapter.
 * The handler drops repeated MAC addresses, then either passes each device to the caller's
 * callback or collects it in the list GetDevices returns. The command methods reload the network,
 * look up the communication for the given adapter IP, and do nothing if there is none.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;

namespace Brarivik.Protocols.Ibtp.Scan
{
    public class DeviceManager : IDisposable
    {
        /// <summary>
        /// When true, which is the default, every GetDevices call and every command except
        /// SetAddress rebuilds the adapter list and its sockets. When false, only the first load in
        /// the constructor happens.
        /// </summary>
        public bool AutoRefreshNetwork { get; set; } = true;
        private ConcurrentBag<IbtpDevice> _devices = new ConcurrentBag<IbtpDevice>();
        /// <summary>
        /// MAC addresses reported by the current GetDevices call; renewed on each call, so a device
        /// that answers twice to one scan is reported once.
        /// </summary>
        private ConcurrentBag<PhysicalAddress> _foundDevices = new ConcurrentBag<PhysicalAddress>();
        /// <summary>
        /// These three filters are set only in the constructor and apply to every later reload.
        /// </summary>
        private bool _allowWireless;
        private bool _allowAllDevices;
        private bool _onlyLivingDevices;
        /// <summary>
        /// Set after the first load. Together with AutoRefreshNetwork being false, it turns later
        /// ReloadNetwork calls into no-ops.
        /// </summary>
        private bool _networkLoaded;
        private NetworkInterface[] _adapterList;
        /// <summary>
        /// Callback from the latest GetDevices call. While it is non-null, found devices go to it
        /// instead of _devices, so GetDevices then returns an empty list.
        /// </summary>
        private Action<IbtpDevice> _devicesFound;
        private IbtpCommunicationManager _ibtpCommunicationManager;

        public DeviceManager(bool allowWireless = false, bool allowAllDevices = false, bool onlyLivingDevices = false)
        {
            _allowWireless = allowWireless;
            _allowAllDevices = allowAllDevices;
            _onlyLivingDevices = onlyLivingDevices;
            ReloadNetwork();
        }

        private void ReloadNetwork()
        {
            if (_networkLoaded && !AutoRefreshNetwork)
                return;

            // Ethernet adapters always pass the filter, wireless ones pass when _allowWireless is
            // set, and _allowAllDevices lets every adapter type through. Grouping on the
            // lower-cased description containing "virtual" and ordering by that key ascending puts
            // the false group first. A physical adapter is therefore listed before one described
            // as a virtual adapter.
            var adapters =
                from c in NetworkInterface.GetAllNetworkInterfaces()
                where c.NetworkInterfaceType == NetworkInterfaceType.Ethernet || (_allowWireless && c.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) || _allowAllDevices
                group c by c.Description.ToLower().Contains("virtual")
                into con
                orderby con.Key
                ascending
                select con;

            // Flattening keeps the group order, so adapters are used in that order for sockets and
            // scans.
            _adapterList = adapters.SelectMany(x => x).ToArray();
            if (_onlyLivingDevices)
            {
                _adapterList = _adapterList.Where(con => con.OperationalStatus == OperationalStatus.Up).ToArray();
            }
            // A fresh communication manager replaces the previous one on each reload; the sockets
            // of the previous one are closed first, so handlers and listening state from earlier
            // calls end with them.
            Dispose();
            // Sockets are opened only for the adapters left after filtering.
            var udpClients = new UdpClientManager(_adapterList);

            _ibtpCommunicationManager = new IbtpCommunicationManager(udpClients.UdpClients);
            _networkLoaded = true;
        }

        /// <summary>
        /// Waits sleep milliseconds after each adapter's request. For example, 3 adapters with the
        /// default 300 give about 900 ms in total. Replies that arrive after the last wait still
        /// reach the handler but are not in the returned list.
        /// </summary>
        public List<IbtpDevice> GetDevices(Action<IbtpDevice> ibtpDeviceFoundCallback, int sleep = 300)
        {
            _devicesFound = ibtpDeviceFoundCallback;
            ReloadNetwork();
            // Both bags are renewed before any request is sent, because the handler reads these
            // fields while replies come in.
            _devices = new ConcurrentBag<IbtpDevice>();
            _foundDevices = new ConcurrentBag<PhysicalAddress>();
            foreach (var ibtpCom in _ibtpCommunicationManager.IbtpCommunications)
            {
                var com = ibtpCom.Value;
                com.FoundNewIbtpDeviceEventHandler += IbtpCom_FoundNewIbtpDeviceEventHandler;

                // Listening is started only once per communication. A communication kept across
                // calls, because AutoRefreshNetwork is false, is not started again.
                if (!com.IbtpListeningStarted)
                {
                    com.BeginListening();
                }
                com.SendRequestAll();
                if (sleep > 0)
                {
                    Thread.Sleep(sleep);
                }
            }
            return _devices.ToList();
        }

        public void Wink(IbtpDevice ibtpDevice)
        {
            if (ibtpDevice == null)
                return;

            Wink(ibtpDevice.NetworkAdapterIp, ibtpDevice.MacAddress);
        }
        /// <summary>
        /// The adapter IP has to equal the key of one of the currently loaded adapters. Otherwise
        /// the call quietly does nothing, and it gives the caller no result.
        /// </summary>
        public void Wink(IPAddress networkAdapterIp, PhysicalAddress macAddress)
        {
            if (networkAdapterIp == null ||
                macAddress == null)
                return;

            ReloadNetwork();

            IbtpCommunication ibtpCommunication;
            if (!_ibtpCommunicationManager.IbtpCommunications.TryGetValue(networkAdapterIp, out ibtpCommunication))
                return;
            ibtpCommunication.Wink(macAddress, null);
        }

        public void PowerReset(IbtpDevice ibtpDevice)
        {
            if (ibtpDevice == null)
                return;

            PowerReset(ibtpDevice.NetworkAdapterIp, ibtpDevice.MacAddress, ibtpDevice.IpAddress);
        }
        /// <summary>
        /// Same lookup as Wink, but the device's current IP is needed as well. A null in any
        /// argument ends the call without sending anything.
        /// </summary>
        public void PowerReset(IPAddress networkAdapterIp, PhysicalAddress macAddress, IPAddress address)
        {
            if (networkAdapterIp == null ||
                macAddress == null ||
                address == null)
                return;

            ReloadNetwork();

            IbtpCommunication ibtpCommunication;
            if (!_ibtpCommunicationManager.IbtpCommunications.TryGetValue(networkAdapterIp, out ibtpCommunication))
                return;
            ibtpCommunication.Reset(macAddress, address);
        }

        public void FactoryReset(IbtpDevice ibtpDevice)
        {
            if (ibtpDevice == null)
                return;

            FactoryReset(ibtpDevice.NetworkAdapterIp, ibtpDevice.MacAddress, ibtpDevice.IpAddress);
        }
        /// <summary>
        /// Follows the PowerReset pattern and forwards to the communication's FactoryReset.
        /// </summary>
        public void FactoryReset(IPAddress networkAdapterIp, PhysicalAddress macAddress, IPAddress address)
        {
            if (networkAdapterIp == null ||
                macAddress == null ||
                address == null)
                return;

            ReloadNetwork();

            IbtpCommunication ibtpCommunication;
            if (!_ibtpCommunicationManager.IbtpCommunications.TryGetValue(networkAdapterIp, out ibtpCommunication))
                return;
            ibtpCommunication.FactoryReset(macAddress, address);
        }

        public void NetworkReset(IbtpDevice ibtpDevice)
        {
            if (ibtpDevice == null)
                return;

            NetworkReset(ibtpDevice.NetworkAdapterIp, ibtpDevice.MacAddress, ibtpDevice.IpAddress);
        }
        /// <summary>
        /// Follows the PowerReset pattern and forwards to the communication's NetworkReset.
        /// </summary>
        public void NetworkReset(IPAddress networkAdapterIp, PhysicalAddress macAddress, IPAddress address)
        {
            if (networkAdapterIp == null ||
                macAddress == null ||
                address == null)
                return;

            ReloadNetwork();

            IbtpCommunication ibtpCommunication;
            if (!_ibtpCommunicationManager.IbtpCommunications.TryGetValue(networkAdapterIp, out ibtpCommunication))
                return;
            ibtpCommunication.NetworkReset(macAddress, address);
        }

        public void LegacyFactoryReset(IbtpDevice ibtpDevice)
        {
            if (ibtpDevice == null)
                return;

            LegacyFactoryReset(ibtpDevice.NetworkAdapterIp, ibtpDevice.MacAddress, ibtpDevice.IpAddress);
        }
        /// <summary>
        /// Follows the PowerReset pattern and forwards to the communication's LegacyFactoryReset.
        /// </summary>
        public void LegacyFactoryReset(IPAddress networkAdapterIp, PhysicalAddress macAddress, IPAddress address)
        {
            if (networkAdapterIp == null ||
                macAddress == null ||
                address == null)
                return;

            ReloadNetwork();

            IbtpCommunication ibtpCommunication;
            if (!_ibtpCommunicationManager.IbtpCommunications.TryGetValue(networkAdapterIp, out ibtpCommunication))
                return;
            ibtpCommunication.LegacyFactoryReset(macAddress, address);
        }

        /// <summary>
        /// Runs for every reply on every subscribed communication. Replies are matched by MAC with
        /// Equals, so a device seen on two adapters is reported only through the first reply.
        /// </summary>
        void IbtpCom_FoundNewIbtpDeviceEventHandler(object sender, IbtpDeviceEventArgs e)
        {
            var device = e.IbtpDevice;
            if (_foundDevices.Any(x => x.Equals(device.MacAddress)))
                return;

            _foundDevices.Add(device.MacAddress);

            if (_devicesFound != null)
            {
                _devicesFound(device);
            }
            else
            {
                _devices.Add(device);
            }
        }

        /// <summary>
        /// Unlike the command methods, this does not reload the network, so it uses the
        /// communications from the last load. It returns false for an unknown adapter or for any
        /// exception thrown while sending. It passes ip before newIp, unlike its own parameter
        /// order.
        /// </summary>
        public bool SetAddress(IPAddress newIp, IPAddress ip, IPAddress subnetMask, IPAddress gateway, IPAddress networkAdapterIp, PhysicalAddress macAddress)
        {
            if (networkAdapterIp == null)
                return false;

            IbtpCommunication ibtpCommunication;
            if (!_ibtpCommunicationManager.IbtpCommunications.TryGetValue(networkAdapterIp, out ibtpCommunication))
                return false;

            try
            {
                ibtpCommunication.SetIpConfiguration(macAddress, ip, newIp, subnetMask, gateway);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the sockets of the adapters loaded last.
        /// </summary>
        public void Dispose()
        {
            // The null-conditional covers the first call from ReloadNetwork in the constructor,
            // made before any manager exists.
            foreach (var ibtpCom in _ibtpCommunicationManager?.IbtpCommunications.Values ?? Enumerable.Empty<IbtpCommunication>())
                ibtpCom.Dispose();
        }
    }
}
