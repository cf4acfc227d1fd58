/*
 * Provides the transfer steps shared by the download classes. An image is sent as a start call,
 * fixed-size blocks and an end call through the connector. A retry helper repeats async actions,
 * and a poll repeats a device service until its reply signals completion.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Download
{
    public abstract class MtxpDownloadBase
    {
        protected IMtxpConnector MtxpConnector { get; set; }
        public MtxpDownloadBase(IMtxpConnector aConnector)
        {
            MtxpConnector = aConnector;
        }

        public async Task DownloadAsync(byte[] bytes, int aMemoryPos, int blockSize = 256, IProgress<int> progress = null, CancellationToken? aCancellationToken = null, bool ignoreExceptionOnDownloadImageEnd = false)
        {
            await MtxpConnector.DownloadImageStartAsync(aMemoryPos, (uint) bytes.Length);
            // Grouping by index / blockSize cuts the image into consecutive chunks in order, e.g.
            // 1000 bytes at 256 give 256, 256, 256 and 232 bytes and progress 25, 50, 75, 100; an
            // empty image sends no blocks.
            var mGroupedBytes =
                    bytes.Select((x, index) => new { x, index }).GroupBy(x => x.index / blockSize, y => y.x);
            var mPacketCount = mGroupedBytes.Count();
            var mIndex = 0;

            foreach (var blockChar in mGroupedBytes)
            {
                // Cancellation is checked only before each block.
                aCancellationToken?.ThrowIfCancellationRequested();
                await MtxpConnector.DownloadImageBlockAsync(blockChar.ToArray());
                mIndex++;
                progress?.Report((mIndex * 100) / mPacketCount);
            }

            try
            {
                await MtxpConnector.DownloadImageEndAsync();
            }
            catch (Exception)
            {
                if (ignoreExceptionOnDownloadImageEnd == false)
                    throw;
            }
        }

        /// <summary>
        /// Runs the action up to aRetryCount times, stopping at the first success and sleeping
        /// between failures; the last failure is rethrown, and a count of zero or less never runs
        /// the action.
        /// </summary>
        protected async Task RetryNTimes(int aRetryCount, int aSleepInMsBetweenRetries, Func<Task> anTaskAction)
        {
            var mCount = aRetryCount;
            while (mCount > 0)
            {
                try
                {
                    await anTaskAction();
                    break;
                }
                catch (Exception)
                {
                    mCount--;
                    if (mCount == 0)
                        throw;
                    System.Threading.Thread.Sleep(aSleepInMsBetweenRetries);
                }
            }
        }

        protected async Task WaitForFirmwareFlashedAsync(IProgress<int> aProgress)
        {
            var mFinished = false;

            do
            {
                var mValues = await MtxpConnector.DoServiceAsync(MtxpServiceId.DEVICE_DAMPING, new byte[0]);
                // Polls with no delay between requests; a null reply or one shorter than 4 bytes
                // also ends the wait.
                if ((mValues == null) || mValues.Length < 4)
                    mFinished = true;
                else
                    mFinished = mValues[1] == 100;
            } while (!mFinished);
        }
    }
}
