/*
 * Identifies a device over MTXP by its IP address and reports it through
 * FoundNewMtxpDeviceEventHandler. The constructor wraps the given hardware channel in one
 * MtxpCommunication and fills a name table. RequestMtxpDeviceInformation then connects to the
 * device, sends an identifier request, sends a module-list request only when several table entries
 * match, and sends a version request. It resolves the identifier to a table name by trying
 * progressively masked values, raises the event with the collected MtxpDevice, and disconnects.
 * Exceptions inside a request are logged rather than rethrown, and Dispose releases the wrapped
 * communication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Common.Logging;
using Brarivik.Common.Types;


namespace Brarivik.Protocols.Mtxp.Scan
{
    /// <summary>
    /// Every request reuses the one channel held in _mtxpCommunication, connecting it at the start
    /// of the call and disconnecting it at the end.
    /// </summary>
    public class MtxpScan : IDisposable
    {
        /// <summary>
        /// Created in the constructor and owned by this instance, so Dispose disposes it.
        /// </summary>
        private MtxpCommunication _mtxpCommunication;
        private static ILog _log = LogManager.GetLogger(typeof(MtxpScan));

        /// <summary>
        /// Occurs when [found new device].
        /// </summary>
        public event FoundNewMtxpDeviceEventDelegate FoundNewMtxpDeviceEventHandler;

        /// <summary>
        /// Each entry holds a device name (Item1), the identifier value it is matched against
        /// (Item2) and a module-list value (Item3) used only to tell apart entries that share the
        /// same identifier.
        /// </summary>
        private List<Tuple<string, uint, uint>> _deviceListForMtxpSearch = new List<Tuple<string, uint, uint>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MtxpScan"/> class.
        /// </summary>
        /// <param name="tcpCommunication">The TCP communication.</param>
        public MtxpScan(IHardwareCommunication tcpCommunication)
        {
            // The table must be filled here, before any request, because every lookup reads it.
            _mtxpCommunication = new MtxpCommunication(tcpCommunication);
            SetMtxpDeviceList();
        }

        /// <summary>
        /// Sets the ONLINEID list which is needed to read the MTXP device name.
        /// </summary>
        private void SetMtxpDeviceList()
        {
            // Several identifiers appear more than once, for example 0x01110119 for four FXEN
            // entries that differ only in Item3, so a lookup can return more than one name.
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-E-GW-EN", 0x0100801F, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-E-GW-EN-IP", 0x0110801F, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-E-GW-PN", 0x01208023, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-GW-EN", 0x01008010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-GW-EN-IP", 0x01108010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-GW-EN-PN", 0x01208010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-PG-EN", 0x0100C010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-PG-EN-DN-JA", 0x0100C020, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL20-PG-EN-IP", 0x0110C010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-EN", 0x01000010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-EN-DN", 0x01000020, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-EN-IP", 0x01100010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-EN-IP-DN", 0x01100020, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-EN-PN", 0x01200015, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-GW-PN-AC", 0x01200024, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-PG-DP", 0x01004012, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-PG-EN", 0x01004010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-PG-EN-DN", 0x01004020, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-PG-EN-IP", 0x01104010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("BL67-PG-EN-IP-DN", 0x01104020, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-IP", 0x01100019, 0x00804750));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-IP-CS30007", 0x01110119, 0x00804750));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-IP-CS30007 (2)", 0x01110122, 0x00804750));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-IP-DN", 0x0110001A, 0x00804750));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-IP-DN-CS30007", 0x0111011A, 0x00804750));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-MB", 0x01000019, 0x00804750));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IM16-0001-PN", 0x01200019, 0x00804750));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IOM88-0001-IP-CS30007", 0x01110119, 0x00605744));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IOM88-0001-IP-CS30007 (2)", 0x01110122, 0x00605744));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-IP-DN-CS30007", 0x0111011A, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-OM16-0001-IP-CS30007", 0x01110119, 0x00806705));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-OM16-0001-IP-CS30007 (2)", 0x01110122, 0x00806705));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-IP", 0x01100019, 0x00806955));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-IP-CS30007", 0x01110119, 0x00806955));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-IP-CS30007 (2)", 0x01110122, 0x00806955));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-IP-DN", 0x0110001A, 0x00806955));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-MB", 0x01000019, 0x00806955));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0001-PN", 0x01200019, 0x00806955));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FXEN-XSG16-0005-PN", 0x01210019, 0x00806955));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("DPC-49-HSEFD", 0x01304140, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("XNE-GWBR-2ETH-MB", 0x0000801F, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("XNE-GWBR-ETH-SL", 0x0040801F, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("XN-GWBR-ETHERNET-IP", 0x00108010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("XN-GWBR-MODBUS-TCP", 0x00008010, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("XN-XC600", 0x00550005, 0x00000000));
            _deviceListForMtxpSearch.Add(new Tuple<string, uint, uint>("FGEN-OM16-5001", 0x01510022, 0x00000000));
        }

        /// <summary>
        /// Requests the mtxp device information.
        /// </summary>
        /// <param name="macAddress">The mac address.</param>
        /// <param name="deviceIpAddress">The device ip address.</param>
        public void RequestMtxpDeviceInformation(System.Net.NetworkInformation.PhysicalAddress macAddress, System.Net.IPAddress deviceIpAddress)
        {
            // Set only after a successful connect, so the catch block disconnects only a channel
            // that was actually opened.
            bool connected = false;
            try
            {
                // If the connection is failed return
                if (!_mtxpCommunication.TcpCommunication.Connect(deviceIpAddress, 58554))
                {
                    _log.Error("Failed to read OnlineId, DeviceByte and Version from IP = " + deviceIpAddress + " via MTXP");
                    _log.Error("Because TCP connect failed");
                    return;
                }

                connected = true;

                // MAC and IP are set up front, so the event still carries them even when every
                // later request fails.
                MtxpDevice mtxpDevice = new MtxpDevice
                {
                    MacAddress = macAddress,
                    IpAddress = deviceIpAddress
                };

                // This default is kept when the identifier frame is missing or shorter than nine
                // bytes.
                byte deviceByte = 0x63;


                //OnlineId
                var onlineIdMtxpFrame = _mtxpCommunication.Send(BitConverter.ToUInt16(new byte[] { 0x0B, 0x01 }, 0), new byte[] { }, 100);

                // Without at least four data bytes the whole name lookup is skipped, and
                // OnlineIdString stays unset rather than being assigned.
                if (onlineIdMtxpFrame != null && onlineIdMtxpFrame.Data.Length >= 4)
                {
                    var originalData = onlineIdMtxpFrame.Data;
                    _log.Debug("onlineIdOriginalByteArray = " + BitConverter.ToString(onlineIdMtxpFrame.Data).Replace("-", "\u00a0").ToUpper());

                    // The identifier is assembled little-endian. Bytes 19 01 11 01 give
                    // 0x01110119. The long literals keep the top byte from overflowing int when it
                    // is 0x80 or higher.
                    long onlineIdOriginal = originalData[0] + originalData[1] * 256 + originalData[2] * 65536L + originalData[3] * 16777216L;

                    // This mask clears bits 8–11 and 16–19, while the mask on the next line clears
                    // only bits 8–11. For example, 0x01110319 becomes 0x01110019 with the full
                    // mask and 0x01100019 with this one.
                    long onlineIdWithIdMask = onlineIdOriginal & 0xFFF0F0FF;
                    long onlineIdWithIdMaskFull = onlineIdOriginal & 0xFFFFF0FF;
                    long onlineIdForSearch = onlineIdOriginal;

                    //search with original onlineId
                    var results = _deviceListForMtxpSearch.Where(v => v.Item2 == onlineIdForSearch).Select(v => v.Item1);

                    if (results.LongCount() > 0)
                    {
                        _log.Debug("Device found with onlineIdOriginal");
                        _log.Debug(string.Format("Device found via MTXP. Used ID for search = {0:X}", onlineIdForSearch) + " (Original ID)");
                    }

                    //search without hw variant
                    if (results.LongCount() == 0)
                    {
                        // This is the second attempt. For 0x01110319, the direct lookup finds
                        // nothing, and the value 0x01110019 tried here also finds nothing.
                        onlineIdForSearch = onlineIdWithIdMaskFull;
                        results = _deviceListForMtxpSearch.Where(v => v.Item2 == onlineIdForSearch).Select(v => v.Item1);

                        if (results.LongCount() > 0)
                        {
                            _log.Debug("Device found with onlineIdWithIdMaskFull");
                            _log.Debug(string.Format("Device found via MTXP. Used ID for search = {0:X}", onlineIdForSearch) + " (ID with full bit mask)");
                        }
                    }

                    //search without revision
                    if (results.LongCount() == 0)
                    {
                        // This is the third and broadest attempt. Continuing the example,
                        // 0x01100019 matches two entries, FXEN-IM16-0001-IP and
                        // FXEN-XSG16-0001-IP, which leads to the module-list step.
                        onlineIdForSearch = onlineIdWithIdMask;
                        results = _deviceListForMtxpSearch.Where(v => v.Item2 == onlineIdForSearch).Select(v => v.Item1);

                        if (results.LongCount() > 0)
                        {
                            _log.Debug("Device found with onlineIdWithIdMask");
                            _log.Debug(string.Format("Device found via MTXP. Used ID for search = {0:X}", onlineIdForSearch) + " (ID with bit mask)");
                        }
                    }

                    // Ambiguity is resolved against the identifier from whichever stage produced
                    // the matches.
                    if (results.LongCount() > 1)
                    {
                        _log.Debug("Multiple devices with the same OnlineID");

                        //modulelist
                        var moduleListMtxpFrame = _mtxpCommunication.Send(BitConverter.ToUInt16(new byte[] { 0x01, 0x00 }, 0), new byte[] { }, 100);

                        if (moduleListMtxpFrame != null && moduleListMtxpFrame.Data.Length >= 4)
                        {
                            // Data[0] is skipped, and bytes 1–3 are read little-endian into a
                            // value compared with Item3. If the reply is missing or short, results
                            // keeps its several matches and no name is chosen.
                            long moduleList = moduleListMtxpFrame.Data[1] + moduleListMtxpFrame.Data[2] * 256 + moduleListMtxpFrame.Data[3] * 65536L;

                            // Both the identifier and the module-list value must match. A module
                            // value that fits no entry leaves zero results.
                            results = _deviceListForMtxpSearch.Where(v => v.Item2 == onlineIdForSearch & v.Item3 == moduleList).Select(v => v.Item1);
                        }
                    }

                    string onlineIdString = "";
                    // A name is accepted only when exactly one entry remains. Both zero and
                    // several matches leave onlineIdString at its initial value.
                    if (results.LongCount() == 1)
                    {
                        onlineIdString = results.First();

                        _log.Debug("Found OnlineId = " + onlineIdString + " for IP = " + deviceIpAddress);
                    }
                    else
                    {
                        _log.Debug("Could not find OnlineId for IP = " + deviceIpAddress);
                    }

                    // onlineIdMtxpFrame still holds the identifier reply, so the device byte below
                    // is read from the identifier frame.
                    mtxpDevice.OnlineIdString = onlineIdString;

                    //DB
                    if (onlineIdMtxpFrame != null && onlineIdMtxpFrame.Data.Length >= 9)
                    {
                        // The ninth data byte of the identifier reply is used as the device byte,
                        // which is why the length check requires at least nine bytes.
                        deviceByte = onlineIdMtxpFrame.Data[8];

                        _log.Debug("Manufacturer byte = " + onlineIdMtxpFrame.Data[8] + " IP = " + deviceIpAddress);
                    }
                    else
                    {
                        _log.Debug("Could not find Manufacturer byte for IP = " + deviceIpAddress);
                    }
                }

                //set first
                mtxpDevice.Device = deviceByte;

                //Version
                _log.Debug("Try to find version of device with IP = " + deviceIpAddress + " via MTXP");

                // A null reply leaves Version unset, but the device is still reported below.
                var versionMtxpFrame = _mtxpCommunication.Send(BitConverter.ToUInt16(new byte[] { 0x09, 0x01 }, 0), new byte[] { }, 100);

                if (versionMtxpFrame != null)
                {
                    // Only the first DataLength bytes are decoded, so any bytes beyond that count
                    // in Data are ignored.
                    string receivedVersion = System.Text.Encoding.UTF8.GetString(versionMtxpFrame.Data, 0, (int)versionMtxpFrame.DataLength); ;
                    // Finds the first run of four dot-separated groups of one to three digits
                    // anywhere in the reply text. Any surrounding text is ignored.
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}");
                    System.Text.RegularExpressions.Match match = regex.Match(receivedVersion);

                    if (match.Success)
                    {
                        System.Net.IPAddress version;
                        if (System.Net.IPAddress.TryParse(match.Value, out version))
                        {
                            mtxpDevice.Version = version;
                            _log.Debug("Found version = " + mtxpDevice.Version + " IP = " + deviceIpAddress);
                        }
                        else
                        {
                            _log.Warn("Found version string with malformed format = " + match.Value + " IP = " + deviceIpAddress);
                        }
                    }
                    else
                    {
                        _log.Warn("Could not find version. IP = " + deviceIpAddress);
                    }
                }

                //all successfull
                FoundNewMtxpDeviceEventHandler?.Invoke(this, new MtxpDeviceEventArgs(mtxpDevice));

                // When an exception is thrown, the connection is closed in the catch block instead.
                connected = false;
                _mtxpCommunication.TcpCommunication.Disconnect();
            }
            catch (Exception e)
            {
                // A failure here drops the device for this request, and no event is raised.
                _log.Error("Failed to read OnlineId, DeviceByte and Version from IP = " + deviceIpAddress + " via MTXP");
                _log.Error(e.ToString());

                // If the exception was thrown before the connect succeeded, there is nothing to
                // close, so the disconnect is skipped.
                if (connected)
                {
                    try
                    {
                        // Wrapped in its own try so that a failing disconnect is logged and cannot
                        // escape the handler.
                        _mtxpCommunication.TcpCommunication.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex.ToString());
                    }
                }
            }
        }


        #region IDisposable Support

        /// <summary>
        /// Guards against disposing the communication twice when Dispose is called more than once.
        /// </summary>
        private bool _disposedValue = false;

        /// <summary>
        /// Only Dispose() calls this, always with true, so the disposing branch is the only one
        /// taken from the code here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // The communication was created in the constructor from the supplied channel,
                    // and this instance is responsible for releasing it.
                    _mtxpCommunication.Dispose();
                }

                _disposedValue = true;
            }
        }
        
        /// <summary>
        /// After disposal the instance keeps its reference to the disposed communication, so later
        /// requests go through a released object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
