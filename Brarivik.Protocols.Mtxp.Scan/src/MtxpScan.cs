/*
 * Queries one device over MTXP on a TCP connection and reports what it learns.
 * RequestMtxpDeviceInformation connects to the given IP and reads a four-byte OnlineId. It matches
 * that ID against a fixed name table: first exactly, then under two bit masks, and, when several
 * names share an ID, narrowed by a module-list value. It takes a manufacturer byte from the same
 * response and parses a dotted version number from a third request. The result is raised
 * synchronously through FoundNewMtxpDeviceEventHandler before the connection is closed. The
 * constructor fills the name table once; after that it is only read.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using Brarivik.Common.Logging;
using Brarivik.Common.Types;
using Brarivik.Protocols.Mtxp.FrameConverter;

#endregion

namespace Brarivik.Protocols.Mtxp.Scan
{
    /// <summary>
    /// Signature shared by MtxpScan and MtxpScanScheduler for the found-device event; the scheduler
    /// forwards the scan's sender and arguments unchanged.
    /// </summary>
    public delegate void FoundNewMtxpDeviceEventDelegate(object sender, MtxpDeviceEventArgs e);

    /// <summary>
    ///     Provides the Mtxp discovery process.
    /// </summary>
    public class MtxpScan : IDisposable
    {
        /// <summary>
        /// Static, so every MtxpScan instance writes to the same logger.
        /// </summary>
        private static ILog _log = LogManager.GetLogger(typeof(MtxpScan));
        /// <summary>
        /// Created in the constructor from the injected link and owned by this instance:
        /// Dispose(true) disposes it, and every request connects and disconnects through its
        /// TcpCommunication.
        /// </summary>
        private MtxpCommunication _mtxpCommunication;
        private bool _disposedValue; //To detect redundant calls

        /// <summary>
        /// Lookup table of (device name, OnlineId, module-list value); Item3 is compared only when
        /// several names remain for the same OnlineId.
        /// </summary>
        private readonly List<Tuple<string, uint, uint>> _deviceListForMtxpSearch =
            new List<Tuple<string, uint, uint>>();

        /// <summary>
        ///     List of devices and detected information
        /// </summary>
        public event FoundNewMtxpDeviceEventDelegate FoundNewMtxpDeviceEventHandler;

        /// <summary>
        /// Wraps the given hardware link in an MtxpCommunication and fills the name table before
        /// any request can use it; no connection is opened here.
        /// </summary>
        public MtxpScan(IHardwareCommunication tcpCommunication)
        {
            _mtxpCommunication = new MtxpCommunication(tcpCommunication);
            SetMtxpDeviceList();
        }

        /// <summary>
        ///     Create list of devices with OnlineId and modules to find the right OnlineId name
        /// </summary>
        private void SetMtxpDeviceList()
        {
            // Several OnlineIds repeat (17891609 and 17891618 each appear for four FXEN names,
            // 17825817 for two), so those entries are separated only by the module-list value in
            // Item3. Entry order does not matter, because a name is accepted only when exactly one
            // remains.
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-E-GW-EN", 16810015, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-E-GW-EN-IP", 17858591, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-E-GW-PN", 18907171, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-GW-EN", 16810000, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-GW-EN-IP", 17858576, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-GW-EN-PN", 18907152, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-PG-EN", 16826384, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-PG-EN-DN-JA", 16826400, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-PG-EN-IP", 17874960, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-EN", 16777232, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-EN-DN", 16777248, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-EN-IP", 17825808, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-EN-IP-DN", 17825824, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-EN-PN", 18874389, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-PN-AC", 18874404, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-PG-DP", 16793618, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-PG-EN", 16793616, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-PG-EN-DN", 16793632, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-PG-EN-IP", 17842192, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-PG-EN-IP-DN", 17842208, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-IP", 17825817, 8406864));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-IP-CS30007", 17891609, 8406864));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-IP-CS30007 (2)", 17891618, 8406864));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-IP-DN", 17825818, 8406864));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-IP-DN-CS30007", 17891610, 8406864));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-MB", 16777241, 8406864));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-PN", 18874393, 8406864));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IOM88-0001-IP-CS30007", 17891609, 6313796));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IOM88-0001-IP-CS30007 (2)", 17891618, 6313796));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IP-DN-CS30007", 17891610, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-OM16-0001-IP-CS30007", 17891609, 8414981));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-OM16-0001-IP-CS30007 (2)", 17891618, 8414981));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-IP", 17825817, 8415573));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-IP-CS30007", 17891609, 8415573));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-IP-CS30007 (2)", 17891618, 8415573));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-IP-DN", 17825818, 8415573));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-MB", 16777241, 8415573));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-PN", 18874393, 8415573));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0005-PN", 18939929, 8415573));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("DPC-49-HSEFD", 19939648, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("XNE-GWBR-2ETH-MB", 32799, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("XNE-GWBR-ETH-SL", 4227103, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("XN-GWBR-ETHERNET-IP", 1081360, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("XN-GWBR-MODBUS-TCP", 32784, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("XN-XC600", 5570565, 0));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FGEN-xxxx-5001", 22085666, 0));
        }

        /// <summary>
        /// Runs the full query against one device: connect, OnlineId request, optional module-list
        /// request, version request, then raise the event and disconnect. Nothing is returned;
        /// results reach callers only through FoundNewMtxpDeviceEventHandler, which is not raised
        /// if the connect fails or a step throws before it.
        /// </summary>
        public void RequestMtxpDeviceInformation(PhysicalAddress macAddress, IPAddress deviceIpAddress)
        {
            try
            {
                // Fixed TCP port for MTXP. On a failed connect the method only logs: no event is
                // raised and Disconnect is not called.
                if (!_mtxpCommunication.TcpCommunication.Connect(deviceIpAddress, 58554))
                {
                    _log.Error("Failed to read OnlineId, DeviceByte and Version from IP = " + deviceIpAddress + " via MTXP");
                    _log.Error("Because TCP connect failed");
                }
                else
                {
                    // MAC and IP come from the caller. OnlineIdString stays null when the OnlineId
                    // response is missing and becomes "" when no unique name matched; Version
                    // stays null when no version is parsed.
                    var mtxpDevice = new MtxpDevice { MacAddress = macAddress, IpAddress = deviceIpAddress };
                    // Fallback manufacturer byte, kept when the OnlineId response is missing,
                    // shorter than four bytes, or shorter than nine bytes.
                    byte device = 99;

                    // Get OnlineId
                    var mtxpResponse = _mtxpCommunication.Send(BitConverter.ToUInt16(new byte[] { 11, 1 }, 0), new byte[0],
                        100);
                    // A null response or fewer than four data bytes skips all OnlineId and
                    // manufacturer-byte handling; the version request below still runs.
                    if (mtxpResponse != null && mtxpResponse.Data.Length >= 4)
                    {
                        var onlineIdByteArray = mtxpResponse.Data;
                        _log.Debug("onlineIdOriginalByteArray = " +
                                   BitConverter.ToString(mtxpResponse.Data).Replace("-", "\u00A0").ToUpper());
                        // The first four data bytes form the OnlineId little-endian: bytes 0x10,
                        // 0x23, 0x45, 0x01 give 0x01452310. The L suffixes keep the upper products
                        // in long arithmetic, so a top byte of 0x80 or more does not wrap to a
                        // negative int.
                        long onlineIdOriginalByteArray = onlineIdByteArray[0] +
                                                         onlineIdByteArray[1] * 0x100 +
                                                         onlineIdByteArray[2] * 0x10000L +
                                                         onlineIdByteArray[3] * 0x1000000L;
                        // Clears bits 8–11 only: 0x01452310 becomes 0x01452010.
                        long onlineIdWithIdMaskFull = onlineIdOriginalByteArray & 0xFFFFF0FFL;
                        // Also clears bits 16–19: 0x01452310 becomes 0x01402010.
                        long onlineIdWithIdMask = onlineIdOriginalByteArray & 0xFFF0F0FFL;

                        long onlineIdForSearch = onlineIdOriginalByteArray;
                        // The queries are deferred and capture the variable onlineIdForSearch, so
                        // each LongCount reruns the filter with its current value; every stage
                        // below reassigns the variable and the query together.
                        var deviceNameList = _deviceListForMtxpSearch.Where(v => v.Item2 == onlineIdForSearch)
                            .Select(v => v.Item1);
                        // Search order is exact ID, then ID with bits 8–11 cleared, then with bits
                        // 8–11 and 16–19 cleared. A later stage runs only when the earlier ones
                        // found nothing, so an exact match always wins.
                        if (deviceNameList.LongCount() > 0)
                        {
                            _log.Debug("Device found with onlineIdOriginal");
                            _log.Debug($"Device found via MTXP. Used ID for search = {onlineIdForSearch:X}" +
                                      " (Original ID)");
                        }
                        if (deviceNameList.LongCount() == 0)
                        {
                            onlineIdForSearch = onlineIdWithIdMaskFull;
                            deviceNameList = _deviceListForMtxpSearch.Where(v => v.Item2 == onlineIdForSearch)
                                .Select(v => v.Item1);
                            if (deviceNameList.LongCount() > 0)
                            {
                                _log.Debug("Device found with onlineIdWithIdMaskFull");
                                _log.Debug($"Device found via MTXP. Used ID for search = {onlineIdForSearch:X}" +
                                          " (ID with full bit mask)");
                            }
                        }
                        // Last fallback; if this also finds nothing, the list stays empty and
                        // OnlineIdString ends as an empty string.
                        if (deviceNameList.LongCount() == 0)
                        {
                            onlineIdForSearch = onlineIdWithIdMask;
                            deviceNameList = _deviceListForMtxpSearch.Where(v => v.Item2 == onlineIdForSearch)
                                .Select(v => v.Item1);
                            if (deviceNameList.LongCount() > 0)
                            {
                                _log.Debug("Device found with onlineIdWithIdMask");
                                _log.Debug($"Device found via MTXP. Used ID for search = {onlineIdForSearch:X}" +
                                          " (ID with bit mask)");
                            }
                        }

                        // More than one name for the matched ID: ask for the module list and keep
                        // only entries whose Item3 equals it, still using the ID from whichever
                        // stage matched.
                        if (deviceNameList.LongCount() > 1)
                        {
                            _log.Debug("Multiple devices with the same OnlineID");
                            // Get module list
                            mtxpResponse = _mtxpCommunication.Send(BitConverter.ToUInt16(new byte[] { 1, 0 }, 0), new byte[0],
                                100);
                            // If this request returns null or fewer than four bytes, the list
                            // keeps its several names and no OnlineId is chosen below.
                            if (mtxpResponse != null && mtxpResponse.Data.Length >= 4)
                            {
                                // Bytes 1–3 form the module-list value little-endian and byte 0 is
                                // skipped: data bytes x, 0x01, 0x02, 0x03 give 0x030201.
                                long moduleList = mtxpResponse.Data[1] +
                                                  mtxpResponse.Data[2] * 0x100 +
                                                  mtxpResponse.Data[3] * 0x10000L;
                                // This filter can leave zero, one or several names; only exactly
                                // one counts as a match.
                                deviceNameList =
                                    _deviceListForMtxpSearch.Where(v => v.Item2 == onlineIdForSearch && v.Item3 == moduleList)
                                        .Select(v => v.Item1);
                            }
                        }
                        // Stays empty unless exactly one name survives, so zero matches and
                        // unresolved duplicates both end as an empty OnlineIdString.
                        var onlineId = "";
                        if (deviceNameList.LongCount() == 1)
                        {
                            onlineId = deviceNameList.First();
                            _log.Debug($"Found OnlineId = {onlineId} for IP = {deviceIpAddress}");
                        }
                        else
                        {
                            _log.Debug($"Could not find OnlineId for IP = {deviceIpAddress}");
                        }
                        mtxpDevice.OnlineIdString = onlineId;

                        // Get ManufacturerByte = DeviceByte
                        if (onlineIdByteArray.Length >= 9)
                        {
                            // Byte 8 of the OnlineId response is the manufacturer byte; it is read
                            // only when that response has at least nine bytes.
                            device = onlineIdByteArray[8];
                            _log.Debug("Manufacturer byte = " + onlineIdByteArray[8] + " IP = " + deviceIpAddress);
                        }
                        else
                        {
                            _log.Debug("Could not find Manufacturer byte for IP = " + deviceIpAddress);
                        }
                    }
                    // Assigned outside the OnlineId branch, so Device holds either the byte read
                    // above or the default.
                    mtxpDevice.Device = device;

                    _log.Debug("Try to find version of device with IP = " + deviceIpAddress + " via MTXP");
                    // Version request. On a little-endian host BitConverter turns these two bytes
                    // into 0x0109, just as {11, 1} above gives 0x010B and {1, 0} gives 0x0001.
                    mtxpResponse = _mtxpCommunication.Send(BitConverter.ToUInt16(new byte[] { 9, 1 }, 0), new byte[0],
                        100);
                    // Unlike the OnlineId response, only null is checked here; the text is decoded
                    // from the first DataLength bytes of Data.
                    if (mtxpResponse != null)
                    {
                        var versionStringOriginal =
                            Encoding.UTF8.GetString(mtxpResponse.Data, 0, (int)mtxpResponse.DataLength);
                        var regexObj = new Regex(@"[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}");
                        var matchResult = regexObj.Match(versionStringOriginal);
                        if (matchResult.Success)
                        {
                            IPAddress version;
                            if (IPAddress.TryParse(matchResult.Value, out version))
                            {
                                mtxpDevice.Version = version;
                                _log.Debug("Found version = " + mtxpDevice.Version + " IP = " + deviceIpAddress);
                            }
                            else
                            {
                                _log.Warn("Found version string with malformed format = " + matchResult.Value + " IP = " + deviceIpAddress);
                            }
                        }
                        else
                        {
                            _log.Warn("Could not find version. IP = " + deviceIpAddress);
                        }
                    }
                    // Raised synchronously on the calling thread, before the disconnect, whenever
                    // the connect succeeded and nothing threw earlier, even if some fields are
                    // unset.
                    FoundNewMtxpDeviceEventHandler?.Invoke(this, new MtxpDeviceEventArgs(mtxpDevice));
                    _mtxpCommunication.TcpCommunication.Disconnect();
                }
            }
            catch (Exception ex)
            {
                // Any exception lands here, including one thrown by Connect or by an event
                // subscriber; the failure is logged and Disconnect is still called.
                _log.Error("Failed to read OnlineId, DeviceByte and Version from IP = " + deviceIpAddress + " via MTXP");
                _log.Error(ex.ToString());
                _mtxpCommunication.TcpCommunication.Disconnect();
            }
        }

        #region IDisposable Support

        /// <summary>
        ///     Free managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        ///     True if function was called by your code, otherwise the function
        ///     was called by the frameworks finalizer.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // _disposedValue makes every Dispose call after the first do nothing.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Only the MtxpCommunication is released, and only on the disposing path.
                    _mtxpCommunication.Dispose();
                }

                _disposedValue = true;
            }
        }

        /// <summary>
        /// Public entry point; it always takes the disposing path.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
