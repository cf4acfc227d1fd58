namespace Brarivik.Protocols.EthernetIp
{
    using System;

    /// <summary>
    /// Thrown when a CIP exchange with the device failed.
    /// </summary>
    public class VerifyCipFailedException : Exception
    {
        public VerifyCipFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
