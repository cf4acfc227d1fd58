/*
 * Defines the callback signature and interface event used to announce a newly found ARGEE device.
 */
namespace Brarivik.Argee
{
    public delegate void FoundNewArgeeDeviceEventDelegate(object sender, ArgeeDeviceEventArgs e);
    
    public interface IArgeeScanScheduler
    {
        event FoundNewArgeeDeviceEventDelegate FoundNewArgeeDeviceEventHandler;   
    }
}
