/*
 * Response status codes; NotSet is -1 so it cannot match a real code.
 */
namespace Brarivik.Protocols.Dcp.Enums
{
    public enum ServiceTypeResponseValue
    {
        NotSet = -1,
        Success = 0x00,
        RequestNotSupported = 0x01
    }
}
