/*
 * Data types an attribute item can have, each stored as one byte.
 */
namespace Brarivik.Protocols.EthernetIp
{
    public enum TypeEnum : byte
    {
        Enum    = 0x00,
        Integer = 0x01,
        String  = 0x02,
        Boolean = 0x03,
        Byte1   = 0x04
    }
}
