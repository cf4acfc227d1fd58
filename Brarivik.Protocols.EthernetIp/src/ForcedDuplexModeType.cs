/*
 * Duplex modes; NoInformation is the default in InterfaceControlSettings.
 */
namespace Brarivik.Protocols.EthernetIp
{
    public enum ForcedDuplexModeType : byte
    {
        HalfDuplex    = 0x00,

        FullDuplex    = 0x01,
        NoInformation = 0xFF
    }
}
