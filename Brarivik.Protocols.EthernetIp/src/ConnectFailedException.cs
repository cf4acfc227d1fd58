namespace Brarivik.Protocols.EthernetIp
{
    using System;

    /// <summary>
    /// Thrown when no session could be registered with the device.
    /// </summary>
    public class ConnectFailedException : Exception
    {
        public ConnectFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
