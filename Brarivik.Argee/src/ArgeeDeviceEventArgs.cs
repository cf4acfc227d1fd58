/*
 * Event payload carrying one ArgeeDevice. The parameterless constructor leaves it null until the
 * sender sets it.
 */
using System;

namespace Brarivik.Argee
{
    public class ArgeeDeviceEventArgs : EventArgs
    {
        #region Constructors

        public ArgeeDeviceEventArgs() { }

        public ArgeeDeviceEventArgs(ArgeeDevice argeeDevice)
        {
            ArgeeDevice = argeeDevice;
        }

        #endregion Constructors

        #region Properties

        public ArgeeDevice ArgeeDevice { get; set; }

        #endregion Properties
    }
}
