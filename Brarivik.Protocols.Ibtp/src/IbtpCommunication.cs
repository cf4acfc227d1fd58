using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Brarivik.Common.Logging;
using static Brarivik.Common.Types.CommonEnums;

namespace Brarivik.Protocols.Ibtp
{
    public class IbtpCommunication : IIbptCommunication, IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Private Members

        /// <summary>
        /// Shared helpers instance, used to turn IP addresses into numbers for the subnet check and
        /// for encoding the gateway.
        /// </summary>
        private IbtpHelpers _helpers;
        private UdpClient _udpClientForSending;
        private IPAddress _adapterIp;
        /// <summary>
        /// Set only by the constructor lookup and stays null when no interface that is up carries
        /// _adapterIp; the send methods use it as it is in their subnet comparison.
        /// </summary>
        private IPAddress _adapterSubnetmask;
        /// <summary>
        /// Set only by Dispose(true); the receive callback checks it so that it stops re-arming
        /// once the client has been closed.
        /// </summary>
        private bool _disposed;
        private IbtpFrameConverter _ibtpFrameConverter;

        /// <summary>
        /// Reply store keyed by arrival number from _foundIbtpFramesCounter. Only frames with a GOM
        /// UID that is not all zeros are added. GetIbtpFrame removes each matched frame and each
        /// stale non-matching one, so a given reply is returned by at most one search.
        /// </summary>
        private ConcurrentDictionary<int, IbtpFrame> _foundIbtpFramesWithGomUid = new ConcurrentDictionary<int, IbtpFrame>();
        private ConcurrentDictionary<int, Task> _foundFrameTasks = new ConcurrentDictionary<int, Task>();

        /// <summary>
        /// Next free key for the reply store; it only grows and is raised under the lock right
        /// after each insert. Removed keys are never reused, so GetIbtpFrame scans every number
        /// handed out since construction.
        /// </summary>
        private int _foundIbtpFramesCounter;
        /// <summary>
        /// Limit in milliseconds for both search loops; a search that finds nothing returns null
        /// after about this long.
        /// </summary>
        private int _maxTimeToSearchForArgeeIbtpFrames = 500; // the search will be stopped after this time

        /// <summary>
        /// Five minutes: while scanning, GetIbtpFrame drops each non-matching frame received at or
        /// before the current time minus this span.
        /// </summary>
        private TimeSpan _removeArgeeIbtpFramesTimeSpan = new TimeSpan(0, 5, 0); // removes all Argee IBTP frames that have been received earlier than this time span before start of the search method
        /// <summary>
        /// Held for each insert together with its counter increment, and for each key's check, read
        /// and remove in GetIbtpFrame, so these steps never interleave.
        /// </summary>
        private object _lockObjectForFoundIbtpFramesWithGomUid = new object();

        /// <summary>
        /// Set by BeginListening and never cleared; GetActiveProtocolsAsync reads it to decide
        /// whether to start the receive loop.
        /// </summary>
        private bool _ibtpListeningStarted = false;
        #endregion

        public event FoundNewIbtpDeviceEventDelegate FoundNewIbtpDeviceEventHandler;
        public event FoundNewIbtpFrameEventDelegate FoundNewIbtpFrameEventHandler;
        public event ErrorMessagesEventDelegate ErrorMessagesEventHandler;

        /// <summary>
        /// When true, the receive callback logs every raw datagram at Debug level before handing it
        /// off for processing.
        /// </summary>
        public bool LogTimeCriticalParts { get; set; } = false;

        public bool IbtpListeningStarted => _ibtpListeningStarted;

        #region Constructor

        /// <summary>
        /// Default constructor, 
        /// </summary>
        /// <param name="udpClientForSending">udp communication instance used for sending</param>
        /// <param name="adapterIp">ip address of ethernet adapter that is used for communication with IBTP devices in general.</param>
        public IbtpCommunication(UdpClient udpClientForSending, IPAddress adapterIp)
        {
            _udpClientForSending = udpClientForSending;
            _adapterIp = adapterIp;

            // The subnet mask is looked up only once, here; if the lookup fails, the finder logs a
            // warning and _adapterSubnetmask stays null.
            if (FindSubnetmaskForNetworkInterfaceWithIp(_adapterIp, out var foundSubnetmask)) _adapterSubnetmask = foundSubnetmask;

            _helpers = IbtpHelpers.HelpersInstance;
            _ibtpFrameConverter = new IbtpFrameConverter();
        }

        #endregion

        #region Methods for IBTP commands

        public void SetIpConfigurationToAllDevices(PhysicalAddress macAddress, IPAddress oldIpAddress, IPAddress newIpAddress, IPAddress subNetMask, IPAddress gateway)
        {
            // Differs from SetIpConfiguration only in the command byte, 2 here and 5 there.
            // CreateAndSendErrorMessage reports an error reply (opcode 0x03) to either command as
            // DeclinedIpConfigurationChange.
            SetIpConfigurationGeneral(macAddress, oldIpAddress, newIpAddress, subNetMask, gateway, 2);
        }

        public void SetIpConfiguration(PhysicalAddress macAddress, IPAddress oldIpAddress, IPAddress newIpAddress, IPAddress subNetMask, IPAddress gateway)
        {
            SetIpConfigurationGeneral(macAddress, oldIpAddress, newIpAddress, subNetMask, gateway, 5);
        }

