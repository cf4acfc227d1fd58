/*
 * Streams a byte image to a device through the connector in fixed-size blocks, framed by start and
 * end calls, and gives subclasses a retry helper and a status poll. The connector is set once by
 * the constructor and used by every method. A subclass may follow DownloadAsync with
 * WaitForFirmwareFlashedAsync to poll the device until flashing is reported done.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Download
{
    public abstract class MtxpDownloadBase
    {
        protected IMtxpConnector MtxpConnector { get; set; }

        public MtxpDownloadBase(IMtxpConnector aConnector)
        {
            this.MtxpConnector = aConnector;
        }

        public async Task DownloadAsync(byte[] bytes, int aMemoryPos, int blockSize = 256, IProgress<int> progress = null,  CancellationToken? aCancellationToken = null)
        {
            await this.MtxpConnector.DownloadImageStartAsync(aMemoryPos,(uint)bytes.Length);

            // Pairs each byte with its index and groups by index / blockSize, so 1000 bytes with
            // blockSize 256 give blocks of 256, 256, 256 and 232 bytes, in order.
            var groups = bytes
                    .Select((x, index) => new
                    {
                        x,
                        index
                    })
                 .GroupBy(x => x.index / blockSize, y => y.x);

            // For an empty image packetCount is zero and the loop body never runs, so the progress
            // division is never reached.
            int packetCount = groups.Count();
            int index2 = 0;
            foreach (var packet in groups)
            {
                // Cancellation is checked before each block, so a cancel leaves the download
                // started without DownloadImageEndAsync being sent.
                aCancellationToken?.ThrowIfCancellationRequested();
                await this.MtxpConnector.DownloadImageBlockAsync(packet.ToArray());

                index2++;
                // Integer percent after each sent block: with 4 blocks the reports are 25, 50, 75
                // and 100.
                progress?.Report((index2 * 100) / packetCount);
            }

            await this.MtxpConnector.DownloadImageEndAsync();
        }

        /// <summary>
        /// Retries Taskfunction n times
        /// </summary>
        /// <param name="aRetryCount"></param>
        /// <param name="aSleepInMsBetweenRetries"></param>
        /// <param name="anTaskAction"></param>
        /// <returns></returns>
        protected async Task RetryNTimes(int aRetryCount, int aSleepInMsBetweenRetries, Func<Task> anTaskAction)
        {
            int mRetryCount = aRetryCount;
            // With aRetryCount 3 the action runs at most three times and the third failure is
            // rethrown; a count of zero or less runs nothing.
            while (mRetryCount > 0)
            {
                try
                {            
                    await anTaskAction();
                    break;
                }
                catch (Exception)
                {
                    mRetryCount--;
                    if (mRetryCount == 0)
                    {
                        throw;
                    }
                    // This wait blocks the thread instead of awaiting.
                    System.Threading.Thread.Sleep(aSleepInMsBetweenRetries);
                }
            }
        }



        protected async Task WaitForFirmwareFlashedAsync(IProgress<int> aProgress)
        {
            bool mFailed = false;
            
            do
            {
                var mAnswer = await this.MtxpConnector.DoServiceAsync(MtxpServiceId.MTXP_SEBL_GET_STATUS);
                if (mAnswer == null || mAnswer.Length < 4)
                {
                    mFailed = true;
                }
                else
                {
                    // The loop ends when the answer is null, shorter than 4 bytes, or its second
                    // byte is 100; any other answer sends another status request at once.
                    mFailed = mAnswer[1] == 100;
                }
               
            } while (mFailed == false);
        }


    }
}
