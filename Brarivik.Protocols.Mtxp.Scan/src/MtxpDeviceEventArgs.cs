/*
 * Event argument that carries one MtxpDevice from a scan to the subscribers of the found-device
 * events.
 */
#region

using System;

#endregion

namespace Brarivik.Protocols.Mtxp.Scan
{
    public class MtxpDeviceEventArgs : EventArgs
    {
        public MtxpDeviceEventArgs()
        {
        }

        public MtxpDeviceEventArgs(MtxpDevice ibtpDevice)
        {
            MtxpDevice = ibtpDevice;
        }

        public MtxpDevice MtxpDevice { get; set; }
    }
}
