/*
 * Carries one IbtpDevice as event data; built without arguments, IbtpDevice stays null until set.
 */
using System;

namespace Brarivik.Protocols.Ibtp
{
    public class IbtpDeviceEventArgs : EventArgs
    {
        public IbtpDevice IbtpDevice { get; set; }

        public IbtpDeviceEventArgs()
        {
        }

        public IbtpDeviceEventArgs(IbtpDevice ibtpDevice)
        {
            IbtpDevice = ibtpDevice;
        }
    }
}
