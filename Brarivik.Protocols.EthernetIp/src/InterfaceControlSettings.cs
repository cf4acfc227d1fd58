/*
 * Carries auto negotiation, duplex mode and speed to and from the interface control attribute that
 * EipCommunication reads and writes.
 */
namespace Brarivik.Protocols.EthernetIp
{
    public class InterfaceControlSettings
    {
        public bool                AutoNegotiationEnabled { get; set; }
        /// <summary>
        /// Defaults to NoInformation, which the setter writes like HalfDuplex, with bit 1 clear.
        /// </summary>
        public ForcedDuplexModeType ForcedDuplexMode        { get; set; } = ForcedDuplexModeType.NoInformation;
        public ushort              ForcedInterfaceSpeed   { get; set; }

        public InterfaceControlSettings()
        {

        }

        public InterfaceControlSettings(bool autoNegotiationEnabled, ForcedDuplexModeType halfOrFullDuplexMode, ushort interfaceSpeed)
        {
            AutoNegotiationEnabled = autoNegotiationEnabled;
            ForcedDuplexMode       = halfOrFullDuplexMode;
            ForcedInterfaceSpeed   = interfaceSpeed;
        }
    }
}
