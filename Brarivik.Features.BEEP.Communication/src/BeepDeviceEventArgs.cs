/*
 * Carries a BeepDevice to handlers of FoundNewBeepDeviceEventDelegate. The parameterless
 * constructor leaves BeepDevice null until it is set.
 */
using System;

namespace Brarivik.Features.BEEP.Communication
{
    public delegate void FoundNewBeepDeviceEventDelegate(object sender, BeepDeviceEventArgs e);

    public class BeepDeviceEventArgs : EventArgs
    {
        public BeepDeviceEventArgs()
        {
        }

        public BeepDeviceEventArgs(BeepDevice beepDevice)
        {
            this.BeepDevice = beepDevice;
        }

        public BeepDevice BeepDevice { get; set; }
    }
}
