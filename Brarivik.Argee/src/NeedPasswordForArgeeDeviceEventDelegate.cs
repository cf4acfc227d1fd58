/*
 * Defines the callback signature used to ask for a password for an ARGEE device.
 */
namespace Brarivik.Argee
{
    public delegate void NeedPasswordForArgeeDeviceEventDelegate(object sender, PasswordNeededForArgeeDeviceEventArgs e);
}
