/*
 * Request and NotSet share the value 0, so they compare equal.
 */
namespace Brarivik.Protocols.Dcp.Enums
{
    public enum ServiceTypeValue
    {
        NotSet = 0,
        Request = NotSet,
        Response = 0x01,
    }
}
