/*
 * Sends IBTP commands as UDP datagrams through one shared UdpClient and collects the replies
 * through the same client. Each command method builds an IbtpFrame, turns it into bytes with
 * IbtpFrameConverter and passes them to SendDataViaUdp, which falls back to the limited broadcast
 * address when the target is null, a fixed address, or outside the adapter's subnet.
 * BeginListening starts a receive loop: ReceiveDataViaUdp re-arms itself after each datagram and
 * hands the bytes to ProcessReceivedData on a task, which stores frames that carry a GOM UID and
 * raises events. GOM read and write helpers note the time, send the request, then poll the stored
 * frames with SearchIbtpFrameWithGomUid for up to 2000 ms. Without BeginListening nothing is
 * stored, so every such poll ends with no reply.
 */
using Brarivik.Common.Logging;
using Brarivik.Common.Types;
using Brarivik.Common.Types.NetworkCommands;
using Brarivik.Common.Types.NetworkCommands.Ibtp;
using Brarivik.Common.Types.NetworkCommands.Ibtp.Enumerations;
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
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Brarivik.Protocols.Ibtp
{
    /// <summary>
    /// Dispose closes the UdpClient handed to the constructor, so that client is shared with this
    /// instance for both sending and receiving and must not be used after disposal.
    /// </summary>
    public class IbtpCommunication : IIbptCommunication, IDisposable
    {
        private static ILog log = LogManager.GetLogger(typeof(IbtpCommunication));

        #region Events

        /// <summary>
        /// Raised by ProcessReceivedData for device-information replies with a non-zero MAC, and by
        /// GetActiveProtocols when it succeeds; both can fire on thread-pool threads.
        /// </summary>
        public event FoundNewIbtpDeviceEventDelegate FoundNewIbtpDeviceEventHandler;

        /// <summary>
        /// Raised for every received datagram whose cookie matches, including GOM replies that are
        /// also stored for SearchIbtpFrameWithGomUid.
        /// </summary>
        public event FoundNewIbtpFrameEventDelegate FoundNewIbtpFrameEventHandler;

        /// <summary>
        /// Raised only when a device answers an IP assignment or a wink with the Error opcode; see
        /// CreateAndSendErrorMessage.
        /// </summary>
        public event ErrorMessagesEventDelegate ErrorMessagesEventHandler;

        #endregion

        #region Properties

        /// <summary>
        /// When true, ReceiveDataViaUdp logs every raw datagram in hex before dispatching it.
        /// </summary>
        public bool LogTimeCriticalParts { get; set; } = false;

        /// <summary>
        /// Becomes true after the first BeginReceive call and is never reset, even if re-arming the
        /// receive later fails.
        /// </summary>
        public bool IbtpListeningStarted => _ibtpListeningStarted;

        #endregion

        #region Fields

        private IbtpHelpers _helpers;
        private UdpClient _udpClientForSending;
        /// <summary>
        /// The adapter IP and mask decide in SendDataViaUdp whether a target lies on the local
        /// subnet; the mask stays null if no running interface carries this IP.
        /// </summary>
        private IPAddress _adapterIp;
        private IPAddress _adapterSubnetmask;
        private bool _disposed = false;
        private IbtpFrameConverter _ibtpFrameConverter;
        /// <summary>
        /// Frames with a non-zero GOM UID, keyed by arrival number; entries leave only when a
        /// search consumes them or finds them older than five minutes.
        /// </summary>
        private ConcurrentDictionary<int, IbtpFrame> _foundIbtpFramesWithGomUid = new ConcurrentDictionary<int, IbtpFrame>();
        /// <summary>
        /// Next arrival key; it only grows, and searches use it as the upper bound of their scan.
        /// </summary>
        private int _foundIbtpFramesCounter = 0;
        private bool _ibtpListeningStarted = false;
        /// <summary>
        /// Milliseconds a single search keeps polling before giving up and returning null.
        /// </summary>
        private int _maxTimeToSearchForArgeeIbtpFrames = 2000;
        /// <summary>
        /// Age beyond which a search drops a non-matching stored frame, so unclaimed replies do not
        /// pile up forever.
        /// </summary>
        private TimeSpan _removeArgeeIbtpFramesTimeSpan = new TimeSpan(hours: 0, minutes: 5, seconds: 0);
        /// <summary>
        /// Keeps an insert and its counter increment together, and keeps each search step from
        /// interleaving with them.
        /// </summary>
        private object _lockObjectForFoundIbtpFramesWithGomUid = new object();

        #endregion


        #region Constructors & Destructors

        /// <summary>
        /// Looks up the mask for the adapter IP once; nothing later refreshes it, so an address
        /// change on the interface needs a new instance.
        /// </summary>
        public IbtpCommunication(UdpClient udpClientForSending, IPAddress adapterIp)
        {
            _udpClientForSending = udpClientForSending;
            _adapterIp = adapterIp;
            if (FindSubnetmaskForNetworkInterfaceWithIp(_adapterIp, out var foundSubnetmask))
            {
                _adapterSubnetmask = foundSubnetmask;
            }

            _helpers = IbtpHelpers.HelpersInstance;
            _ibtpFrameConverter = new IbtpFrameConverter();
        }

        #endregion

        #region IBTP commands

        /// <summary>
        /// Same frame as SetIpConfiguration; only the command byte differs.
        /// </summary>
        public void SetIpConfigurationToAllDevices(PhysicalAddress macAddress, IPAddress oldIpAddress, IPAddress newIpAddress, IPAddress subNetMask, IPAddress gateway)
        {
            SetIpConfigurationGeneral(macAddress, oldIpAddress, newIpAddress, subNetMask, gateway, (byte)IbtpMainCommands.AssignIpSetToAll);
        }

        public void SetIpConfiguration(PhysicalAddress macAddress, IPAddress oldIpAddress, IPAddress newIpAddress, IPAddress subNetMask, IPAddress gateway)
        {
            SetIpConfigurationGeneral(macAddress, oldIpAddress, newIpAddress, subNetMask, gateway, (byte)IbtpMainCommands.AssignIpToMac);
        }

        /// <summary>
        /// The gateway goes through IpstrToLong as a string and then UInt32. The datagram is
        /// addressed to the old IP, which the device still holds, but SendDataViaUdp turns it into
        /// a broadcast when that IP is off the adapter's subnet, leaving the MAC in the frame as
        /// the only per-device field.
        /// </summary>
        private void SetIpConfigurationGeneral(PhysicalAddress macAddress, IPAddress oldIpAddress, IPAddress newIpAddress, IPAddress subNetMask, IPAddress gateway, byte command)
        {
            IbtpFrame ibtpFrame = new IbtpFrame
            {
                Mac = macAddress.GetAddressBytes(),
                IpAddress = newIpAddress,
                SubNetMask = subNetMask,
                GatewayAddress = Convert.ToUInt32(_helpers.IpstrToLong(gateway.ToString(), true)),
                Cmd = command,
                Ver = 2
            };

            var ibtpDatagram = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpDatagram, oldIpAddress);
        }

        /// <summary>
        /// A null IP makes SendDataViaUdp broadcast the wink.
        /// </summary>
        public void Wink(PhysicalAddress macAddress, IPAddress ipAddress = null)
        {
            IbtpFrame ibtpFrame = new IbtpFrame
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = (byte)IbtpMainCommands.Wink,
                Ver = 2
            };

            var ibtpDatagram = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpDatagram, ipAddress);
        }

        public void Reset(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            IbtpFrame ibtpFrame = new IbtpFrame
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = (byte)IbtpMainCommands.ResetDevice,
                Ver = 2
            };

            var ibtpDatagram = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpDatagram, ipAddress);
        }

        public void LegacyFactoryReset(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            IbtpFrame ibtpFrame = new IbtpFrame
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = (byte)IbtpMainCommands.LegacyFactoryReset,
                Ver = 2
            };

            var ibtpDatagram = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpDatagram, ipAddress);
        }

        /// <summary>
        /// Uses frame version 4, while LegacyFactoryReset sends version 2; NetworkReset likewise
        /// uses version 4.
        /// </summary>
        public void FactoryReset(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            IbtpFrame ibtpFrame = new IbtpFrame
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = (byte)IbtpMainCommands.FactoryDefault,
                Ver = 4
            };

            var ibtpDatagram = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpDatagram, ipAddress);
        }

        public void NetworkReset(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            IbtpFrame ibtpFrame = new IbtpFrame
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = (byte)IbtpMainCommands.NetworkDefault,
                Ver = 4
            };

            var ibtpDatagram = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpDatagram, ipAddress);
        }

        /// <summary>
        /// NotSet is returned when a valid reply has none of bits 0, 1, 2 or 15 set, since only the
        /// other three outcomes assign a result.
        /// </summary>
        public enum GetActiveProtocolsResultEnum
        {
            NotSet,
            Success,
            Failure,
            NoAnswer
        }

        /// <summary>
        /// Reads a two-byte GOM object and maps its bits to protocol flags. Example: GomData {0x03,
        /// 0x00} sets bits 0 and 1, giving Argee | Ibtp, result Success and a FoundNewIbtpDevice
        /// event built from the reply.
        /// </summary>
        public GetActiveProtocolsResultEnum GetActiveProtocols(PhysicalAddress macAddress, IPAddress deviceIpAddress, out CommonEnums.ActiveProtocolsType activeProtocols)
        {
            var result = GetActiveProtocolsResultEnum.NotSet;
            activeProtocols = CommonEnums.ActiveProtocolsType.None;
            var gomUid = new byte[] { 0x00, 0x27, 0x11, 0x41 };
            // Taken before sending so that only replies received afterwards can match, and an
            // older stored reply with the same MAC and UID is skipped.
            var dateTimeBeforeRead = DateTime.Now;
            GomObjectAccess(GomObjectAccessType.Read, macAddress, deviceIpAddress, gomUid, size: 2, instance: 0, data: new byte[0]);
            var ibtpResponse = SearchIbtpFrameWithGomUid(macAddress, gomUid, dateTimeBeforeRead);
            // An Error opcode or fewer than two data bytes yields Failure with activeProtocols
            // left as None, so no device event follows.
            if (ibtpResponse != null && (ibtpResponse.Opcode == (byte)IbtpOpcodes.Error || ibtpResponse.GomData.Length < 2))
            {
                result = GetActiveProtocolsResultEnum.Failure;
            }
            else if (ibtpResponse != null)
            {
                // BitArray numbers bits from the least significant bit of the first byte, so index
                // 15 is the top bit of the second byte.
                var receivedActiveProtocols = new BitArray(ibtpResponse.GomData.Take(2).ToArray());

                if (receivedActiveProtocols[0])
                {
                    activeProtocols = activeProtocols | CommonEnums.ActiveProtocolsType.Argee;
                }
                if (receivedActiveProtocols[1])
                {
                    activeProtocols = activeProtocols | CommonEnums.ActiveProtocolsType.Ibtp;
                }
                if (receivedActiveProtocols[2])
                {
                    activeProtocols = activeProtocols | CommonEnums.ActiveProtocolsType.Nia;
                }
                if (receivedActiveProtocols[15])
                {
                    activeProtocols = activeProtocols | CommonEnums.ActiveProtocolsType.EmptyBit;
                }
            }
            else
            {
                result = GetActiveProtocolsResultEnum.NoAnswer;
            }
            // Only the valid-reply branch can set flags, so ibtpResponse is non-null here; this is
            // the sole path to Success.
            if (activeProtocols != CommonEnums.ActiveProtocolsType.None)
            {
                var device = _ibtpFrameConverter.ConvertIbtpFrameToIbtpDevice(ibtpResponse, _adapterIp);
                device.HasActiveProtocols = true;
                device.ActiveProtocols = activeProtocols;
                result = GetActiveProtocolsResultEnum.Success;
                FoundNewIbtpDeviceEventHandler?.Invoke(this, new IbtpDeviceEventArgs(device));
            }

            return result;
        }

        public enum HasActiveProtocolsResultEnum
        {
            NotSet,
            Success,
            Failure,
            NoAnswer
        }

        /// <summary>
        /// Passes the GetActiveProtocols outcome through; NotSet stays NotSet, and
        /// hasActiveProtocols is false on every path except Success.
        /// </summary>
        public HasActiveProtocolsResultEnum HasActiveProtocols(PhysicalAddress macAddress, IPAddress deviceIpAddress, out bool hasActiveProtocols)
        {
            var result = HasActiveProtocolsResultEnum.NotSet;
            var getActiveProtocolsResult = GetActiveProtocols(macAddress, deviceIpAddress, out var activeProtocols);
            if (getActiveProtocolsResult == GetActiveProtocolsResultEnum.Success)
            {
                result = HasActiveProtocolsResultEnum.Success;
            }
            else if (getActiveProtocolsResult == GetActiveProtocolsResultEnum.Failure)
            {
                result = HasActiveProtocolsResultEnum.Failure;
            }
            else if (getActiveProtocolsResult == GetActiveProtocolsResultEnum.NoAnswer)
            {
                result = HasActiveProtocolsResultEnum.NoAnswer;
            }

            hasActiveProtocols = activeProtocols != CommonEnums.ActiveProtocolsType.None;

            return result;
        }

        /// <summary>
        /// Any reply counts as success, even one with the Error opcode. The 108-byte data is
        /// decoded as UTF-8, NULs are stripped from both ends, then whitespace; "dev1\0\0" becomes
        /// "dev1".
        /// </summary>
        public bool GetProfinetName(PhysicalAddress macAddress, IPAddress deviceIpAddress, out string profinetName)
        {
            bool isSuccess = false;
            profinetName = "";
            var gomUid = new byte[] { 0x00, 0x2D, 0x00, 0x01 };
            var dateTimeBeforeRead = DateTime.Now;
            GomObjectAccess(GomObjectAccessType.Read, macAddress, deviceIpAddress, gomUid, size: 108, instance: 0, data: new byte[0]);
            var ibtpResponse = SearchIbtpFrameWithGomUid(macAddress, gomUid, dateTimeBeforeRead);
            if (ibtpResponse != null)
            {
                isSuccess = true;
                profinetName = Encoding.UTF8.GetString(ibtpResponse.GomData, 0, ibtpResponse.GomData.Length).Trim('\0').Trim();

            }
            return isSuccess;
        }

        /// <summary>
        /// Sends the name as a fixed 107-byte field: "abc" becomes 3 bytes followed by 104 zero
        /// bytes, and the size byte is 107. Success requires a reply with the NetConfigSuccess
        /// opcode.
        /// </summary>
        public bool SetProfinetName(PhysicalAddress macAddress, IPAddress deviceIpAddress, string newProfinetName)
        {
            if (newProfinetName.Length > 107)
            {
                newProfinetName = newProfinetName.Substring(0, 107); //Convention, to make sure that only 107 chars are read
            }

            bool isSuccess = false;
            var gomUid = new byte[] { 0x00, 0x2D, 0x00, 0x01 };
            var dateTimeBeforeRead = DateTime.Now;
            // Encodes the trimmed name while the padding below is counted from the untrimmed
            // length.
            List<byte> bytesToSend = Encoding.UTF8.GetBytes(newProfinetName.Trim()).ToList();
            bytesToSend.AddRange(Enumerable.Repeat((byte)0, 107 - newProfinetName.Length)); //Fill the remaining chars with 0 (NULL)
            GomObjectAccess(GomObjectAccessType.Write, macAddress, deviceIpAddress, gomUid, Convert.ToByte(bytesToSend.Count()), 0, bytesToSend.ToArray());
            var ibtpResponse = SearchIbtpFrameWithGomUid(macAddress, gomUid, dateTimeBeforeRead);
            if (ibtpResponse != null)
            {
                if (ibtpResponse.Opcode == (byte)IbtpOpcodes.NetConfigSuccess)
                {
                    isSuccess = true;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Scans for devices by sending the same request to the multicast group and then to the
        /// limited broadcast; replies arrive through the receive loop as device events, not as a
        /// return value.
        /// </summary>
        public void SendRequestAll()
        {
            IbtpFrame ibtpFrame = new IbtpFrame()
            {
                Cmd = (byte)IbtpMainCommands.RequestDeviceInformationAll,
                Ver = 2
            };

            var ibtpDatagram = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpDatagram, IPAddress.Parse("224.0.5.128"));
            // Short pause between the two sends.
            Thread.Sleep(50);
            SendDataViaUdp(ibtpDatagram, IPAddress.Parse("255.255.255.255"));

            log.Debug("Scan Broadcast sent via adapter IP = " + _adapterIp?.ToString());
        }

        /// <summary>
        /// Throws when there is no reply, the opcode is not NetConfigSuccess, or fewer than four
        /// data bytes arrive; otherwise true only when the first data byte equals 2.
        /// </summary>
        public bool GetDhcpClientIsActive(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            var gomUid = new byte[] { 0x00, 0x06, 0x00, 0x02 };
            var dateTimeBeforeRead = DateTime.Now;
            GomObjectAccess(GomObjectAccessType.Read, macAddress, ipAddress, gomUid, 100, 0, new byte[0]);
            var ibtpResponse = SearchIbtpFrameWithGomUid(macAddress, gomUid, dateTimeBeforeRead);
            if (ibtpResponse == null || ibtpResponse.Opcode != (byte)IbtpOpcodes.NetConfigSuccess || ibtpResponse.GomData.Length < 4)
            {
                throw new Exception("Error while getting the dhcp-mode");
            }

            return ibtpResponse.GomData[0] == 2;
        }

        /// <summary>
        /// Same checks and exception as GetDhcpClientIsActive; the whole data block is decoded as
        /// ASCII and trailing NULs are cut.
        /// </summary>
        public string GetArgeeTitle(PhysicalAddress macAddress, IPAddress ipAddress)
        {
            var gomUid = new byte[] { 0x00, 0x49, 0x00, 0x11 };
            var dateTimeBeforeRead = DateTime.Now;
            GomObjectAccess(GomObjectAccessType.Read, macAddress, ipAddress, gomUid, 100, 0, new byte[0]);
            var ibtpResponse = SearchIbtpFrameWithGomUid(macAddress, gomUid, dateTimeBeforeRead);
            if (ibtpResponse == null || ibtpResponse.Opcode != (byte)IbtpOpcodes.NetConfigSuccess || ibtpResponse.GomData.Length < 4)
            {
                throw new Exception("Error while getting the argee program title");
            }

            return System.Text.Encoding.ASCII.GetString(ibtpResponse.GomData).TrimEnd('\0');
        }

        /// <summary>
        /// Goes through SendDataViaUdp, so an off-subnet device IP still becomes a broadcast.
        /// </summary>
        public void SendRequestAll(IPAddress deviceIpAddress)
        {
            IbtpFrame ibtpFrame = new IbtpFrame()
            {
                Cmd = (byte)IbtpMainCommands.RequestDeviceInformationAll,
                Ver = 2
            };

            var ibtpDatagram = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpDatagram, deviceIpAddress);

            log.Debug("Scan Broadcast sent via adapter IP = " + _adapterIp?.ToString());
        }

        /// <summary>
        /// Skips the broadcast substitution and sends straight to the given IP, even outside the
        /// adapter's subnet.
        /// </summary>
        public void SendRequestDirect(IPAddress deviceIpAddress)
        {
            IbtpFrame ibtpFrame = new IbtpFrame()
            {
                Cmd = (byte)IbtpMainCommands.RequestDeviceInformationAll,
                Ver = 2
            };

            var ibtpDatagram = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdpDirect(ibtpDatagram, deviceIpAddress);

            log.Debug("Scan Broadcast sent via adapter IP = " + _adapterIp?.ToString());
        }

        /// <summary>
        /// Carries the MAC so that only the addressed device is requested, even if the datagram
        /// ends up broadcast.
        /// </summary>
        public void SendRequestOne(PhysicalAddress macAddress, IPAddress deviceIpAddress)
        {
            IbtpFrame ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                Cmd = (byte)IbtpMainCommands.RequestDeviceInformationOne,
                Ver = 2
            };

            var ibtpDatagram = _ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpDatagram, deviceIpAddress);

            log.Debug("Scan Request One sent via adapter IP = " + _adapterIp?.ToString() + " to MAC = " + macAddress?.ToString() + ", IP = " + deviceIpAddress?.ToString());
        }

        /// <summary>
        /// The enum value is written into the frame's command byte.
        /// </summary>
        public enum GomObjectAccessType : byte
        {
            Read=0x0C,
            Write=0x0D
        }

        /// <summary>
        /// Only sends; it does not wait. Callers take the time first and then call
        /// SearchIbtpFrameWithGomUid with the same MAC and UID to get the reply.
        /// </summary>
        public void GomObjectAccess(GomObjectAccessType gomObjectAccessType, PhysicalAddress macAddress, IPAddress ipAddress, byte[] uid, short size, short instance, byte[] data)
        {
            log.Debug("GomObjectAccessType = " + gomObjectAccessType.ToString() + ", PhysicalAddress = " + macAddress?.ToString() + ", IPAddress = " + ipAddress?.ToString() + ", UID = " + BitConverter.ToString(uid).Replace("-", "\u00A0").ToUpper(CultureInfo.InvariantCulture) + ", size = " + size.ToString() + ", instance = " + instance.ToString() + ", data = " + BitConverter.ToString(data).Replace("-", "\u00A0").ToUpper(CultureInfo.InvariantCulture));
            IbtpFrame ibtpFrame = new IbtpFrame()
            {
                Mac = macAddress.GetAddressBytes(),
                Ver = 4,
                Cmd = (byte)gomObjectAccessType,
                GomUid = uid,
                GomInstance = instance,
                GomSize = size,
                GomData = data
            };

            // Uses its own converter instance rather than the shared field.
            var ibtpFrameConverter = new IbtpFrameConverter();
            var ibtpDatagram = ibtpFrameConverter.ConvertIbtpFrameToByteArray(ibtpFrame);

            SendDataViaUdp(ibtpDatagram, ipAddress);
        }

        #endregion

        /// <summary>
        /// Picks the final target and sends. Null or the fixed address becomes the limited
        /// broadcast. Any target other than the multicast group whose masked bits differ from the
        /// adapter's masked bits also becomes a broadcast; with a /24 mask, a different third octet
        /// is enough. Every exception is caught and logged at Debug, so callers never learn that a
        /// send failed.
        /// </summary>
        public void SendDataViaUdp(byte[] byteArray, IPAddress ipAddress = null)
        {
            try
            {
                if (ipAddress == null || ipAddress.Equals(IPAddress.Parse("192.168.1.254")))
                {
                    ipAddress = IPAddress.Parse("255.255.255.255");
                }
                if (!ipAddress.Equals(IPAddress.Parse("224.0.5.128")) && (_helpers.IpAddressToLong(ipAddress) & _helpers.IpAddressToLong(_adapterSubnetmask)) != (_helpers.IpAddressToLong(_adapterIp) & _helpers.IpAddressToLong(_adapterSubnetmask)))
                {
                    ipAddress = IPAddress.Parse("255.255.255.255");
                }
                // Every datagram goes to the same destination port, 0xDEB9.
                IPEndPoint endPoint = new IPEndPoint(ipAddress, 0xDEB9);
                var sentDatagramLength = _udpClientForSending.Send(byteArray, byteArray.Length, endPoint);
                log.Debug("Sent " + sentDatagramLength.ToString() + " bytes to " + ipAddress?.ToString() + " via adapter IP " + _adapterIp?.ToString() + " via UDP:\r\n" + BitConverter.ToString(byteArray).Replace("-", "\u00A0").ToUpper(CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                log.Debug("ERROR: Failed to send data via UPD: " + ex?.ToString());
            }
        }

        /// <summary>
        /// Sends exactly where told; a null IP makes the IPEndPoint constructor throw, which is
        /// caught and logged like any send error.
        /// </summary>
        private void SendDataViaUdpDirect(byte[] byteArray, IPAddress ipAddress)
        {
            try
            {
                IPEndPoint endPoint = new IPEndPoint(ipAddress, 0xDEB9);
                var sentDatagramLength = _udpClientForSending.Send(byteArray, byteArray.Length, endPoint);
                log.Debug("Sent " + sentDatagramLength.ToString() + " bytes to " + ipAddress?.ToString() + " via adapter IP " + _adapterIp?.ToString() + " via UDP:\r\n" + BitConverter.ToString(byteArray).Replace("-", "\u00A0").ToUpper(CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                log.Debug("ERROR: Failed to send data via UPD: " + ex?.ToString());
            }
        }


        #region Receive

        /// <summary>
        /// Receives on the sending client, so replies aimed at its local port land here; the
        /// callback re-arms itself, so one call keeps the loop running.
        /// </summary>
        public void BeginListening()
        {
            _udpClientForSending.BeginReceive(new AsyncCallback(ReceiveDataViaUdp), default);
            _ibtpListeningStarted = true;
        }

        /// <summary>
        /// Runs on its own task per datagram, so frames can be handled out of arrival order and
        /// events fire on thread-pool threads; the receive time stamped in the callback, not the
        /// processing time, is what searches compare.
        /// </summary>
        private void ProcessReceivedData(object receivedData)
        {
            var ibtpReceivedData = (IbtpReceivedData)receivedData;
            log.Debug("receivedData: " + BitConverter.ToString(ibtpReceivedData.ReceivedData).Replace("-", "\u00A0").ToUpper(CultureInfo.InvariantCulture));
            var ibtpFrame = _ibtpFrameConverter.ConvertByteArrayToIbtpFrame(ibtpReceivedData.ReceivedData);
            ibtpFrame.ReceivedDateTime = ibtpReceivedData.ReceiveDateTime;

            // Datagrams without the IBTP cookie are dropped with no event.
            if (ibtpFrame.Cookie != IbtpFrame.cookieIbtpValue)
            {
                return;
            }

            // Only frames carrying a GOM UID are stored for searches; plain device replies are
            // not.
            if (!ibtpFrame.GomUid.SequenceEqual(new byte[] { 0x00, 0x00, 0x00, 0x00 })) //if there is an UID set
            {
                lock (_lockObjectForFoundIbtpFramesWithGomUid)
                {
                    // The key is a fresh counter value, so this normally adds; the update factory
                    // would just overwrite.
                    _foundIbtpFramesWithGomUid.AddOrUpdate(_foundIbtpFramesCounter, ibtpFrame, UpdateFoundIbtpFramesFactory);
                    // The counter is raised inside the lock while the searcher reads it as its loop
                    // bound, so a search may see a frame one pass late.
                    _foundIbtpFramesCounter++;
                }
            }

            FoundNewIbtpFrameEventHandler?.Invoke(this, new IbtpFrameEventArgs(ibtpFrame));

            IbtpDevice device = _ibtpFrameConverter.ConvertIbtpFrameToIbtpDevice(ibtpFrame, _adapterIp);
            // Device events fire only for these command values and only when the MAC is not all
            // zeros.
            if (new byte[] { 1, 2, 3, 4, 5, 6, 10, 102 }.Contains(ibtpFrame.Cmd) || ibtpFrame.Cmd == 4)
            {
                if (ibtpFrame.Mac.Any(b => b > 0))
                {
                    FoundNewIbtpDeviceEventHandler?.Invoke(this, new IbtpDeviceEventArgs(device));
                }
            }

            // Error replies are logged and may produce an ErrorMessagesEventHandler event.
            if (ibtpFrame.Opcode == (byte)IbtpOpcodes.Error)
            {
                log.Debug("The device replied the last IBTP command with an error response operation code. MAC = " + device.MacAddress?.ToString() + ", IP = " + device.IpAddress?.ToString());
                CreateAndSendErrorMessage(ibtpFrame);
            }
        }

        /// <summary>
        /// Maps an error reply to a status: IP assignment commands give
        /// DeclinedIpConfigurationChange and wink gives DeclinedWinkCommand. Any other command
        /// leaves Unknown, and then no event is raised.
        /// </summary>
        private void CreateAndSendErrorMessage(IbtpFrame ibtpFrame)
        {
            var statusCode = ExecutionStatus.Unknown;
            if (ibtpFrame.Opcode == (byte)IbtpOpcodes.Error)
            {
                if (ibtpFrame.Cmd == (byte)IbtpMainCommands.AssignIpToMac || ibtpFrame.Cmd == (byte)IbtpMainCommands.AssignIpSetToAll)
                {
                    statusCode = ExecutionStatus.DeclinedIpConfigurationChange;
                }
            }
            if (ibtpFrame.Opcode == (byte)IbtpOpcodes.Error && ibtpFrame.Cmd == (byte)IbtpMainCommands.Wink)
            {
                statusCode = ExecutionStatus.DeclinedWinkCommand;
            }
            if (statusCode != ExecutionStatus.Unknown)
            {
                ErrorMessagesEventHandler?.Invoke(this, new IbtpErrorArgs() { StatusList = new List<IbtpStatus>() { new IbtpStatus() { Status = statusCode, Mac = ibtpFrame.MacPhysicalAddress } } });
            }
        }

        /// <summary>
        /// Replaces an existing entry with the new frame.
        /// </summary>
        private IbtpFrame UpdateFoundIbtpFramesFactory(int index, IbtpFrame newIbtpFrame)
        {
            return newIbtpFrame;
        }

        /// <summary>
        /// Polls the stored frames until one has the given MAC and UID and was received no earlier
        /// than the given time, or until 2000 ms pass, with 100 ms sleeps between passes. The first
        /// match is removed and returned, so one reply is handed out only once. Returns null on
        /// timeout.
        /// </summary>
        public IbtpFrame SearchIbtpFrameWithGomUid(PhysicalAddress macAddress, byte[] gomUid, DateTime minReceiveDateOfIbtpFrame)
        {
            log.Debug("Searching for MAC = " + macAddress?.ToString() + " with gomUid = " + BitConverter.ToString(gomUid).Replace("-", "\u00A0").ToUpper(CultureInfo.InvariantCulture) + " later than " + minReceiveDateOfIbtpFrame.ToString(CultureInfo.InvariantCulture));
            IbtpFrame foundIbtpFrame = null;
            Stopwatch timerStopWatch = new Stopwatch();
            timerStopWatch.Restart();

            // Checked once per pass, so a search can run longer than the limit by the length of
            // its last pass and sleep.
            while (foundIbtpFrame == null && timerStopWatch.ElapsedMilliseconds < _maxTimeToSearchForArgeeIbtpFrames)
            {
                // Keys start at 0 and the counter never shrinks, so each pass walks every key ever
                // used and skips the removed ones through ContainsKey.
                for (int indexOfIbtpFrameInDictionary = 0; indexOfIbtpFrameInDictionary < _foundIbtpFramesCounter; indexOfIbtpFrameInDictionary++)
                {
                    lock (_lockObjectForFoundIbtpFramesWithGomUid)
                    {
                        if (_foundIbtpFramesWithGomUid.ContainsKey(indexOfIbtpFrameInDictionary))
                        {
                            PhysicalAddress physicalAddressInIbtpFrame = new PhysicalAddress(_foundIbtpFramesWithGomUid[indexOfIbtpFrameInDictionary].Mac);
                            IbtpFrame currentFrameSearched;
                            try
                            {
                                // Sometimes null reference is thrown
                                currentFrameSearched = _foundIbtpFramesWithGomUid[indexOfIbtpFrameInDictionary];
                            }
                            catch
                            {
                                currentFrameSearched = null;
                            }

                            // A match needs the same MAC, the same UID and a receive time at or
                            // after the start time taken before the request was sent.
                            if (physicalAddressInIbtpFrame.Equals(macAddress) && currentFrameSearched != null && currentFrameSearched.GomUid.SequenceEqual(gomUid) && currentFrameSearched.ReceivedDateTime >= minReceiveDateOfIbtpFrame)
                            {
                                // Removed under the lock, so two searches for the same reply
                                // cannot both get it.
                                _foundIbtpFramesWithGomUid.TryRemove(indexOfIbtpFrameInDictionary, out foundIbtpFrame);
                                if (foundIbtpFrame != null)
                                {
                                    // Setting the index to the bound ends the scan after this
                                    // step.
                                    indexOfIbtpFrameInDictionary = _foundIbtpFramesCounter; //Exit for loop
                                }
                            }
                            else if (currentFrameSearched != null)
                            {
                                var receivedDateTime = currentFrameSearched.ReceivedDateTime;

                                // A non-matching frame older than five minutes is discarded during
                                // any search, whichever MAC it belongs to.
                                if (receivedDateTime.CompareTo(DateTime.Now.Subtract(_removeArgeeIbtpFramesTimeSpan)) <= 0)
                                {
                                    _foundIbtpFramesWithGomUid.TryRemove(indexOfIbtpFrameInDictionary, out _);
                                }
                            }
                        }
                    }
                }
                // Sleeps only when this pass found nothing.
                if (foundIbtpFrame == null)
                {
                    Thread.Sleep(100);
                }
            }
            log.Debug("Time needed to search for IbtpFrame: " + timerStopWatch.ElapsedMilliseconds.ToString() + "ms");
            timerStopWatch.Reset();
            if (foundIbtpFrame == null)
            {
                log.Debug("Could not find any IbtpFrame for MAC = " + macAddress?.ToString() + " and gomUID = " + BitConverter.ToString(gomUid).Replace("-", "\u00A0").ToUpper(CultureInfo.InvariantCulture));
            }
            else
            {
                log.Debug("Found IbtpFrame for MAC = " + macAddress?.ToString() + " and GomUID = " + BitConverter.ToString(foundIbtpFrame.GomUid).Replace("-", "\u00A0").ToUpper(CultureInfo.InvariantCulture) + " with GomData = " + BitConverter.ToString(foundIbtpFrame.GomData).Replace("-", "\u00A0").ToUpper(CultureInfo.InvariantCulture) + " and GomInstance = " + foundIbtpFrame.GomInstance.ToString());
            }

            return foundIbtpFrame;
        }

        /// <summary>
        /// Completes one receive, hands the datagram off and starts the next receive. EndReceive
        /// overwrites the endpoint with the sender's address; the local endpoint only serves as its
        /// initial value.
        /// </summary>
        private void ReceiveDataViaUdp(IAsyncResult res)
        {
            byte[] receivedData;
            var receivedIpEndPoint = (IPEndPoint)_udpClientForSending.Client.LocalEndPoint;
            try
            {
                receivedData = _udpClientForSending.EndReceive(res, ref receivedIpEndPoint);
                log.Debug("TEST " + BitConverter.ToString(receivedData.Skip(40).Take(6).ToArray()).Replace("-", "\u00A0").ToUpper());

                if (LogTimeCriticalParts)
                {
                    log.Debug("Received IBTP Data: " + BitConverter.ToString(receivedData).Replace("-", "\u00A0").ToUpper(CultureInfo.InvariantCulture));
                }
                // Hands processing off so the socket is re-armed at once; DateTime.Now here
                // becomes the frame's receive time.
                Task.Factory.StartNew(() => ProcessReceivedData(new IbtpReceivedData(receivedData, DateTime.Now)), CancellationToken.None, TaskCreationOptions.PreferFairness, TaskScheduler.Default);
            }
            catch (SocketException socketException)
            {
                log.Error(socketException.ToString());
                log.Error("receivedIpEndPoint.Address = " + receivedIpEndPoint.Address?.ToString());
            }
            catch (Exception ex)
            {
                log.Error(ex.ToString());
            }

            // Separate from the first try, so a failed or malformed receive still re-arms the
            // loop; if this call throws, listening stops for good.
            try
            {
                _udpClientForSending.BeginReceive(new AsyncCallback(ReceiveDataViaUdp), default);
            }
            catch (Exception ex)
            {
                //Listening may not be possible anymore, e.g. when the DHCP address is no longer leased (before renewing it)
                log.Error(ex.ToString());
            }
            
        }
        #endregion

        #region Disposing

        /// <summary>
        /// Tries to find the subnetmask for a network interface, which has been set the given ip address.
        /// </summary>
        /// <returns>Returns true, if subnetmask could be found.</returns>
        private bool FindSubnetmaskForNetworkInterfaceWithIp(IPAddress ipAddressOfSearchedNetworkInterface, out IPAddress foundSubnetmask)
        {
            // Takes the IPv4 mask of the first running interface that carries exactly this
            // address; foundSubnetmask stays null when none does.
            foundSubnetmask = null;
            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces()) //Find the subnetmask for the network interface adapter
            {
                var adapterProperties = networkInterface.GetIPProperties();
                for (int i = 0; i <= adapterProperties.UnicastAddresses.Count - 1; i++)
                {
                    // Wenn die IP-Adresse im akutellen Netzwerkschnittstelle mit der IP-Adresse im Device übereinstimmt, dann muss Subnetz-Maske verwendet werden.
                    if (IPAddress.TryParse(adapterProperties.UnicastAddresses[i].Address.ToString(), out var currentAdapterIpAddress))
                    {
                        if (networkInterface.OperationalStatus == OperationalStatus.Up && !string.IsNullOrEmpty(currentAdapterIpAddress.ToString()) && currentAdapterIpAddress.Equals(ipAddressOfSearchedNetworkInterface))
                        {
                            foundSubnetmask = adapterProperties.UnicastAddresses[i].IPv4Mask; //Found them
                            break;
                        }

                        log.Info("Could not find subnetmask for IP " + ipAddressOfSearchedNetworkInterface?.ToString());
                    }

                }
                // Stops scanning the remaining interfaces once a mask is found.
                if (foundSubnetmask != null)
                {
                    break; //Exit for loop
                }
            }

            return foundSubnetmask != null;
        }

        /// <summary>
        /// Implements the dispose pattern for this class
        /// </summary>
        public void Dispose()
        {
            // Dispose resources
            Dispose(true);

            // Suppress GC to finalize this object again
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called for disposing resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first.
            if (_disposed)
                return;

            // Closing the client also ends the receive loop; any exception its callback then meets
            // is caught and logged there.
            if (disposing)
            {
                // Dispose managed resources
                _udpClientForSending?.Close();
            }
            // Dispose unmanaged resources -> nothing to do here

            _disposed = true;
        }
        #endregion
    }
}
