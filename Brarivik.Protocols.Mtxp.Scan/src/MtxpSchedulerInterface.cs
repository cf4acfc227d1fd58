namespace Brarivik.Protocols.Mtxp.Scan
{
    /// <summary>
    /// Used from <see cref="IMtxpScanScheduler"/> if a new MTXP device was found.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="MtxpDeviceEventArgs"/> instance containing the event data.</param>
    public delegate void FoundNewMtxpDeviceEventDelegate(object sender, MtxpDeviceEventArgs e);

    /// <summary>
    /// Representation of the normalized interface for scheduling requests to discover MTXP devices.
    /// </summary>
    public interface IMtxpScanScheduler
    {
        /// <summary>
        /// Occurs when a new device was discovered.
        /// </summary>
        event FoundNewMtxpDeviceEventDelegate FoundNewMtxpDeviceEventHandler;
    }
}
