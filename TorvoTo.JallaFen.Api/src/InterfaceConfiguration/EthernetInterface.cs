/*
 * Keeps an editable Ethernet configuration (IP address, subnet mask, port, default gateway and MAC
 * text) that raises change notifications, and moves it to and from a device port as request
 * messages. Addresses are stored as four-byte arrays, with string views that are parsed and
 * formatted through ParseUtils. The string setters update the array only when parsing succeeds.
 * ReadFrom, WriteTo and Reset only send requests, while GetConfiguration and SetConfiguration copy
 * values to and from an EthernetConfiguration snapshot. The MAC text changes only through
 * UpdateMACAddress.
 */
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration
{
    public class EthernetInterface : ModelBase
    {
        /// <summary>
        /// Decimal bounds for a subnet mask of 0 to 24 and a port of 1 to 65535; the setters in
        /// this class do not apply them.
        /// </summary>
        public static readonly decimal cSubnetMaskMin = 0;
        public static readonly decimal cSubnetMaskMax = 24;
        public static readonly decimal cEthernetPortMin = 1;
        public static readonly decimal cEthernetPortMax = ushort.MaxValue;

        public const ushort cDefaultEthernetPort = 8000;

        public static readonly byte[] cDefaultIPAddress = new byte[] {192, 168, 1, 100};
        private static readonly byte[] cDefaultGateway = new byte[4];
        
        private byte[] mIPAddress;
        public byte[] IPAddress
        {
            get => mIPAddress;
            set
            {
                // Exactly four bytes are required, and a null value fails on the Length read
                // before this check can throw.
                if (value.Length != 4)
                {
                    throw new System.ArgumentException($@"Must be {4} bytes long");
                }
                
                mIPAddress = value;

                InvokePropertyChanged(nameof(IPAddress));
            }
        }
        public string IPAddressStr
        {
            get => ParseUtils.ParseIPAddressFromBytes(mIPAddress);

            // An unparsable string leaves IPAddress unchanged, yet the IPAddressStr notification
            // below still fires and the getter keeps returning the stored address.
            set
            {
                if (ParseUtils.TryParseIPAddressFromString(value, out byte[] tempIP))
                {
                    IPAddress = tempIP;
                }

                InvokePropertyChanged(nameof(IPAddressStr));
            }
        }

        private byte mSubnetMask;
        public byte SubnetMask
        {
            get => mSubnetMask;
            set => OnPropertyChanged(ref mSubnetMask, value);
        }
        
        private ushort mEthernetPort;
        public ushort EthernetPort
        {
            get => mEthernetPort;
            set => OnPropertyChanged(ref mEthernetPort, value);
        }

        private byte[] mDefaultGateway;

        public byte[] DefaultGateway
        {
            get => mDefaultGateway;
            set
            {
                if (value.Length != 4)
                {
                    throw new System.ArgumentException($@"Must be {4} bytes long");
                }

                mDefaultGateway = value;
                InvokePropertyChanged(nameof(DefaultGateway));
            }
        }
        
        public string DefaultGatewayStr
        {
            get => ParseUtils.ParseIPAddressFromBytes(mDefaultGateway);

            set
            {
                if (ParseUtils.TryParseIPAddressFromString(value, out byte[] tempIP))
                {
                    DefaultGateway = tempIP;
                }

                InvokePropertyChanged(nameof(DefaultGatewayStr));
            }
        }
        
        private string mMACAddressStr;
        public string MACAddressStr
        {
            get => mMACAddressStr;
            private set => OnPropertyChanged(ref mMACAddressStr, value);
        }

        public EthernetInterface()
        {
            // Port, mask and MAC text are written to the fields directly and raise no
            // notifications, while both addresses go through their setters and so pass the
            // four-byte check. The default gateway is four zero bytes.
            mEthernetPort = cDefaultEthernetPort;
            mSubnetMask = 24;
            mMACAddressStr = string.Empty;

            IPAddress = cDefaultIPAddress;
            DefaultGateway = cDefaultGateway;
        }
        
        /// <summary>
        /// The MAC address request is sent only when the port is a CAN, and nothing in this method
        /// stores a reply.
        /// </summary>
        public void ReadFrom(IPort port)
        {
            new ETHReadConfigurationRequestMessage().SendTo(port);
            new ETHReadDefaultGatewayRequestMessage().SendTo(port);
            
            if (port is CAN cCan)
            {
                new ETHReadMACAddressRequestMessage().SendTo(cCan);
            }
        }

        /// <summary>
        /// Sends the address, mask and port first, then the gateway in its own request; the MAC
        /// text is never written.
        /// </summary>
        public void WriteTo(IPort port)
        {
            new ETHWriteConfigurationRequestMessage
            {
                IPAddress = IPAddress,
                SubnetMask = SubnetMask,
                EthernetPort = EthernetPort
            }.SendTo(port);

            new ETHWriteDefaultGatewayRequestMessage
            {
                DefaultGateway = DefaultGateway
            }.SendTo(port);
        }

        public void Reset(IPort port)
        {
            new ETHResetConfigurationRequestMessage().SendTo(port);
        }

        public EthernetConfiguration GetConfiguration()
        {
            return new EthernetConfiguration
            {
                IPAddress = IPAddressStr,
                SubnetMask = SubnetMask,
                EthernetPort = EthernetPort,
                DefaultGateway = DefaultGatewayStr,
                MACAddressStr = MACAddressStr
            };
        }

        /// <summary>
        /// Addresses go through the string setters, so an unparsable string keeps the current
        /// bytes, and MACAddressStr is not taken from the config.
        /// </summary>
        public void SetConfiguration(EthernetConfiguration config)
        {
            IPAddressStr = config.IPAddress;
            SubnetMask = config.SubnetMask;
            EthernetPort = config.EthernetPort;
            DefaultGatewayStr = config.DefaultGateway;
        }

        public void UpdateMACAddress(string newMACAddress)
        {
            MACAddressStr = newMACAddress;
        }
    }
}
