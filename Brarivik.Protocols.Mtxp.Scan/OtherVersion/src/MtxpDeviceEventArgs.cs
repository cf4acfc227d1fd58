using System;

namespace Brarivik.Protocols.Mtxp.Scan
{
    /// <summary>
    /// Stores the informations of a discovered MTXP device.
    /// </summary>
    public class MtxpDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the MTXP device.
        /// </summary>
        /// <value>
        /// The MTXP device.
        /// </value>
        public MtxpDevice MtxpDevice { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MtxpDeviceEventArgs"/> class.
        /// </summary>
        public MtxpDeviceEventArgs() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MtxpDeviceEventArgs"/> class.
        /// </summary>
        /// <param name="ibtpDevice">The IBTP device.</param>
        public MtxpDeviceEventArgs(MtxpDevice ibtpDevice)
        {
            // The device is stored as given, so handlers receive the same instance that the scan
            // filled in and may see null for it.
            MtxpDevice = ibtpDevice;
        }
    }
}
