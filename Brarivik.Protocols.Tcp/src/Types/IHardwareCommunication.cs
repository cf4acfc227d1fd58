using System.Net;

namespace Brarivik.Common.Types
{
    /// <summary>
    /// A connection to one device: connect, send, and send with a wait for the reply.
    /// </summary>
    public interface IHardwareCommunication
    {
        bool Connect(IPAddress deviceIpAddress, int port);

        bool Disconnect();

        bool IsConnected { get; }

        /// <summary>
        /// Sends data, waits the given time and returns the bytes received meanwhile.
        /// </summary>
        byte[] Send(byte[] data, int msToWaitForResponse);

        bool Send(byte[] data);
    }
}
