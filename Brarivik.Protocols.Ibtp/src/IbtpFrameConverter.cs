/*
 * Translates between raw IBTP datagrams and typed objects. ConvertByteArrayToIbtpFrame decodes a
 * received buffer into an IbtpFrame according to its protocol version byte.
 * ConvertIbtpFrameToByteArray writes a frame back into a 64- or 255-byte buffer.
 * ConvertIbtpFrameToIbtpDevice turns a decoded frame into an IbtpDevice with gateway-ID and
 * capability flags unpacked. Multi-byte header fields are little-endian, and the IP fields at
 * bytes 8 and 12 are stored in reversed byte order. The GOM instance and size fields are
 * big-endian.
 */
namespace Brarivik.Protocols.Ibtp
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;

    using Brarivik.Common.Logging;
    using Brarivik.Common.Types;

    /// <summary>
    /// The ibtp frame converter.
    /// </summary>
    public class IbtpFrameConverter
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(IbtpFrameConverter));

        /// <summary>
        /// Shared helper instance used to format MAC addresses and 32-bit address values as
        /// strings.
        /// </summary>
        private readonly IbtpHelpers _helpers;

        /// <summary>
        /// Initializes a new instance of the<see cref="IbtpFrameConverter"/> class.
        /// </summary>
        public IbtpFrameConverter()
        {
            this._helpers = IbtpHelpers.HelpersInstance;
        }

        /// <summary>
        /// The convert ibtp frame to asset.
        /// </summary>
        /// <param name="ibtpFrame">
        /// The ibtp frame.
        /// </param>
        /// <param name="networkCardIp">
        /// The network interface card ip.
        /// </param>
        /// <returns>
        /// The <see cref="IbtpDevice"/>.
        /// </returns>
        public IbtpDevice ConvertIbtpFrameToIbtpDevice(IbtpFrame ibtpFrame, IPAddress networkCardIp)
        {
            IbtpDevice currentIbtpDevice = new IbtpDevice
                                    {
                                        Name = string.Empty,
                                        Type = this.ConvertByteArrayToString(ibtpFrame.DeviceName),
                                        Gateway = IPAddress.Parse(this._helpers.IpAddrString(ibtpFrame.GatewayAddress)),
                                        IpAddress = ibtpFrame.IpAddress
                                    };
            // The helper's colon-separated MAC text is rewritten with hyphens because
            // PhysicalAddress.Parse accepts the hyphen form.
            var macIdString = this._helpers.MacIdString(ibtpFrame.Mac);
            currentIbtpDevice.MacAddress = PhysicalAddress.Parse(macIdString.Replace(":", "-"));
            currentIbtpDevice.Modus = ibtpFrame.Mode;
            currentIbtpDevice.NetworkAdapterIp = networkCardIp;
            currentIbtpDevice.SubNetMask = ibtpFrame.SubNetMask;
            // The firmware version is formatted through the same helper used for addresses and
            // parsed back as an IPAddress, so its four bytes appear in dotted form.
            currentIbtpDevice.Version = IPAddress.Parse(this._helpers.IpAddrString(ibtpFrame.FwVersion));
            currentIbtpDevice.IbtpVersion = ibtpFrame.Ver.ToString();
            currentIbtpDevice.GatewayId = ibtpFrame.GatewayId;
            currentIbtpDevice.Opcode = (IbtpDevice.OpcodeEnum)ibtpFrame.Opcode;

            // GatewayId Bits:
            // # Gateway-ID: 32 Bits
            // #	Gateway-ID Bits 20-23: Fieldbus conformity of device (4 Bits)
            // #				0x0: DeviceNet
            // #				0x1: Profibus
            // #				0x2: CC-Link
            // #				else: undefined
            // #	Gateway-ID Bit 14: programming possible?
            // #				0x0: L | Devicenet, Profibus, CC-Link
            // #				0x1: R	Programming via Gateway-Programming -> Possible with E/A-, BL-, TBEN-Devices
            byte[] gatedIdBytes = BitConverter.GetBytes(currentIbtpDevice.GatewayId);

            // On a little-endian host, byte 2 of GetBytes holds bits 16-23, so its high nibble is
            // bits 20-23. For example, GatewayId 0x00104000 gives bytes 00 40 10 00, and (0x10 &
            // 0xF0) >> 4 = 1.
            currentIbtpDevice.ProtocolFromGatewayId =
                (CommonEnums.ProtocolsEnum)((gatedIdBytes[2] & 0xF0) >> 4);

            // Byte 1 holds bits 8-15, so mask 0x40 tests bit 14. With GatewayId 0x00104000, byte 1
            // is 0x40 and the flag is true.
            currentIbtpDevice.IsProgrammableFromGatewayId = (gatedIdBytes[1] & 0x40) == 0x40;

            currentIbtpDevice.ManufacturerId = ibtpFrame.ManufacturerId;

            // BitArray numbers bits from the least significant bit of the first byte, so index 8
            // is bit 0 of the second capability byte.
            BitArray capsBitArray = new BitArray(ibtpFrame.Capabilities);

            string uIntBits = string.Empty;
            // Builds the bit string from the highest index down so it reads
            // most-significant-first. Capabilities {0x05, 0x01} produce "0000000100000101".
            for (int i = capsBitArray.Count - 1; i >= 0; i--)
            {
                uIntBits += capsBitArray[i] ? "1" : "0";
            }

            // The hex part reverses the bytes so it matches the bit string. Capabilities {0x05,
            // 0x01} log as 0x0105.
            _log.Trace(
                $"IP = {currentIbtpDevice.IpAddress}, MAC = {macIdString}, " + 
                $"Capabilities = 0x{BitConverter.ToString(ibtpFrame.Capabilities.Reverse().ToArray()).Replace("-", string.Empty).ToUpper(CultureInfo.InvariantCulture)}" + 
                $" = {uIntBits}");

            // With capabilities {0x05, 0x01}, bits 0, 2 and 8 are set, so power reset, wink and
            // factory reset are reported as supported.
            currentIbtpDevice.SupportsPowerReset = capsBitArray[0];
            currentIbtpDevice.SupportsWink = capsBitArray[2];
            currentIbtpDevice.SupportsLegacyFactoryReset = capsBitArray[3];
            currentIbtpDevice.SupportsGomRead = capsBitArray[6];
            currentIbtpDevice.SupportsGomWrite = capsBitArray[6];
            currentIbtpDevice.SupportsNetworkReset = capsBitArray[7];
            currentIbtpDevice.SupportsFactoryReset = capsBitArray[8];

            // Add received date time
            currentIbtpDevice.ReceivedDateTime = ibtpFrame.ReceivedDateTime;

            return currentIbtpDevice;
        }

        /// <summary>
        /// The convert byte array to ibtp frame.
        /// </summary>
        /// <param name="byteArray">
        /// The byte array.
        /// </param>
        /// <returns>
        /// The <see cref="IbtpFrame"/>.
        /// </returns>
        public IbtpFrame ConvertByteArrayToIbtpFrame(byte[] byteArray)
        {
            var ibtpFrame = new IbtpFrame();

            // A buffer shorter than a version's layout throws while indexing. The exception is
            // logged, and the frame is returned with only the fields read before the failure.
            try
            {
                // Ibtp 1.02 IbtpFrame
                ibtpFrame.Cookie = Convert.ToUInt32(byteArray[0] + (byteArray[1] * 256) + (byteArray[2] * 65536)
                                                   + (byteArray[3] * 16777216L));
                ibtpFrame.Ver = byteArray[4];
                ibtpFrame.Opcode = byteArray[5];
                ibtpFrame.Cmd = byteArray[6];
                ibtpFrame.Err = byteArray[7];
                // The address bytes are stored in reversed order, so bytes 01 01 A8 C0 become
                // 192.168.1.1.
                ibtpFrame.IpAddress = new IPAddress(byteArray.Skip(8).Take(4).Reverse().ToArray());
                ibtpFrame.SubNetMask = new IPAddress(byteArray.Skip(12).Take(4).Reverse().ToArray());
                ibtpFrame.GatewayAddress = Convert.ToUInt32(byteArray[16] + (byteArray[17] * 256) + (byteArray[18] * 65536L)
                                                            + (byteArray[19] * 16777216L));
                // Copies into the frame's existing Mac array, so that array must already hold at
                // least six bytes.
                byteArray.Skip(20).Take(6).ToArray().CopyTo(ibtpFrame.Mac, 0);
                ibtpFrame.Mode = byteArray[26] + (byteArray[27] * 256);
                ibtpFrame.Typecode = byteArray[28] + (byteArray[29] * 256);

                _log.Trace("IBTP frame converted with MAC = " + this._helpers.MacIdString(ibtpFrame.Mac));
                // Fields from byte 30 onward depend on the version. A version matching no case
                // leaves those fields unset.
                switch (ibtpFrame.Ver)
                {
                    case IbtpFrame.IbtpVersion102: // Ibtp 1.02
                        // Version 1.02 carries no device name, so an empty ASCII array is stored
                        // and the device Type becomes an empty string.
                        ibtpFrame.DeviceName = this.ConvertStringToByteArray(string.Empty);
                        ibtpFrame.Spare = byteArray.Skip(62).Take(2).ToArray();
                        break;

                    case IbtpFrame.IbtpVersion111: // Ibtp 1.11
                        ibtpFrame.Capabilities = new[] { byteArray[30], byteArray[31] };
                        ibtpFrame.FwVersion = Convert.ToUInt32(
                            byteArray[32] + (byteArray[33] * 256) + (byteArray[34] * 65536L) + (byteArray[35] * 16777216L));
                        ibtpFrame.DeviceName = byteArray.Skip(36).Take(16).ToArray();
                        ibtpFrame.Hostid = byteArray.Skip(52).Take(10).ToArray();
                        ibtpFrame.Spare = byteArray.Skip(62).Take(2).ToArray();
                        break;

                    case IbtpFrame.IbtpVersion112: // Ibtp 1.12
                        // Version 1.12 widens capabilities to four bytes, which shifts the
                        // firmware version to bytes 34-37.
                        ibtpFrame.Capabilities = new[] { byteArray[30], byteArray[31], byteArray[32], byteArray[33] };
                        ibtpFrame.FwVersion = Convert.ToUInt32(
                            byteArray[34] + (byteArray[35] * 256) + (byteArray[36] * 65536L) + (byteArray[37] * 16777216L));
                        ibtpFrame.GatewayId = Convert.ToUInt32(
                            byteArray[38] + (byteArray[39] * 256) + (byteArray[40] * 65536L) + (byteArray[41] * 16777216L));
                        ibtpFrame.ManufacturerId = Convert.ToUInt16(byteArray[42] + (byteArray[43] * 256));
                        ibtpFrame.DeviceName = byteArray.Skip(44).Take(64).ToArray();
                        ibtpFrame.Hostid = byteArray.Skip(108).Take(32).ToArray();
                        ibtpFrame.Spare = byteArray.Skip(140).Take(116).ToArray();
                        // GOM requests and replies reuse the spare area starting at byte 140. Both
                        // Spare and the GOM fields are filled from those same bytes.
                        if (ibtpFrame.Cmd == IbtpFrame.IbtpCommandGetGomObj
                            || ibtpFrame.Cmd == IbtpFrame.IbtpCommandSetGomObj)
                        {
                            // IBTP 1.12 Gom access
                            // bytes 140 - 255 are again the GOM access area
                            ibtpFrame.GomUid = byteArray.Skip(140).Take(4).ToArray();
                            // The bytes are reversed before BitConverter reads them, so on a
                            // little-endian host the instance is read big-endian: bytes 00 02 give
                            // 2.
                            ibtpFrame.GomInstance = BitConverter.ToInt16(byteArray.Skip(144).Take(2).Reverse().ToArray(), 0);
                            ibtpFrame.GomSize = BitConverter.ToInt16(byteArray.Skip(146).Take(2).Reverse().ToArray(), 0);
                            ibtpFrame.GomData = byteArray.Skip(148).Take(64).ToArray();
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                _log.Debug("ERROR: Failed to convert byte array to IBTP frame");
                _log.Debug(ex.ToString());
            }

            return ibtpFrame;
        }

        /// <summary>
        /// The convert ibtp frame to byte array.
        /// </summary>
        /// <param name="ibtpFrame">
        /// The ibtp frame.
        /// </param>
        /// <returns>
        /// The <see cref="byte"/> array.
        /// </returns>
        public byte[] ConvertIbtpFrameToByteArray(IbtpFrame ibtpFrame)
        {
            // Versions 1.12 and unknown versions use the 255-byte buffer. Versions 1.02 and 1.11
            // switch to 64 bytes.
            byte[] byteArray = new byte[255];

            switch (ibtpFrame.Ver)
            {
                case IbtpFrame.IbtpVersion102:
                case IbtpFrame.IbtpVersion111:
                    byteArray = new byte[64];
                    break;
            }

            // Writes the cookie low byte first, mirroring the decoder. Cookie 0x12345678 produces
            // bytes 78 56 34 12.
            byteArray[0] = Convert.ToByte(ibtpFrame.Cookie & 0xFF);
            byteArray[1] = Convert.ToByte((ibtpFrame.Cookie / 256) & 0xFF);
            byteArray[2] = Convert.ToByte(((long)ibtpFrame.Cookie / 65536) & 0xFF);
            byteArray[3] = Convert.ToByte(((long)ibtpFrame.Cookie / 16777216) & 0xFF);
            byteArray[4] = ibtpFrame.Ver;
            byteArray[5] = ibtpFrame.Opcode;
            byteArray[6] = ibtpFrame.Cmd;
            byteArray[7] = ibtpFrame.Err;
            var ipAddress = ibtpFrame.IpAddress;
            var subnetMask = ibtpFrame.SubNetMask;
            // A null address or mask leaves its four bytes zero. Otherwise the bytes are written
            // reversed to match the decoder.
            ipAddress?.GetAddressBytes().Reverse().ToArray().CopyTo(byteArray, 8);
            subnetMask?.GetAddressBytes().Reverse().ToArray().CopyTo(byteArray, 12);
            byteArray[16] = Convert.ToByte(ibtpFrame.GatewayAddress & 0xFF);
            byteArray[17] = Convert.ToByte((ibtpFrame.GatewayAddress / 256) & 0xFF);
            byteArray[18] = Convert.ToByte(((long)ibtpFrame.GatewayAddress / 65536) & 0xFF);
            byteArray[19] = Convert.ToByte(((long)ibtpFrame.GatewayAddress / 16777216) & 0xFF);
            ibtpFrame.Mac.CopyTo(byteArray, 20);
            // Mode is skipped when null, leaving bytes 26-27 at zero.
            if (ibtpFrame.Mode != null)
            {
                byteArray[26] = Convert.ToByte(ibtpFrame.Mode & 0xFF);
                byteArray[27] = Convert.ToByte((ibtpFrame.Mode / 256) & 0xFF);
            }

            byteArray[28] = Convert.ToByte(ibtpFrame.Typecode & 0xFF);
            byteArray[29] = Convert.ToByte((ibtpFrame.Typecode / 256) & 0xFF);

            // Each case writes the fields the decoder reads for that version, so a frame encoded
            // and decoded again keeps those fields at the same offsets.
            switch (ibtpFrame.Ver)
            {
                case IbtpFrame.IbtpVersion102:
                    ibtpFrame.Spare.Take(34).ToArray().CopyTo(byteArray, 30);
                    break;

                case IbtpFrame.IbtpVersion111:
                    byteArray[30] = ibtpFrame.Capabilities[0];
                    byteArray[31] = ibtpFrame.Capabilities[1];
                    byteArray[32] = Convert.ToByte(ibtpFrame.FwVersion & 0xFF);
                    byteArray[33] = Convert.ToByte((ibtpFrame.FwVersion / 256) & 0xFF);
                    byteArray[34] = Convert.ToByte(((long)ibtpFrame.FwVersion / 65536) & 0xFF);
                    byteArray[35] = Convert.ToByte(((long)ibtpFrame.FwVersion / 16777216) & 0xFF);
                    ibtpFrame.DeviceName.Take(16).ToArray().CopyTo(byteArray, 36);
                    ibtpFrame.Hostid.Take(10).ToArray().CopyTo(byteArray, 52);
                    ibtpFrame.Spare.Take(2).ToArray().CopyTo(byteArray, 62);
                    break;

                case IbtpFrame.IbtpVersion112:
                    byteArray[30] = ibtpFrame.Capabilities[0];
                    byteArray[31] = ibtpFrame.Capabilities[1];
                    byteArray[32] = ibtpFrame.Capabilities[2];
                    byteArray[33] = ibtpFrame.Capabilities[3];
                    byteArray[34] = Convert.ToByte(ibtpFrame.FwVersion & 0xFF);
                    byteArray[35] = Convert.ToByte((ibtpFrame.FwVersion / 256) & 0xFF);
                    byteArray[36] = Convert.ToByte(((long)ibtpFrame.FwVersion / 65536) & 0xFF);
                    byteArray[37] = Convert.ToByte(((long)ibtpFrame.FwVersion / 16777216) & 0xFF);
                    // CopyTo writes the whole array, so a DeviceName longer than the 64 bytes
                    // before offset 108 spills into the host-ID area or throws.
                    ibtpFrame.DeviceName.CopyTo(byteArray, 44);
                    ibtpFrame.Hostid.CopyTo(byteArray, 108);
                    ibtpFrame.Spare.Take(115).ToArray().CopyTo(byteArray, 140);
                    // Written after Spare, so the GOM fields overwrite the start of the spare area
                    // at bytes 140-211.
                    if (ibtpFrame.Cmd == IbtpFrame.IbtpCommandGetGomObj
                        || ibtpFrame.Cmd == IbtpFrame.IbtpCommandSetGomObj)
                    {
                        // IBTP 1.12 Gom access
                        ibtpFrame.GomUid.CopyTo(byteArray, 140);
                        // Reversed so the instance and size go out big-endian on a little-endian
                        // host, matching how the decoder reads them.
                        BitConverter.GetBytes(ibtpFrame.GomInstance).Reverse().ToArray().CopyTo(byteArray, 144);
                        BitConverter.GetBytes(ibtpFrame.GomSize).Reverse().ToArray().CopyTo(byteArray, 146);
                        ibtpFrame.GomData.CopyTo(byteArray, 148);
                    }

                    break;
            }

            return byteArray;
        }

        /// <summary>
        /// The make ibtp frame.
        /// </summary>
        /// <returns>
        /// The <see cref="IbtpFrame"/>.
        /// </returns>
        public IbtpFrame MakeIbtpFrame(
            PhysicalAddress macAddress, 
            IPAddress ipAddress, 
            IPAddress subNetMask, 
            IPAddress gateway, 
            byte cmd, 
            byte prot)
        {
            // Only command, version, MAC, addresses and gateway are set. The remaining fields keep
            // IbtpFrame's defaults.
            IbtpFrame ibtpFrame = new IbtpFrame { Cmd = cmd, Ver = prot, Mac = macAddress.GetAddressBytes() };
            ibtpFrame.IpAddress = ipAddress;
            ibtpFrame.SubNetMask = subNetMask;
            if (gateway != null)
            {
                byte[] gatewayBytes = gateway.GetAddressBytes();
                ibtpFrame.GatewayAddress = ((uint)gatewayBytes[0] << 24) | ((uint)gatewayBytes[1] << 16)
                                           | ((uint)gatewayBytes[2] << 8) | gatewayBytes[3];
            }

            return ibtpFrame;
        }

        /// <summary>
        /// The convert byte array to string.
        /// </summary>
        /// <param name="byteArray">
        /// The byte array.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string ConvertByteArrayToString(byte[] byteArray)
        {
            // Decodes as ASCII and strips NUL padding from both ends, so a 16-byte zero-padded
            // name yields only its text.
            return System.Text.Encoding.ASCII.GetString(byteArray).Trim('\0');
        }

        /// <summary>
        /// The convert string to byte array.
        /// </summary>
        /// <param name="text">
        /// The text.
        /// </param>
        /// <returns>
        /// The <see cref="byte"/> array.
        /// </returns>
        public byte[] ConvertStringToByteArray(string text)
        {
            // Encodes as ASCII. An empty string gives an empty array.
            return System.Text.Encoding.ASCII.GetBytes(text);
        }
    }
}
