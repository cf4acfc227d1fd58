/*
 * Reads an exact number of bytes from a serial port by looping over partial reads until the count
 * is reached or a deadline passes. The deadline is taken once, at the start, from the port's read
 * timeout. The async variant runs the same blocking read on the thread pool.
 */
using System;
using System.IO.Ports;
using System.Threading.Tasks;

using JetBrains.Annotations;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;

namespace Brarivik.Protocols.Mtxp.Connector.Extensions
{
    /// <summary>
    ///     Provides Extension Methods for the SerialPort class
    /// </summary>
    public static class SerialPortExtension
    {
        /// <summary>
        ///     Read a given amount of bytes
        /// </summary>
        /// <returns>The read bytes</returns>
        [NotNull]
        public static byte[] ReadNBytes([NotNull] this SerialPort aPort, int aCount)
        {
            try
            {
                var lTimeoutTime = aPort.ReadTimeout == SerialPort.InfiniteTimeout
                    ? DateTime.MaxValue
                    : DateTime.Now.AddMilliseconds(aPort.ReadTimeout);
                var lReadData = new byte[aCount];
                var readCount = 0;
                // Each Read may return fewer bytes than asked; with a count of 0 the loop never
                // runs and an empty array is returned.
                while (readCount < aCount && DateTime.Now < lTimeoutTime)
                {
                    var lRead = aPort.Read(lReadData, readCount, aCount - readCount);
                    readCount += lRead;
                }

                // Reached when the deadline passed between partial reads; a Read that gets no data
                // at all throws the port's own TimeoutException instead.
                if (readCount < aCount)
                {
                    throw new BrarivikProtocolException($"Message incomplete - expected {aCount} bytes - received {readCount} bytes");
                }

                return lReadData;
            }
            catch (Exception lE)
            {
                throw lE;
            }
        }

        /// <summary>
        ///     Read a given amount of bytes async
        /// </summary>
        public static async Task<byte[]> ReadNBytesAsync([NotNull] this SerialPort aPort, int aCount)
        {
            return await Task.Run(() => aPort.ReadNBytes(aCount));
        }
    }
}
