/*
 * Finds devices on the network that support BEEP and reports, for each one, its operation mode,
 * its slaves and its master status. DoBeepScan starts from the base IBTP scan and adds any extra
 * IPs that answer. It then reads each device in parallel. A device with an AdapterIp is read over
 * IBTP through that adapter, and any other device is read over MTXP on Ethernet. Masters and
 * non-slaves form the result, and slaves are added only when no master already lists them.
 * ScanBeep caches the list in _lastBeepScan, and Wink needs that cache to find a device by MAC, so
 * a scan must run first.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

using Brarivik.DeviceService.Beep.Model;
using Brarivik.DeviceService.Base;
using Brarivik.DeviceService.Base.Model;
using Brarivik.Protocols.Ibtp;
using Brarivik.Protocols.Ibtp.Scan;
using Brarivik.Protocols.Mtxp.Connector;
using Brarivik.Protocols.Mtxp.Connector.Interface;


namespace Brarivik.DeviceService.Beep
{
    public class BeepService : BaseIbtpService
    {
        /// <summary>
        /// Null until the first ScanBeep call. A failed scan leaves the previous list in place.
        /// GetBeepDevice and GetScannedDeviceList read it.
        /// </summary>
        private List<ScannedBeepDevice> _lastBeepScan;

        /// <summary>
        /// Reports progress 1 at the start and 100 at the end. Any exception is logged and turned
        /// into a failure message rather than rethrown, and the call then returns the previous
        /// list, which may be null.
        /// </summary>
        public async Task<List<ScannedBeepDevice>> ScanBeep(IProgress<ScanProgress> progress, CancellationToken? ct, List<string> additionalIps)
        {
            try
            {
                SetScanProgress(progress, false, 1, LocalizeMessage("msgBeepScanStarted"));
                // Asks the underlying scan to refresh whenever an earlier scan result exists.
                _lastBeepScan = await DoBeepScan(progress, ct, _lastBeepScan != null, additionalIps);
                SetScanProgress(progress, true, 100, LocalizeMessage("msgBeepScanSuccessful"));
            }
            catch (Exception exception)
            {
                this.LogException(exception);
                SetScanProgress(progress, true, 100, LocalizeMessage("msgBeepScanFailed"));
            }
            return _lastBeepScan;
        }

        /// <summary>
        /// Merges the base scan with the extra IPs, reads the BEEP details of every device
        /// concurrently, and then orders the results as masters and non-slaves first, followed by
        /// slaves that no master lists.
        /// </summary>
        public async Task<List<ScannedBeepDevice>> DoBeepScan(IProgress<ScanProgress> progress, CancellationToken? ct, bool refresh, List<string> additionalIps)
        {
            List<ScannedDevice> ibtpScan = await this.GetIbtpScan(progress, ct, refresh);

            ConcurrentBag<ScannedBeepDevice> result = new ConcurrentBag<ScannedBeepDevice>();
            ConcurrentBag<ScannedBeepDevice> slaveCollection = new ConcurrentBag<ScannedBeepDevice>();

            float deviceIndex = 0;

            //Handle additional ips
            if (additionalIps != null)
            {
                foreach (string ip in additionalIps)
                {
                    // Skips an extra IP that the base scan already found, and adds one only if it
                    // was read and answers ping.
                    if (!ibtpScan.Any(sd => sd.Ip == ip))
                    {
                        // IPAddress.Parse throws on a malformed entry, which aborts the whole
                        // scan, and ScanBeep catches that.
                        ScannedDevice bd = await ReadScannedDeviceInfo(IPAddress.Parse(ip));
                        if (bd != null && bd.TasteRespondsToPing)
                        {
                            ibtpScan.Add(bd);
                        }
                    }
                }
            }

            await ParallelForEachAsync(ibtpScan, async sd =>
            {
                // Fills the progress range 70 to 99. The float index makes the division fractional
                // before the cast truncates it: with 4 devices, the second device gives 70 +
                // 30*1/4 = 77.5, reported as 77.
                SetScanProgress(progress, false, (int)(70 + 30 * deviceIndex++ / ibtpScan.Count), LocalizeMessage("msgBeepScanRetrievingInfo"));

                ScannedBeepDevice device = await this.ReadBeepInfo(sd, ibtpScan);

                // Null results (failed reads) and devices without BEEP support are dropped. Slaves
                // go to a separate bag so they can be filtered against the masters once every read
                // has finished.
                if (device != null && device.BeepSupported)
                {
                    if (device.BeepOperationMode != BeepOperationMode.BeepSlave) //ignore slaves at this point
                    {
                        result.Add(device);
                    }
                    else
                    {
                        slaveCollection.Add(device);
                    }
                }
            });

            //Check all slave devices to see if they already have been added... We don't need them in the UI
            List<ScannedBeepDevice> remainingSlaves = new List<ScannedBeepDevice>();
            foreach (ScannedBeepDevice slaveDevice in slaveCollection)
            {
                // A slave is dropped when any collected device lists a slave with the same MAC
                // string in its SlaveDevices.
                if (!result.Any(md => md.SlaveDevices != null && md.SlaveDevices.Any(cs => cs.Mac == slaveDevice.ScannedDevice?.Mac)))
                {
                    remainingSlaves.Add(slaveDevice);
                }
            }

            // The order within each bag is not specified, so callers should not rely on device
            // order beyond masters coming before remaining slaves.
            List<ScannedBeepDevice> returnList = result.ToList();
            returnList.AddRange(remainingSlaves.ToList());
            return returnList;
        }

        /// <summary>
        /// Returns true whenever Wink completes, including when no scanned device matched the MAC.
        /// </summary>
        public async Task<bool> NetworkWink(PhysicalAddress mac)
        {
            await Wink(mac);
            return true;
        }

        /// <summary>
        /// An empty AdapterIp means the device was not found through a local adapter, so MTXP is
        /// used. Any exception from either path yields null, and DoBeepScan then skips the device.
        /// </summary>
        private async Task<ScannedBeepDevice> ReadBeepInfo(ScannedDevice device, List<ScannedDevice> scannedDevices)
        {
            // Retrieve BEEP info via MTXP if the BEEP device is outside the subnet of the Argee network adapter of this machine
            if (string.IsNullOrEmpty(device.AdapterIp))
            {
                try
                {
                    return await this.ReadBeepInfoMtxp(device, scannedDevices);
                }
                catch (Exception e)
                {
                    return null;
                }
            }
            // Retrieve BEEP info via IBTP if the BEEP device is inside the subnet of the Argee network adapter of this machine
            else
            {
                // The connection is obtained for the local adapter address, while the device
                // itself is addressed by its MAC and IP.
                IbtpConnection ibtpConnection = GetConnection(IPAddress.Parse(device.AdapterIp));
                try
                {
                    return await this.ReadBeepInfoOnConnection(device, scannedDevices, ibtpConnection);
                }
                catch (Exception e)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads support first and stops with null if it is absent. Only a BeepMaster goes on to
        /// read its slave list and master status. Every other mode returns early with an empty
        /// slave list and MasterStatusSet false.
        /// </summary>
        private async Task<ScannedBeepDevice> ReadBeepInfoOnConnection(ScannedDevice device, List<ScannedDevice> scannedDevices, IbtpConnection ibtpConnection)
        {
            PhysicalAddress mac = PhysicalAddress.Parse(device.Mac);
            IPAddress ip = IPAddress.Parse(device.Ip);

            bool beepSupported = await this.GetBeepSupported(mac, ip, ibtpConnection);
            if (!beepSupported)
            {
                return null;
            }

            bool masterStatus;
            uint operationModeRead = await this.GetBeepOperationMode(mac, ip, ibtpConnection);
            // The raw value is cast without range checking. BeepActivated below is true for any
            // mode whose numeric value is positive.
            BeepOperationMode opMode = (BeepOperationMode)operationModeRead;
            masterStatus = false;

            List<ScannedDevice> slaves = new List<ScannedDevice>();

            if (opMode != BeepOperationMode.BeepMaster)
            {
                return new ScannedBeepDevice
                {
                    ScannedDevice = device,
                    BeepSupported = true,
                    BeepActivated = (short)opMode > 0,
                    SlaveDevices = slaves,
                    BeepOperationMode = opMode,
                    MasterStatusSet = masterStatus,
                };
            }

            uint slaveCount = await this.GetNumberOfSlaves(mac, ip, ibtpConnection);

            // The index is passed as ushort, so at most 65536 entries (0 to 65535) are read. For
            // example, a slave count of 3 reads indices 0, 1 and 2.
            for (uint idx = 0; idx < slaveCount && idx <= ushort.MaxValue; idx++)
            {
                ScannedDevice slave = await this.GetScanList(mac, ip, ibtpConnection, (ushort)idx, scannedDevices);
                // GetScanList returns null when the reported MAC is not in the scan, so such
                // slaves are left out.
                if (slave != null)
                {
                    slaves.Add(slave);
                }
            }
            masterStatus = await RetrieveMasterStatus(mac, ip, ibtpConnection);

            return new ScannedBeepDevice
            {
                ScannedDevice = device,
                BeepSupported = true,

                BeepActivated = (short)opMode > 0,
                SlaveDevices = slaves,

                BeepOperationMode = opMode,
                MasterStatusSet = masterStatus,
            };
        }


        private async Task<bool> RetrieveMasterStatus(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection)
        {
            // True when the first 16 bytes of the reply contain any non-zero byte. A null reply or
            // one shorter than 16 bytes also counts as set, so only 16 zero bytes give false.
            IbtpFrame reply = await ibtpConnection.ReadGom(mac, ip, 0x005A0008u, 0x00000100, new byte[0x40]);
            return reply == null || reply.GomData.Length < 16 || reply.GomData.Take(16).Any(b => b > 0);
        }

        private async Task<bool> RetrieveMasterStatus(IMtxpConnector mtxp)
        {
            byte[] reply = await mtxp.GetObjAsync(0x005A0008u, 0x100, 0x40);
            return reply == null || reply.Length < 16 || reply.Take(16).Any(b => b > 0);
        }

        /// <summary>
        /// True only when the first four bytes of the reply form a non-zero value. A null reply, a
        /// zero value or any exception, including a reply shorter than four bytes, gives false.
        /// </summary>
        private async Task<bool> GetBeepSupported(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection)
        {
            try
            {
                IbtpFrame reply = await ibtpConnection.ReadGom(mac, ip, 0x00630000u, 1);
                return (reply == null || BitConverter.ToUInt32(reply.GomData, 0) == 0)
    ? false
    : true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        private async Task<bool> GetBeepSupported(IMtxpConnector mtxp)
        {
            try
            {
                byte[] reply = await mtxp.GetObjAsync(0x00630000u, 1, 1);
                return (reply == null || BitConverter.ToUInt32(reply, 0) == 0)
    ? false
    : true;
            }
            catch (Exception e)
            {
                return false;
            }
        }



        /// <summary>
        /// Decodes the first four bytes of the reply in machine byte order. There is no null check,
        /// so a missing reply throws, and ReadBeepInfo turns that into a null device.
        /// </summary>
        private async Task<uint> GetNumberOfSlaves(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection)
        {
            IbtpFrame reply = await ibtpConnection.ReadGom(mac, ip, 0x005A0002u, 0);

            return BitConverter.ToUInt32(reply.GomData, 0);
        }

        private async Task<uint> GetNumberOfSlaves(IMtxpConnector mtxp)
        {
            byte[] reply = await mtxp.GetObjAsync(0x005A0002u, 0, 1);

            return BitConverter.ToUInt32(reply, 0);
        }

        /// <summary>
        /// Same decoding as the slave count. The caller casts the number to BeepOperationMode.
        /// </summary>
        private async Task<uint> GetBeepOperationMode(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection)
        {
            IbtpFrame reply = await ibtpConnection.ReadGom(mac, ip, 0x00630001u, 0);

            return BitConverter.ToUInt32(reply.GomData, 0);
        }

        private async Task<uint> GetBeepOperationMode(IMtxpConnector mtxp)
        {
            byte[] reply = await mtxp.GetObjAsync(0x00630001u, 0, 1);

            return BitConverter.ToUInt32(reply, 0);
        }

        /// <summary>
        /// Turns the first six reply bytes into uppercase hex without separators, e.g. 00 1B 2C 3D
        /// 4E 5F becomes "001B2C3D4E5F". This matches the Mac strings in the scan and the output of
        /// PhysicalAddress.ToString.
        /// </summary>
        private async Task<ScannedDevice> GetScanList(PhysicalAddress mac, IPAddress ip, IbtpConnection ibtpConnection, ushort index, List<ScannedDevice> scannedDevices)
        {
            IbtpFrame reply = await ibtpConnection.ReadGom(mac, ip, 0x005A0006u, index, new byte[64]);

            string macAddress = String.Join("", reply.GomData.Take(6).Select(b => $"{b:X2}").ToList());
            return scannedDevices.FirstOrDefault(sd => sd.Mac == macAddress);
        }

        /// <summary>
        /// Unlike the IBTP variant, this builds a new ScannedDevice from the reply instead of
        /// looking one up, so it never returns null. Every index yields a slave that carries only a
        /// Mac and possibly a type and order number.
        /// </summary>
        private async Task<ScannedDevice> GetScanList(IMtxpConnector mtxp, ushort index, List<ScannedDevice> scannedDevices)
        {
            byte[] reply = await mtxp.GetObjAsync(0x005A0006u, index, 0x1);

            string macAddress = String.Join("", reply.Take(6).Select(b => $"{b:X2}").ToList());
            // Bytes 8 to 11 hold the value used as the order number, decoded in machine byte
            // order.
            var orderNumberLo = BitConverter.ToUInt32(reply, 8);
            var orderNumberMi = BitConverter.ToUInt32(reply, 12);
            var orderNumberHi = BitConverter.ToUInt32(reply, 16);

            var bd = new ScannedDevice()
            {
                Mac = macAddress
            };
            var orderNumber = $"{orderNumberLo}";
            // DeviceType and OrderNumber are set only when GWList has the decimal string of that
            // value as a key. Otherwise both stay unset.
            if (!string.IsNullOrEmpty(orderNumber) && orderNumber != null && GWList.ContainsKey(orderNumber))
            {
                bd.DeviceType = GWList[orderNumber].ToUpper();
                bd.OrderNumber = orderNumber;
            }
            return bd;
        }

        private async Task<ScannedBeepDevice> ReadBeepInfoMtxp(ScannedDevice device, List<ScannedDevice> scannedDevices)
        {
            // Connects to the device's own IP on a fixed port. Disconnect runs in the finally
            // block before the using block disposes the connector.
            using (IMtxpConnector mtxp = MtxpConnector.OpenConnector("type:ETHERNET;address:" + device.Ip + ";port:58554"))
            {
                try
                {
                    // The parsed values are discarded. These calls only make a malformed MAC or IP
                    // throw before any object is read.
                    PhysicalAddress.Parse(device.Mac);
                    IPAddress.Parse(device.Ip);

                    bool beepSupported = await this.GetBeepSupported(mtxp);
                    if (!beepSupported)
                    {
                        return null;
                    }

                    bool masterStatus;
                    uint operationModeRead = await this.GetBeepOperationMode(mtxp);
                    BeepOperationMode opMode = (BeepOperationMode)operationModeRead;
                    masterStatus = false;

                    List<ScannedDevice> slaves = new List<ScannedDevice>();
                    if (opMode != BeepOperationMode.BeepMaster)
                    {
                        return new ScannedBeepDevice
                        {
                            ScannedDevice = device,
                            BeepSupported = true,
                            BeepActivated = (short)opMode > 0,
                            SlaveDevices = slaves,
                            BeepOperationMode = opMode,
                            MasterStatusSet = masterStatus,
                        };
                    }

                    uint slaveCount = await this.GetNumberOfSlaves(mtxp);

                    for (uint idx = 0; idx < slaveCount && idx <= ushort.MaxValue; idx++)
                    {
                        ScannedDevice slave = await this.GetScanList(mtxp, (ushort)idx, scannedDevices);
                        if (slave != null)
                        {
                            slaves.Add(slave);
                        }
                    }
                    masterStatus = await RetrieveMasterStatus(mtxp);

                    return new ScannedBeepDevice
                    {
                        ScannedDevice = device,
                        BeepSupported = true,

                        BeepActivated = (short)opMode > 0,
                        SlaveDevices = slaves,

                        BeepOperationMode = opMode,
                        MasterStatusSet = masterStatus,
                    };
                }
                finally
                {
                    mtxp.Disconnect();
                }
            }
        }

        /// <summary>
        /// Looks the device up in the last scan, so GetBeepDevice throws if no scan has run. An
        /// unknown MAC returns quietly. The same object 0x005A0016 is written with an empty payload
        /// over MTXP or IBTP, chosen by AdapterIp as in ReadBeepInfo.
        /// </summary>
        private async Task Wink(PhysicalAddress mac)
        {
            ScannedBeepDevice device = this.GetBeepDevice(mac);
            if (device?.ScannedDevice == null)
                return;
            // If the BEEP device is outside the subnet of Argee, send the identification request via MTXP
            if (string.IsNullOrEmpty(device.ScannedDevice.AdapterIp))
            {
                using (IMtxpConnector mtxp = MtxpConnector.OpenConnector("type:ETHERNET;address:" + device.ScannedDevice.Ip + ";port:58554"))
                {
                    try
                    {
                        await mtxp.SetObjAsync(0x005A0016u, 0x00, new byte[] { });
                        return;
                    }
                    finally
                    {
                        mtxp.Disconnect();
                    }
                }
            }

            // A new IBTP connection is created and disposed for this single write instead of using
            // GetConnection.
            using (IbtpConnection ibtp = new IbtpConnection(IPAddress.Parse(device.ScannedDevice.AdapterIp)))
            {
                await ibtp.WriteGom(mac, IPAddress.Parse(device.ScannedDevice.Ip), 0x005A0016u, 0, new byte[0]);
            }
        }

        /// <summary>
        /// Matches by comparing the stored Mac string with mac.ToString(). It returns null when no
        /// entry matches, and it throws only when no scan result exists at all.
        /// </summary>
        private ScannedBeepDevice GetBeepDevice(PhysicalAddress mac)
        {
            if (_lastBeepScan == null)
            {
                throw new Exception("Internal - Empty BEEP Scan list. Scan before get device");
            }
            return _lastBeepScan.FirstOrDefault(x => x.ScannedDevice?.Mac != null && x.ScannedDevice.Mac.Equals(mac.ToString()));
        }

        /// <summary>
        /// Returns the cached list itself, not a copy, and null before the first scan.
        /// </summary>
        public List<ScannedBeepDevice> GetScannedDeviceList()
        {
            return _lastBeepScan;
        }
    }
}
