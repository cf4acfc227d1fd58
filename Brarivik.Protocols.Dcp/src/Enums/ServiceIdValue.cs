/*
 * Numeric DCP service IDs; NotSet is 0, outside the protocol values.
 */
namespace Brarivik.Protocols.Dcp.Enums
{
    public enum ServiceIdValue
    {
        NotSet = 0x00,
        Get = 0x03,
        Set = 0x04,
        Identify = 0x05,
    }
}
