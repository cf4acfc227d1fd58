using System;
using Brarivik.Protocols.Mtxp.FrameConverter;

namespace Brarivik.Protocols.Mtxp
{
    /// <summary>
    /// Wraps a MtxpCommunication
    /// </summary>
    public interface IMtxpCommunication : IDisposable
    {
        /// <summary>
        /// Send sends a command to the device. 
        /// </summary>
        /// <param name="service">Server index byte (Service byte).</param>
        /// <param name="data">Request data (can be null)</param>
        /// <param name="msToWaitForResponse">The time in ms to wait for the response</param>
        /// <returns>MtxpFrame</returns>
        MtxpFrame Send(ushort service, byte[] data, int msToWaitForResponse);

        /// <summary>
        /// Send sends a command to the device.
        /// </summary>
        /// <param name="mtxpFrame">mtxpFrame to send</param>
        /// <param name="msToWaitForResponse">The time in ms to wait for the response</param>
        /// <returns></returns>
        MtxpFrame Send(MtxpFrame mtxpFrame, int msToWaitForResponse);        
    }
}
