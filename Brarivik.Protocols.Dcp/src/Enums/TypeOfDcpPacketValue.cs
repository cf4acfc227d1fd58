/*
 * Kinds of DCP packets, each request listed directly before its matching response.
 */
namespace Brarivik.Protocols.Dcp.Enums
{
    public enum TypeOfDcpPacketValue
    {
        NotDefined,

        Broadcast,
        Identify,
        IdentifyResponse,

        SetIp,
        SetIpResponse,
        GetIp,
        GetIpResponse,

        SetName,
        SetNameResponse,

        Wink,
        WinkResponse,

        FactoryReset,
        FactoryResetResponse
    }
}
