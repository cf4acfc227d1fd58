using System;
using System.IO.Ports;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;

namespace Brarivik.Protocols.Mtxp.Connector.Extensions
{
    public static class SerialPortExtension
    {
        /// <summary>
        /// Reads n bytes from serial port
        /// </summary>
        /// <param name="aPort">A port.</param>
        /// <param name="aCount">The count.</param>
        /// <returns></returns>
        /// <exception cref="ComTimeoutException">Message not complete after timeout</exception>
        public static byte[] ReadNBytes(this SerialPort aPort, int aCount)
        {
            try
            {
                // ReadTimeout is the deadline for the whole message. At InfiniteTimeout (-1) there
                // is no deadline.
                DateTime lEndTime = aPort.ReadTimeout == SerialPort.InfiniteTimeout
                    ? DateTime.MaxValue
                    : DateTime.Now.AddMilliseconds(aPort.ReadTimeout);

                var lBuffer = new byte[aCount];
                var lTotalRead = 0;

                while (lTotalRead < aCount && DateTime.Now < lEndTime)
                {
                    // Read can return fewer bytes than asked for, so the loop continues at
                    // lTotalRead. A single Read may block up to ReadTimeout and can throw
                    // TimeoutException.
                    int lRead = aPort.Read(lBuffer, lTotalRead, aCount - lTotalRead);
                    lTotalRead += lRead;
                }

                // A count of 0 skips the loop and returns an empty array.
                if (lTotalRead < aCount)
                    throw new BrarivikProtocolException($"Message incomplete - expected {aCount} bytes - received {lTotalRead} bytes");
                return lBuffer;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reads the n bytes asynchronous.
        /// </summary>
        /// <param name="aPort">A port.</param>
        /// <param name="aCount">A count.</param>
        /// <returns></returns>
        public static async Task<byte[]> ReadNBytesAsync(this SerialPort aPort, int aCount)
        {
            // Runs the blocking read on a thread-pool thread so callers can await it.
            return await Task.Run(() =>
            {
                return ReadNBytes(aPort, aCount);
            });
        }
    }
}
