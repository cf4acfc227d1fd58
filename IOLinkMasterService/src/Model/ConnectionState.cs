/*
 * Enumerates three connection states, with explicit integer values zero through two.
 */
namespace IOLinkMasterService.Model
{
    public enum ConnectionState
    {
        Connected = 0,
        DeviceDisconnected = 1,
        MasterDisconnected = 2
    }
}
