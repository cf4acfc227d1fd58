/*
 * Outcome codes for starting packet capture, 0 meaning success.
 */
namespace Brarivik.Protocols.Dcp.Enums
{
    public enum InitializeResult
    {
        Success = 0,
        WinPcapNotInstalled = 1,
        WinPcapNotRunning = 2,
        UnknownFailure = 3,
    }
}