        private void SetIpConfigurationGeneral(PhysicalAddress macAddress, IPAddress oldIpAddress, IPAddress newIpAddress, IPAddress subNetMask, IPAddress gateway, byte command)
        {
            // The frame carries the new address, mask and gateway and selects the device by MAC.
            // It is sent to oldIpAddress, the address the device holds before the change, and
            // SendDataViaUdp turns that into a broadcast when it lies outside the adapter's
            // subnet.
            var ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                IpAddress = newIpAddress,
                SubNetMask = subNetMask,
                GatewayAddress = Convert.ToUInt32(_helpers.IpstrToLong(gateway.ToString(), true)),
                Cmd = command,
                Ver = IbtpFrame.IbtpVersion102
            };
            var ibtpFrameByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpFrameByteArray, oldIpAddress);
        }

        public void Wink(PhysicalAddress macAddress, IPAddress ipAddress = null)
        {
            // With ipAddress left null, SendDataViaUdp broadcasts the frame, and the MAC in it
            // picks the device.
            var ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = 7, //Hex:0x07, Dec:7 => Command 'Wink'
                Ver = IbtpFrame.IbtpVersion102
            };
            var ibtpFrameByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpFrameByteArray, ipAddress);
        }

        public void Reset(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            // Fire-and-forget like the other plain command methods: nothing waits for an answer. A
            // device reply only shows up through the receive events, and only while listening is
            // active.
            var ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = 102, //Hex:0x66, Dec: 102 => Command 'Reset'
                Ver = IbtpFrame.IbtpVersion102
            };
            var ibtpFrameByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpFrameByteArray, ipAddress);
        }

        /// <summary>
        /// reset all user settings (tbus,...) to the default values and with that command the dns server settings are set to "Off" (BLID5 and BIID5)
        /// </summary>
        /// <param name="macAddress"></param>
        /// <param name="ipAddress"></param>
        public void LegacyFactoryReset(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            var ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = 6, //Hex:0x06, Dec: 6 => Command 'LegacyFactoryReset'
                Ver = IbtpFrame.IbtpVersion102
            };
            var ibtpFrameByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpFrameByteArray, ipAddress);
        }

        public void FactoryReset(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            // Built with IbtpVersion112, as are NetworkReset and the GOM access frames, whereas
            // the other plain commands use IbtpVersion102.
            var ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = 15,
                Ver = IbtpFrame.IbtpVersion112
            };
            var ibtpFrameByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpFrameByteArray, ipAddress);
        }

        public void NetworkReset(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            var ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = 14,
                Ver = IbtpFrame.IbtpVersion112
            };
            var ibtpFrameByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpFrameByteArray, ipAddress);
        }

        public GetActiveProtocolsResultEnum GetActiveProtocols(PhysicalAddress macAddress, IPAddress deviceIpAddress, out ActiveProtocolsType activeProtocols)
        {
            // Outcome: NoAnswer if no matching reply arrives within the search window, and Failure
            // if the reply carries fewer than 2 data bytes. Success needs at least one of the four
            // known bits set; a 2-byte reply with none of them set leaves NotSet.
            var resultEnum = GetActiveProtocolsResultEnum.NotSet;
            activeProtocols = ActiveProtocolsType.None;
            var gomUidProtocolInfo = new byte[] { 0x00, 0x27, 0x11, 0x41 }; // Hardware info GOM-UID = 39 (0x0027) Instance 65(0x41) = active protocols

            // Captured before sending, so the search rejects stored replies for the same MAC and
            // UID that arrived before this request.
            var currentTime = DateTime.Now;
            // Reads 2 bytes (size 0x0002) at instance 0, with an empty payload.
            GomObjectAccess(GomObjectAccessType.Read, macAddress, deviceIpAddress, gomUidProtocolInfo, 0x0002, 0x0000, new byte[0]);

            var ibtpFrame = SearchIbtpFrameWithGomUid(macAddress, gomUidProtocolInfo, currentTime);
            if (ibtpFrame != null && ibtpFrame.GomData.Length < 2)
                resultEnum = GetActiveProtocolsResultEnum.Failure;
            else if (ibtpFrame != null)
            {
                // BitArray numbers bits from the least significant bit of the first byte, so bits
                // 8 to 15 come from the second byte. Example: GomData {0x05, 0x80} sets bits 0, 2
                // and 15, giving StandardEthernet | ModbusTcpIp | ProfinetRt.
                var protocolBitArray = new BitArray(ibtpFrame.GomData.Take(2).ToArray());

                if (protocolBitArray[0]) activeProtocols |= ActiveProtocolsType.StandardEthernet;
                if (protocolBitArray[1]) activeProtocols |= ActiveProtocolsType.EthernetIp;
                if (protocolBitArray[2]) activeProtocols |= ActiveProtocolsType.ModbusTcpIp;
                if (protocolBitArray[15]) activeProtocols |= ActiveProtocolsType.ProfinetRt;
            }
            else
                resultEnum = GetActiveProtocolsResultEnum.NoAnswer;

            // activeProtocols can only be non-empty when a frame was found, so ibtpFrame is not
            // null inside this block.
            if (activeProtocols != ActiveProtocolsType.None)
            {
                var ibtpDevice = _ibtpFrameConverter.ConvertIbtpFrameToIbtpDevice(ibtpFrame, _adapterIp);
                ibtpDevice.HasActiveProtocols = true;
                ibtpDevice.ActiveProtocols = activeProtocols;

                resultEnum = GetActiveProtocolsResultEnum.Success;
                // The device event is raised only here, on success, carrying the active protocols;
                // the async variant returns the device instead and raises no event.
                FoundNewIbtpDeviceEventHandler?.Invoke(this, new IbtpDeviceEventArgs(ibtpDevice));
            }

            return resultEnum;
        }

        public async Task<IbtpDevice> GetActiveProtocolsAsync(PhysicalAddress mac, IPAddress ip)
        {
            // Unlike the sync version, this passes no minimum receive time, so an older stored
            // reply for the same MAC and UID can be returned. It returns null for no answer, for a
            // short reply and for a reply with no known bit set alike.
            var activeProtocols = ActiveProtocolsType.None;
            var gomUidProtocolInfo = new byte[] { 0x00, 0x27, 0x11, 0x41 }; // Hardware info GOM-UID = 39 (0x0027) Instance 65(0x41) = active protocols

            // Starts the receive loop if needed so the reply can reach the store; the synchronous
            // methods do not do this and depend on BeginListening having been called already.
            if (!_ibtpListeningStarted) BeginListening();
            GomObjectAccess(GomObjectAccessType.Read, mac, ip, gomUidProtocolInfo, 0x0002, 0x0000, new byte[0]);

            var ibtpFrame = await SearchIbtpFrameWithGomUidAsync(mac, gomUidProtocolInfo);
            if (ibtpFrame != null && ibtpFrame.GomData.Length >= 2)
            {
                var protocolBitArray = new BitArray(ibtpFrame.GomData.Take(2).ToArray());

                if (protocolBitArray[0]) activeProtocols |= ActiveProtocolsType.StandardEthernet;
                if (protocolBitArray[1]) activeProtocols |= ActiveProtocolsType.EthernetIp;
                if (protocolBitArray[2]) activeProtocols |= ActiveProtocolsType.ModbusTcpIp;
                if (protocolBitArray[15]) activeProtocols |= ActiveProtocolsType.ProfinetRt;
            }

            //Return null, if the device has no active protocols
            if (activeProtocols == ActiveProtocolsType.None) return null;

            var ibtpDevice = _ibtpFrameConverter.ConvertIbtpFrameToIbtpDevice(ibtpFrame, _adapterIp);
            ibtpDevice.HasActiveProtocols = true;
            ibtpDevice.ActiveProtocols = activeProtocols;
            return ibtpDevice;

        }

        public HasActiveProtocolsResultEnum HasActiveProtocols(PhysicalAddress macAddress, IPAddress deviceIpAddress, out bool hasActiveProtocols)
        {
            var resultEnum = HasActiveProtocolsResultEnum.NotSet;
            // Each result is passed through as the matching value, so NotSet stays NotSet;
            // hasActiveProtocols is true when any flag bit is set, which can only happen together
            // with Success.
            var getActiveProtocolsResult = GetActiveProtocols(macAddress, deviceIpAddress, out var activeProtocols);

            if (getActiveProtocolsResult == GetActiveProtocolsResultEnum.Success)
                resultEnum = HasActiveProtocolsResultEnum.Success;
            else if (getActiveProtocolsResult == GetActiveProtocolsResultEnum.Failure)
                resultEnum = HasActiveProtocolsResultEnum.Failure;
            else if (getActiveProtocolsResult == GetActiveProtocolsResultEnum.NoAnswer)
                resultEnum = HasActiveProtocolsResultEnum.NoAnswer;
            hasActiveProtocols = (ushort)activeProtocols != 0;
            return resultEnum;
        }

        public Boolean GetProfinetName(PhysicalAddress macAddress, IPAddress deviceIpAddress, out string profinetName)
        {
            // Returns true as soon as any matching reply arrives, even one whose name decodes to
            // an empty string; false means no reply within the search window.
            var success = false;
            profinetName = "";

            var gomUidProfinetName = new byte[] { 0x00, 0x2D, 0x00, 0x01 };

            var currentTime = DateTime.Now;
            // Requests 0x006C (108) bytes at instance 0.
            GomObjectAccess(GomObjectAccessType.Read, macAddress, deviceIpAddress, gomUidProfinetName, 0x006C, 0x0000, new byte[0]);
            var ibtpFrame = SearchIbtpFrameWithGomUid(macAddress, gomUidProfinetName, currentTime);
            if (ibtpFrame != null)
            {
                success       = true;
                // The whole GOM data is decoded as UTF-8, then NUL padding is stripped from both
                // ends, then whitespace.
                profinetName = (Encoding.UTF8.GetString(ibtpFrame.GomData, 0, ibtpFrame.GomData.Length)).Trim('\0').Trim();
            }
            return success;
        }

        public async Task<string> GetProfinetNameAsync(PhysicalAddress macAddress, IPAddress deviceIpAddress)
        {
            var gomUidProfinetName = new byte[] { 0x00, 0x2D, 0x00, 0x01 };

            // Sends with the async UDP path and searches without a minimum receive time. An empty
            // string is returned both when no reply arrives and when the device name is empty.
            await GomObjectAccessAsync(GomObjectAccessType.Read, macAddress, deviceIpAddress, gomUidProfinetName, 0x006C, 0x0000, new byte[0]);
            var ibtpFrame = await SearchIbtpFrameWithGomUidAsync(macAddress, gomUidProfinetName);
            string profinetName = string.Empty;
            if (ibtpFrame != null)
            profinetName = (Encoding.UTF8.GetString(ibtpFrame.GomData, 0, ibtpFrame.GomData.Length)).Trim('\0').Trim();
            return profinetName;
        }

        public Boolean SetProfinetName(PhysicalAddress macAddress, IPAddress deviceIpAddress, string name)
        {
            var success = false;
            var gomUidProfinetName = new byte[] { 0x00, 0x2D, 0x00, 0x01 };

            var currentTime = DateTime.Now;

            // Always a 107-byte padded buffer for names whose UTF-8 length equals their character
            // count; the buffer's byte count becomes the GOM size.
            var nameBytes = GetNameBytes(name);

            // Convert.ToByte throws OverflowException if the byte count exceeds 255.
            GomObjectAccess(GomObjectAccessType.Write, macAddress, deviceIpAddress, gomUidProfinetName, Convert.ToByte(nameBytes.Count()), 0x0000, nameBytes.ToArray());

            var ibtpFrame = SearchIbtpFrameWithGomUid(macAddress, gomUidProfinetName, currentTime);
            // Only a reply with opcode 0x02 counts as accepted; an error reply (0x03) or no reply
            // gives false.
            if (ibtpFrame != null && ibtpFrame.Opcode == 0x02)
            {
                success = true;
            }
            return success;
        }

        public async Task<bool> SetProfinetNameAsync(PhysicalAddress mac, IPAddress ip, string name)
        {
            var gomUidProfinetName = new byte[] { 0x00, 0x2D, 0x00, 0x01 };

            var nameBytes = GetNameBytes(name);

            // Same size conversion as the synchronous setter, with the same OverflowException
            // above 255 bytes; the write itself goes through the synchronous send.
            var nameByteSize = Convert.ToByte(nameBytes.Length);
            GomObjectAccess(GomObjectAccessType.Write, mac, ip, gomUidProfinetName, nameByteSize, 0x0000, nameBytes);

            var ibtpFrame = await SearchIbtpFrameWithGomUidAsync(mac, gomUidProfinetName);
            return (ibtpFrame != null && ibtpFrame.Opcode == 0x02);
        }

        private static byte[] GetNameBytes(string name)
        {
            // Cuts the name to 107 characters; a null name throws NullReferenceException here.
            if (name.Length > 107)
                name = name.Substring(0, 107);

            var nameBytes = Encoding.UTF8.GetBytes(name.Trim()).ToList();
            // Pads with zero bytes counted from the character length of the cut, untrimmed name.
            // Example: "abc" encodes to 3 bytes plus 104 zeros, giving 107.
            nameBytes.AddRange(Enumerable.Repeat<byte>(0, 107 - name.Length));
            return nameBytes.ToArray();
        }

        public enum GetActiveProtocolsResultEnum : int
        {
            /// <summary>
            /// Left in place when a reply had at least 2 data bytes but none of the four decoded
            /// protocol bits.
            /// </summary>
            NotSet = 0,
            Success = 1,
            Failure = 2,
            NoAnswer = 3
        }

        public enum HasActiveProtocolsResultEnum : int
        {
            NotSet = 0,
            Success = 1,
            Failure = 2,
            NoAnswer = 3
        }

        public async Task SendRequestAllAsync(int delayBetweenRequests = 5, bool sendTwice = false)
        {
            // Command 1 is the scan request; replies carry a command byte from the device list in
            // ProcessReceivedData and so raise FoundNewIbtpDeviceEventHandler once listening is
            // on.
            var ibtpFrame = new IbtpFrame() { Cmd = 1, Ver = IbtpFrame.IbtpVersion102 };
            var scanBroadcastByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);
            SendDataViaUdp(scanBroadcastByteArray, IPAddress.Parse("224.0.5.128"));
            await Task.Delay(delayBetweenRequests);
            SendDataViaUdp(scanBroadcastByteArray, IPAddress.Parse("255.255.255.255"));
            if (sendTwice)
            {
                await Task.Delay(delayBetweenRequests);
                SendDataViaUdp(scanBroadcastByteArray, IPAddress.Parse("224.0.5.128"));
                await Task.Delay(delayBetweenRequests);
                SendDataViaUdp(scanBroadcastByteArray, IPAddress.Parse("255.255.255.255"));
            }
        }

        public void SendRequestAll()
        {
            var ibtpFrame = new IbtpFrame() { Cmd = 1, Ver = IbtpFrame.IbtpVersion102 };
            var scanBroadcastByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);
            SendDataViaUdp(scanBroadcastByteArray, IPAddress.Parse("224.0.5.128"));
            // Blocks the calling thread for a fixed 50 ms between the multicast and the broadcast
            // send.
            System.Threading.Thread.Sleep(50);
            SendDataViaUdp(scanBroadcastByteArray, IPAddress.Parse("255.255.255.255"));
            log.Debug($"Scan Broadcast sent via adapter IP = {_adapterIp}");
        }

        public bool GetDhcpClientIsActive(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            // Reads 0x0064 (100) bytes at instance 0.
            var gomUidDhcp = new byte[] { 0x00, 0x06, 0x00, 0x02 }; // hardcoded according to Dhcp Client State

            var currentTime = DateTime.Now;
            GomObjectAccess(GomObjectAccessType.Read, macAddress, ipAddress, gomUidDhcp, 0x0064, 0x0000, new byte[0]);

            var ibtpFrame = SearchIbtpFrameWithGomUid(macAddress, gomUidDhcp, currentTime);
            // A plain Exception is thrown for no reply within the search window, for an opcode
            // other than 0x02, or for fewer than 4 data bytes.
            if (ibtpFrame == null || ibtpFrame.Opcode != 0x02 || ibtpFrame.GomData.Length < 4) // 0x64 = 100
                throw new Exception("Error while getting the dhcp-mode");
            // True only when the first data byte is 0x02; 0x00 and 0x01 both give false.
            return ibtpFrame.GomData[0] == 0x02; // 00: Off; 01: Power Up Mode; 02: Active Mode --> Brarivik devices do always support disabling by this method
        }

        // works only for RU 245 IP-67 (64864) - ChU with TBEN-L1-8IOL (64812) will identify as a Brarivik default device with "161" as gom UID, which will not work. Instead, it would require the URL gom UID
        public string GetArgeeTitle(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            var gomUidAgreeTitle = new byte[] { 0x00, 0x49, 0x00, 0x11 };

            var currentTime = DateTime.Now;
            // Uses the same 100-byte read and the same rejection rules as GetDhcpClientIsActive.
            GomObjectAccess(GomObjectAccessType.Read, macAddress, ipAddress, gomUidAgreeTitle, 0x0064, 0x0000, new byte[0]);

            var ibtpFrame = SearchIbtpFrameWithGomUid(macAddress, gomUidAgreeTitle, currentTime);
            if (ibtpFrame == null || ibtpFrame.Opcode != 0x02 || ibtpFrame.GomData.Length < 4)
                throw new Exception("Error while getting the argee program title");
            // Decoded as ASCII, so non-ASCII bytes become '?'; only trailing NULs are stripped.
            return Encoding.ASCII.GetString(ibtpFrame.GomData).TrimEnd('\0');
        }

        public void SendRequestAll(IPAddress deviceIpAddress)
        {
            var ibtpFrame = new IbtpFrame() { Cmd = 1, Ver = IbtpFrame.IbtpVersion102 };
            var scanBroadcastByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);
            // Goes through SendDataViaUdp, so a null, default or off-subnet address is turned into
            // the limited broadcast.
            SendDataViaUdp(scanBroadcastByteArray, deviceIpAddress);
            log.Debug($"Scan Broadcast sent via adapter IP = {_adapterIp}");
        }

        public void SendRequestDirect(IPAddress deviceIpAddress)
        {
            var ibtpFrame = new IbtpFrame() { Cmd = 1, Ver = IbtpFrame.IbtpVersion102 };
            var scanBroadcastByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);
            // Bypasses the broadcast redirect and sends to deviceIpAddress exactly as given, even
            // when it lies outside the adapter's subnet.
            SendDataViaUdpDirect(scanBroadcastByteArray, deviceIpAddress);
            log.Debug($"Scan Broadcast sent via adapter IP = {_adapterIp}");
        }

        public void SendRequestOne(PhysicalAddress macAddress, IPAddress deviceIpAddress)
        {
            var ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = 4, //Hex:0x04, Dec: 4 => Command 'GetInformationOne'
                Ver = IbtpFrame.IbtpVersion102
            };
            var ibtpFrameByteArray = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpFrameByteArray, deviceIpAddress);
            log.Debug($"Scan Request One sent via adapter IP = {_adapterIp} to MAC = {macAddress}, IP = {deviceIpAddress}");
        }

        public void GomObjectAccess(GomObjectAccessType gomObjectAccessType, PhysicalAddress macAddress, IPAddress ipAddress, byte[] uid, short size, short instance, byte[] data)
        {
            // BitConverter.ToString throws ArgumentNullException for a null uid or data, so both
            // must be non-null arrays; pass an empty array for reads.
            log.Debug($"GomObjectAccessType = {gomObjectAccessType}, PhysicalAddress = {macAddress}, IPAddress = {ipAddress}, UID = {BitConverter.ToString(uid).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)}, size = {size}, instance = {instance}, data = {BitConverter.ToString(data).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)}");

            var ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                Ver = IbtpFrame.IbtpVersion112,
                Cmd = (byte)gomObjectAccessType,  //Read = 0x0c, Write	= 0x0d
                GomUid = uid,
                GomInstance = instance,
                GomSize = size,
                GomData = data
            };

            var ibtpFrameConverter = new IbtpFrameConverter();
            var ibtpFrameByteArray = ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);
            // Returns once the datagram has been handed over; the reply must be fetched afterwards
            // with SearchIbtpFrameWithGomUid or its async form.
            SendDataViaUdp(ibtpFrameByteArray, ipAddress);
        }

        public async Task GomObjectAccessAsync(GomObjectAccessType gomObjectAccessType, PhysicalAddress macAddress, IPAddress ipAddress, byte[] uid, short size, short instance, byte[] data)
        {
            log.Debug($"GomObjectAccessType = {gomObjectAccessType}, PhysicalAddress = {macAddress}, IPAddress = {ipAddress}, UID = {BitConverter.ToString(uid).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)}, size = {size}, instance = {instance}, data = {BitConverter.ToString(data).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)}");

            var ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                Ver = IbtpFrame.IbtpVersion112,
                Cmd = (byte)gomObjectAccessType,  //Read = 0x0c, Write	= 0x0d
                GomUid = uid,
                GomInstance = instance,
                GomSize = size,
                GomData = data
            };
            IbtpFrameConverter ibtpFrameConverter = new IbtpFrameConverter();
            var ibtpFrameByteArray =  ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);
            // Same frame as GomObjectAccess, but sent through SendDataViaUdpAsync with the same
            // redirect rules.
            await SendDataViaUdpAsync(ibtpFrameByteArray, ipAddress);
        }
        #endregion

        /// <summary>
        /// Sends data via udp
        /// </summary>
        /// <param name="byteArray">data to send via udp</param>
        /// <param name="ipAddress">receiving ip address. If 0.0.0.0 or no ip address (null) is given, the data will be sent via broadcast</param>
        public void SendDataViaUdp(byte[] byteArray, IPAddress ipAddress = null)
        {
            // Any exception while resolving or sending is caught and logged at Debug level, so
            // callers never learn that a send failed.
            try
            {
                if (ipAddress == null || ipAddress.Equals(IPAddress.Parse("192.168.1.254"))) //Null or ARGEE default IP => default broadcast address
                    ipAddress = IPAddress.Parse("255.255.255.255");

                if (!ipAddress.Equals(IPAddress.Parse("224.0.5.128")))
                {
                    //Check if the subnetmask fits:
                    if ((_helpers.IpAddressToLong(ipAddress) & _helpers.IpAddressToLong(_adapterSubnetmask)) != (_helpers.IpAddressToLong(_adapterIp) & _helpers.IpAddressToLong(_adapterSubnetmask)))
                        ipAddress = IPAddress.Parse("255.255.255.255");
                }

                // All IBTP traffic uses UDP port 58553, whatever the target.
                var ipEndPoint = new IPEndPoint(ipAddress, 58553); // ARGEE Port

                //Send the data:
                var numSentBytes = _udpClientForSending.Send(byteArray, byteArray.Length, ipEndPoint);
                log.Trace($"Sent {numSentBytes} bytes to {ipAddress} via adapter IP {_adapterIp} via UDP:\r\n{BitConverter.ToString(byteArray).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)}");
            }
            catch (Exception ex)
            {
                log.Debug($"ERROR: Failed to send data via UPD: {ex}");
            }
        }

        public async Task SendDataViaUdpAsync(byte[] byteArray, IPAddress ipAddress = null)
        {
            try
            {
                // Same redirect and subnet rules as SendDataViaUdp; only the send itself is
                // awaited.
                if (ipAddress == null || ipAddress.Equals(IPAddress.Parse("192.168.1.254"))) //Null or ARGEE default IP => default broadcast address
                    ipAddress = IPAddress.Parse("255.255.255.255");

                if (!ipAddress.Equals(IPAddress.Parse("224.0.5.128")))
                {
                    //Check if the subnetmask fits:
                    if ((_helpers.IpAddressToLong(ipAddress) & _helpers.IpAddressToLong(_adapterSubnetmask)) != (_helpers.IpAddressToLong(_adapterIp) & _helpers.IpAddressToLong(_adapterSubnetmask)))
                        ipAddress = IPAddress.Parse("255.255.255.255");
                }

                var ipEndPoint = new IPEndPoint(ipAddress, 58553); // ARGEE Port

                //Send the data:
                var numSentBytes = await _udpClientForSending.SendAsync(byteArray, byteArray.Length, ipEndPoint);
                log.Trace($"Sent {numSentBytes} bytes to {ipAddress} via adapter IP {_adapterIp} via UDP:\r\n{BitConverter.ToString(byteArray).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)}");
            }
            catch (Exception ex)
            {
                log.Debug($"ERROR: Failed to send data via UPD: {ex}");
            }
        }

        private void SendDataViaUdpDirect(byte[] byteArray, IPAddress ipAddress)
        {
            try
            {
                // No null, default-address or subnet handling: a null address makes the IPEndPoint
                // constructor throw ArgumentNullException, which is caught and logged below.
                var ipEndPoint = new IPEndPoint(ipAddress, 58553); // ARGEE Port

                //Send the data:
                var numSentBytes = _udpClientForSending.Send(byteArray, byteArray.Length, ipEndPoint);
                log.Trace($"Sent {numSentBytes} bytes to {ipAddress} via adapter IP {_adapterIp} via UDP:\r\n{BitConverter.ToString(byteArray).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)}");
            }
            catch (Exception ex)
            {
                log.Debug($"ERROR: Failed to send data via UPD: {ex}");
            }
        }

        public void BeginListening()
        {
            // Starts the receive loop on the same client used for sending; ReceiveDataViaUdp
            // re-arms it after each datagram until disposal.
            _udpClientForSending.BeginReceive(ReceiveDataViaUdp, null);
            _ibtpListeningStarted = true;
        }

        public async Task<IbtpFrame> ReceiveFrame()
        {
            // Pulls one datagram directly and stores it via ProcessReceivedFrame. No events are
            // raised, a wrong cookie throws, and the method returns null in every case, so the
            // frame is reachable only through the search methods.
            var receiveResult = await _udpClientForSending.ReceiveAsync();
            ProcessReceivedFrame(new IbtpReceivedData(receiveResult.Buffer, DateTime.Now));
            return null;
        }

        private IbtpFrame ProcessReceivedFrame(IbtpReceivedData ibtpReceivedData)
        {
            log.Trace("receivedData: " + BitConverter.ToString(ibtpReceivedData.ReceivedData).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture));

            //Process the data:
            var foundIbtpFrame = _ibtpFrameConverter.ConvertByteArrayToIbtpFrame(ibtpReceivedData.ReceivedData);
            // The receive time stamped here is what SearchIbtpFrameWithGomUid compares against its
            // minimum date.
            foundIbtpFrame.ReceivedDateTime = ibtpReceivedData.ReceiveDateTime;

            // Unlike ProcessReceivedData, which drops such data silently, this path throws on a
            // wrong cookie.
            if (foundIbtpFrame.Cookie != IbtpFrame.cookieIbtpValue)
                throw new Exception("IbtpFrame cookie expected!");

            // Beware: ARGEE TBEN-L has no uid and size! So the empty GomUid has to be ignored. Otherwise, we could only have one TBEN in the set...
            if (!foundIbtpFrame.GomUid.SequenceEqual(new byte[4]))
            {
                // Insert and increment share one lock, so two concurrent receive tasks never write
                // the same key; if a key did exist, UpdateFoundIbtpFramesFactory would replace its
                // frame.
                lock (_lockObjectForFoundIbtpFramesWithGomUid)
                {
                    _foundIbtpFramesWithGomUid.AddOrUpdate(_foundIbtpFramesCounter, foundIbtpFrame, UpdateFoundIbtpFramesFactory);
                    _foundIbtpFramesCounter++;
                }
            }
            return foundIbtpFrame;
        }
        private void ProcessReceivedData(Object receivedData)
        {
            // Runs on a thread-pool task, one per datagram, so several may run at once and frames
            // may be stored and reported in a different order than they arrived.
            var ibtpReceivedData = (IbtpReceivedData)receivedData;

            //Check the cookie ! All data that has not the IBTP cookie must not be processed  => Silent ignoring

            log.Trace("receivedData: " + BitConverter.ToString(ibtpReceivedData.ReceivedData).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture));

            //Process the data:
            var foundIbtpFrame = _ibtpFrameConverter.ConvertByteArrayToIbtpFrame(ibtpReceivedData.ReceivedData);
            foundIbtpFrame.ReceivedDateTime = ibtpReceivedData.ReceiveDateTime;

            // Data without the IBTP cookie is dropped before any storing or event.
            if(foundIbtpFrame.Cookie != IbtpFrame.cookieIbtpValue)
                return;

            // Beware: ARGEE TBEN-L has no uid and size! So the empty GomUid has to be ignored. Otherwise, we could only have one TBEN in the set...
            if (!foundIbtpFrame.GomUid.SequenceEqual(new byte[4]))
            {
                lock (_lockObjectForFoundIbtpFramesWithGomUid)
                {
                    _foundIbtpFramesWithGomUid.AddOrUpdate(_foundIbtpFramesCounter, foundIbtpFrame, UpdateFoundIbtpFramesFactory);
                    _foundIbtpFramesCounter++;
                }
            }

            // The frame event fires for every frame that carries the cookie, whether or not it was
            // stored.
            FoundNewIbtpFrameEventHandler?.Invoke(this, new IbtpFrameEventArgs(foundIbtpFrame));

            var ibtpDevice = _ibtpFrameConverter.ConvertIbtpFrameToIbtpDevice(foundIbtpFrame, _adapterIp);
            // Only frames whose command is 1 to 6, 0x0A or 0x66 count as device announcements.
            if (new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x0A, 0x66 }.Contains(foundIbtpFrame.Cmd) || foundIbtpFrame.Cmd == 4)
            {
                // A MAC of all zero bytes is skipped, so no device event is raised for it.
                if (foundIbtpFrame.Mac.Any(b => b > 0x00)) // Get rid of invalid values with null-arrays etc.
                    FoundNewIbtpDeviceEventHandler?.Invoke(this, new IbtpDeviceEventArgs(ibtpDevice));
            }
            // Error replies are reported after the frame and device events of the same frame.
            if (foundIbtpFrame.Opcode == 0x03) // Handle negative acknowledgements from device if the device did not accept the IBTP command
            {
                log.Debug($"The device replied the last IBTP command with an error response operation code. MAC = {ibtpDevice.MacAddress}, IP = {ibtpDevice.IpAddress}");
                CreateAndSendErrorMessage(foundIbtpFrame);
            }
        }

        /// <summary>
        /// Turns an error reply into at most one status: opcode 0x03 with command 2 or 5 gives
        /// DeclinedIpConfigurationChange, and with command 7 gives DeclinedWinkCommand. Any other
        /// combination stays Unknown and raises no event.
        /// </summary>
        private void CreateAndSendErrorMessage(IbtpFrame ibtpFrame)
        {
            // Handle IpConfigDeclined (declined ip configuration change)
            var statusEnum = ExecutionStatus.Unknown;

            if (ibtpFrame.Opcode == 0x03) // ERR Device didn't process the IBTP command appropriately: opcode == 3
            {
                if (ibtpFrame.Cmd == 0x02 || ibtpFrame.Cmd == 0x05)
                {
                    statusEnum = ExecutionStatus.DeclinedIpConfigurationChange; // Error with "09 20" GOM-UID
                }
            }

            if ((ibtpFrame.Opcode == 0x03) && (ibtpFrame.Cmd == 0x07)) // Device declined the wink command (will only happen for devices with more than 256 Winks executed before)
                statusEnum = ExecutionStatus.DeclinedWinkCommand;


            // Only generally report error messages, if there is an actual error to report
            if (statusEnum != ExecutionStatus.Unknown)
            {
                // Gather IBTP status object (only contains MAC in this event)
                var statusList = new List<IbtpStatus>()
                {
                    new IbtpStatus()
                    {
                        Status = statusEnum,
                        Mac = ibtpFrame.MacPhysicalAddress
                    }
                };

                // Fire error message, containing IBTP status object
                ErrorMessagesEventHandler?.Invoke(this, new IbtpErrorArgs() { StatusList = statusList });
            }
        }

        /// <summary>
        /// Update rule for AddOrUpdate: an existing entry is simply replaced by the new frame.
        /// </summary>
        private IbtpFrame UpdateFoundIbtpFramesFactory(int index, IbtpFrame newIbtpFrame)
        {
            return newIbtpFrame;
        }

        /// <summary>
        /// Blocking poll of the reply store. Each pass scans the store once and, when nothing
        /// matched, sleeps 100 ms; with the 500 ms limit that is about five scans before null is
        /// returned.
        /// </summary>
        public IbtpFrame SearchIbtpFrameWithGomUid(PhysicalAddress macAddress, byte[] gomUid, DateTime minReceiveDateOfIbtpFrame)
        {
            log.Debug($"Searching for MAC = {macAddress} with gomUid = {BitConverter.ToString(gomUid).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)} later than {minReceiveDateOfIbtpFrame.ToString(CultureInfo.InvariantCulture)}");

            // Loop until a frame is found, or wait up to 0.5 sec (BTBPS hardware sends background traffic, filling up the FrameStore which prevent finding the response)
            IbtpFrame foundArgeeIbtpFrame = null;
            var sw = new Stopwatch();
            sw.Restart();
            while ((foundArgeeIbtpFrame == null) && (sw.ElapsedMilliseconds < _maxTimeToSearchForArgeeIbtpFrames))
            {
                foundArgeeIbtpFrame = GetIbtpFrame(macAddress, gomUid, foundArgeeIbtpFrame);

                // A match older than the minimum date has already been removed from the store by
                // GetIbtpFrame; it is discarded and the scan repeats at once, without sleeping.
                if (foundArgeeIbtpFrame != null && foundArgeeIbtpFrame.ReceivedDateTime < minReceiveDateOfIbtpFrame)
                {
                    foundArgeeIbtpFrame = null;
                    continue;
                }

                if (foundArgeeIbtpFrame == null)
                    System.Threading.Thread.Sleep(100);
            }

            log.Debug($"Time needed to search for IbtpFrame: {sw.ElapsedMilliseconds}ms");
            sw.Reset();

            if (foundArgeeIbtpFrame == null)
                log.Debug($"Could not find any IbtpFrame for MAC = {macAddress} and gomUID = {BitConverter.ToString(gomUid).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)}");
            else
                log.Debug($"Found IbtpFrame for MAC = {macAddress} and GomUID = {BitConverter.ToString(foundArgeeIbtpFrame.GomUid).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)} with GomData = {BitConverter.ToString(foundArgeeIbtpFrame.GomData).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture)} and GomInstance = {foundArgeeIbtpFrame.GomInstance}");

            return foundArgeeIbtpFrame;
        }

        /// <summary>
        /// Same search without a minimum receive time; it yields with a 5 ms delay between scans,
        /// so it runs at most about a hundred scans within the 500 ms limit and does not block the
        /// thread.
        /// </summary>
        public async Task<IbtpFrame> SearchIbtpFrameWithGomUidAsync(PhysicalAddress macAddress, byte[] gomUid)
        {
            IbtpFrame frame = null;
            var sw = new Stopwatch();

            sw.Restart();
            while ((frame == null) && (sw.ElapsedMilliseconds < _maxTimeToSearchForArgeeIbtpFrames))
            {
                frame = GetIbtpFrame(macAddress, gomUid, frame);

                // Allow Ethernet-Frames to be processed
                if (frame == null)
                    await Task.Delay(5);
            }

            sw.Reset();

            return frame;
        }
        /// <summary>
        /// Scans keys from 0 up to the current counter, oldest first, taking the lock for each key.
        /// The first frame with the same MAC and UID is removed and returned. A non-matching frame
        /// older than five minutes is removed along the way. With no match, the foundArgeeIbtpFrame
        /// argument comes back unchanged; both search loops pass null there.
        /// </summary>
        private IbtpFrame GetIbtpFrame(PhysicalAddress macAddress, byte[] gomUid, IbtpFrame foundArgeeIbtpFrame)
        {
            for (var u = 0; u < _foundIbtpFramesCounter; u++)
            {
                lock (_lockObjectForFoundIbtpFramesWithGomUid)
                {
                    if (_foundIbtpFramesWithGomUid.ContainsKey(u))
                    {
                        //Comparing to the given mac address
                        var foundMacAddress = new PhysicalAddress(_foundIbtpFramesWithGomUid[u].Mac);

                        IbtpFrame frame;
                        try
                        {
                            frame = _foundIbtpFramesWithGomUid[u];
                        }
                        catch
                        {
                            frame = null;
                        }

                        // Comparing to the given mac address and gom uid
                        if (foundMacAddress.Equals(macAddress) && (frame != null) && (frame.GomUid.SequenceEqual(gomUid)))
                        {
                            // TryRemove writes the removed frame into the parameter, so the match
                            // is consumed; setting u to the counter ends the loop.
                            _foundIbtpFramesWithGomUid.TryRemove(u, out foundArgeeIbtpFrame);

                            if (foundArgeeIbtpFrame != null)
                            {
                                u = _foundIbtpFramesCounter;
                            }
                        }
                        else if (frame != null)
                        {

                            // CompareTo at or below zero means the frame arrived at or before the
                            // current time minus the five-minute span.
                            if (frame.ReceivedDateTime.CompareTo(DateTime.Now.Subtract(_removeArgeeIbtpFramesTimeSpan)) <= 0)
                            {
                                _foundIbtpFramesWithGomUid.TryRemove(u, out IbtpFrame removedData);
                            }
                        }
                    }
                }
            }
            return foundArgeeIbtpFrame;
        }
        private void ReceiveDataViaUdp(IAsyncResult res)
        {
            // Closing the client in Dispose still invokes a pending callback; this check makes it
            // return without calling EndReceive or re-arming.
            if (_disposed)
                return;
            // Starts as the local endpoint and is replaced by the sender's endpoint when
            // EndReceive succeeds, so the SocketException log may show either.
            var receivedEndPoint = (IPEndPoint)_udpClientForSending.Client.LocalEndPoint;
            try
            {
                var receivedData = _udpClientForSending.EndReceive(res, ref receivedEndPoint);

                if (LogTimeCriticalParts)
                {
                    log.Debug("Received IBTP Data: " + BitConverter.ToString(receivedData).Replace("-", " ").ToUpper(CultureInfo.InvariantCulture));
                }

                // Processing is handed to a thread-pool task so the callback can re-arm the
                // receive at once; exceptions thrown inside that task are not caught here.
                Task.Factory.StartNew(() =>
                {
                    // The receive time is taken when the task runs, slightly after the datagram
                    // arrived.
                    ProcessReceivedData(new IbtpReceivedData(receivedData, DateTime.Now));
                }, System.Threading.CancellationToken.None, TaskCreationOptions.PreferFairness, TaskScheduler.Default);

            }
            catch (SocketException ex)
            {
                log.Error(ex.ToString());
                log.Error($"receivedIpEndPoint.Address = {receivedEndPoint.Address}");
            }
            catch (Exception ex)
            {
                log.Error(ex.ToString());
            }

            // Re-arming is tried even after a failed EndReceive, so one bad datagram does not end
            // the receive loop.
            try
            {
                // Start listening for new frames again
                _udpClientForSending.BeginReceive(ReceiveDataViaUdp, null);
            }
            catch (Exception ex)
            {
                log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the IPv4 mask of the first unicast address equal to the given address on an
        /// interface that is up; interfaces that are down are skipped even if they carry the
        /// address.
        /// </summary>
        private bool FindSubnetmaskForNetworkInterfaceWithIp(IPAddress ipAddressOfSearchedNetworkInterface, out IPAddress foundSubnetmask)
        {
            foundSubnetmask = null;
            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var networkInterface in networkInterfaces)
            {
                IPInterfaceProperties properties = networkInterface.GetIPProperties();
                for (var i = 0; i <= properties.UnicastAddresses.Count - 1; i += 1)
                {
                    // The address is round-tripped through its text form before the comparison
                    // with the searched address.
                    if (IPAddress.TryParse(properties.UnicastAddresses[i].Address.ToString(), out var convertedIpAddress))
                    {
                        if ((networkInterface.OperationalStatus == OperationalStatus.Up) && (!string.IsNullOrEmpty(convertedIpAddress.ToString())) && convertedIpAddress.Equals(ipAddressOfSearchedNetworkInterface))
                        {
                            foundSubnetmask = properties.UnicastAddresses[i].IPv4Mask;
                            break;
                        }
                    }
                }
                if (foundSubnetmask != null)
                    break;
            }

            if (foundSubnetmask == null)
                log.Warn($"Could not find subnetmask for IP {ipAddressOfSearchedNetworkInterface}");

            return (foundSubnetmask != null);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the first call with disposing true acts. It closes the UDP client passed to the
        /// constructor, so this object takes ownership of it, and sets the field to null so any
        /// later send fails and is logged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                // Set before closing, so a receive callback triggered by the close sees it and
                // stops.
                _disposed = true;
                _udpClientForSending?.Close();
                _udpClientForSending = null;
            }
        }

        public enum GomObjectAccessType : byte
        {
            Read = 12,
            Write = 13
        }
    }
}
