/*
 * Talks to one device over EtherNet/IP through a single EEIPClient. Connect registers a session,
 * Disconnect unregisters it, and the other methods read or write single attributes over that
 * session. Quick connect is attribute 12 of instance 1 of the TCP/IP Interface class 0xF5.
 * Interface control is attribute 6 of the Ethernet Link class 0xF6 at a chosen instance.
 */
namespace Brarivik.Protocols.EthernetIp
{
    using System;
    using System.Net;
    using Sres.Net.EEIP;
    using Brarivik.Common.Logging;

/// <summary>
/// A class for handling the EthernetIp communication.
/// </summary>
    public class EipCommunication
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(EipCommunication));
        /// <summary>
        /// Created once per object; Connect points it at an address and port, and all later calls
        /// reuse it.
        /// </summary>
        private readonly EEIPClient _eeipClient = new EEIPClient();

        private IPAddress _ipAddress;
        private ushort    _port;
        private bool      _connected;

        /// <summary>
        /// Connects to the device by registering a session.
        /// </summary>
        /// <param name="ipAddress">The IP address of the device.</param>
        /// <param name="port">The TCP port of the device.</param>
        /// <param name="senderContext">The sender context.</param>
        /// <returns>True if the session was registered.</returns>
        public bool Connect(IPAddress ipAddress, ushort port, byte[] senderContext)
        {
            // Stored before the attempt so that Disconnect's error message can name the address
            // even after a failed connect.
            _ipAddress = ipAddress;
            _port      = port;
            try
            {
                _eeipClient.IPAddress = _ipAddress.ToString();
                _eeipClient.TCPPort   = _port;
                _eeipClient.RegisterSession();
                _connected = true;
            }
            catch (Exception e)
            {
                _connected = false;
                throw new ConnectFailedException("Failed to connect to device with IP = " + ipAddress, e);
            }

            // Reached only after a successful registration, so the result is always true; failure
            // throws instead.
            return _connected;
        }

        /// <summary>
        /// Disconnects from the device by unregistering the session.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                _eeipClient.UnRegisterSession();
            }
            catch (Exception e)
            {
                throw new VerifyCipFailedException("Failed to disconnect. IP = " + _ipAddress, e);
            }
        }

        /// <summary>
        /// Failure to connect is logged and returned as false, not thrown; 44818 is the standard
        /// EtherNet/IP TCP port. On success the session is closed again, and errors from Disconnect
        /// are not caught here.
        /// </summary>
        public bool SupportsEthernetIpConfiguration(IPAddress ipAddress)
        {
            bool supportsEthernetIpConfiguration = false;
            try
            {
                supportsEthernetIpConfiguration =
                    Connect(ipAddress, 44818, new byte[1]);
            }
            catch (Exception e)
            {
                log.Warn("Failed to connect via Ethernet/IP to " + ipAddress);
                log.Warn(e.ToString());
            }

            if (supportsEthernetIpConfiguration)
            {
                Disconnect();
            }

            return supportsEthernetIpConfiguration;
        }

        public void SetQuickConnect(bool newQuickConnectState)
        {
            // The flag goes out as one byte: 0x01 for on, 0x00 for off.
            var newQuickConnectStateValue = (byte) 0x00;
            if (newQuickConnectState)
            {
                newQuickConnectStateValue = 0x01;
            }

            _eeipClient.SetAttributeSingle(0xF5, 0x01, 0x0C, new[] {newQuickConnectStateValue});
        }

        public bool GetQuickConnect()
        {
            var  eipResult               = false;
            var currentQuickConnectValue = _eeipClient.GetAttributeSingle(0xF5, 0x01, 0x0C);
            // Only 0x01 in the first byte means on; an empty reply or any other byte gives false.
            if (currentQuickConnectValue.Length >= 1 && currentQuickConnectValue[0] == 0x01)
            {
                eipResult = true;
            }

            return eipResult;
        }

        public void SetInterfaceControlSettings(byte instance, InterfaceControlSettings interfaceControlSettings)
        {
            // Byte 0 holds the control bits, byte 1 stays zero, and bytes 2 and 3 hold the speed.
            // For example, auto negotiation, full duplex and speed 100 give 03 00 64 00 where
            // BitConverter is little-endian.
            var attributeDataToBeSend = new byte[4];
            if (interfaceControlSettings.AutoNegotiationEnabled)
            {
                attributeDataToBeSend[0] = Convert.ToByte(attributeDataToBeSend[0] | 0x01);
            }

            if (interfaceControlSettings.ForcedDuplexMode == ForcedDuplexModeType.FullDuplex)
            {
                attributeDataToBeSend[0] = Convert.ToByte(attributeDataToBeSend[0] | 0x02);
            }

            BitConverter.GetBytes(interfaceControlSettings.ForcedInterfaceSpeed)
                        .CopyTo(attributeDataToBeSend, 2);
            _eeipClient.SetAttributeSingle(0xF6, instance, 0x06, attributeDataToBeSend);
        }

        public bool TryGetInterfaceControlSettings(byte instance, ref InterfaceControlSettings readInterfaceControlSettings)
        {
            if (readInterfaceControlSettings == null)
            {
                throw new ArgumentNullException(nameof(readInterfaceControlSettings));
            }

            bool successful = false;
            // The caller's object must be non-null but is replaced, not filled in, so a failed
            // read leaves it holding default settings.
            readInterfaceControlSettings = new InterfaceControlSettings();
            var interfaceControlSettingsData = _eeipClient.GetAttributeSingle(0xF6, instance, 0x06);

            // Replies shorter than four bytes, or with a first byte of exactly 0x05, give false.
            if ((interfaceControlSettingsData.Length >= 4) && (interfaceControlSettingsData[0] != 0x05))
            {
                // Bytes 2 and 3 are read in BitConverter's machine byte order, matching how
                // SetInterfaceControlSettings writes them.
                readInterfaceControlSettings.ForcedInterfaceSpeed = BitConverter.ToUInt16(new[] { interfaceControlSettingsData[2], interfaceControlSettingsData[3] }, 0);

                if (((interfaceControlSettingsData[0] & 0x01) == 1))
                {
                    readInterfaceControlSettings.AutoNegotiationEnabled = true;
                }

                // To avoid conflict with "auto negotiation enabled" and "no information" actual duplex mode, a "else if" condition is used.
                if (((interfaceControlSettingsData[0] & 0x02) == 2))
                {
                    readInterfaceControlSettings.ForcedDuplexMode = ForcedDuplexModeType.FullDuplex;
                }
                else if ((interfaceControlSettingsData[0] & 0x02) == 0)
                {
                    // Bit 1 is either set or clear, so a successful read always sets FullDuplex or
                    // HalfDuplex. A first byte of 0x03 gives auto negotiation with FullDuplex;
                    // 0x00 gives neither, with HalfDuplex.
                    readInterfaceControlSettings.ForcedDuplexMode = ForcedDuplexModeType.HalfDuplex;
                }

                successful = true;
            }


            return successful;
        }
    }
}
