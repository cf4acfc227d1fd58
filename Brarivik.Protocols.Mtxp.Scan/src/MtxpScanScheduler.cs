/*
 * Runs MTXP device queries one after another on a single background thread. AddJob queues a scan,
 * MAC and IP from any thread. The worker, started by the constructor, polls the queue, runs each
 * job's RequestMtxpDeviceInformation and re-raises that scan's found-device event through its own
 * FoundNewMtxpDeviceEventHandler on the worker thread. StopProcessing clears the running flag and
 * waits briefly for the loop to end.
 */
#region

using System;
using System.Threading;
using Brarivik.Common.Logging;

#endregion

namespace Brarivik.Protocols.Mtxp.Scan
{
    public interface IMtxpScanScheduler
    {
        /// <summary>
        ///     List of devices and detected information
        /// </summary>
        event FoundNewMtxpDeviceEventDelegate FoundNewMtxpDeviceEventHandler;
    }

    /// <summary>
    ///     This class executes the jobs added here sequentially and device by device
    /// </summary>
    public class MtxpScanScheduler
    {
        private static ILog log = LogManager.GetLogger(typeof(MtxpScanScheduler));

        /// <summary>
        /// Synchronized wrapper, so AddJob callers and the worker can use the queue concurrently;
        /// only the worker dequeues.
        /// </summary>
        private readonly System.Collections.Queue _jobQueue =
            System.Collections.Queue.Synchronized(new System.Collections.Queue());
        /// <summary>
        /// Loop flag read by the worker on every pass; StartProcessing sets it true and
        /// StopProcessing sets it false.
        /// </summary>
        private bool _isProcessingRunning;
        private Thread _processingThread;

        /// <summary>
        ///     List of devices and detected information
        /// </summary>
        public event FoundNewMtxpDeviceEventDelegate FoundNewMtxpDeviceEventHandler;

        public MtxpScanScheduler()
        {
            // The thread is created and started here, so jobs run as soon as they are added. A
            // stopped instance cannot restart, because a Thread can be started only once.
            _processingThread = new Thread(ProcessJobs);
            StartProcessing();
        }

        public void AddJob(MtxpScan mtxpScan, System.Net.NetworkInformation.PhysicalAddress macAddress,
            System.Net.IPAddress ipAddress)
        {
            _jobQueue.Enqueue(new MtxpScanSchedulerJob(ipAddress, macAddress, mtxpScan));
        }

        private void StartProcessing()
        {
            // Starts the worker only while it is unstarted and the flag is false, so a second call
            // does nothing.
            if (_processingThread.ThreadState == ThreadState.Unstarted && _processingThread.ThreadState > 0 &&
                !_isProcessingRunning)
            {
                _isProcessingRunning = true;
                _processingThread.Start();
            }
        }

        public void StopProcessing()
        {
            _isProcessingRunning = false;
            try
            {
                // 550 ms covers one 500 ms idle sleep; if a job is still running, the wait times
                // out and the loop exits only after that job returns.
                _processingThread.Join(550);
            }
            catch
            {
                // Reached only if Join throws, not when it times out.
                _processingThread.Abort();
            }
        }

        private void ProcessJobs()
        {
            log.Debug("ProcessJobs thread started");
            while (_isProcessingRunning)
            {
                // Count is checked before Dequeue; a nonzero count stays valid because no other
                // thread removes items.
                if (_jobQueue.Count > 0)
                {
                    var mtxpScanSchedulerJob = (MtxpScanSchedulerJob)_jobQueue.Dequeue();
                    ProcessJob(mtxpScanSchedulerJob);
                }
                else
                {
                    // Empty queue: poll again after 500 ms, so a new job can wait up to that long
                    // before it starts.
                    Thread.Sleep(500);
                }
            }
        }

        private void ProcessJob(MtxpScanSchedulerJob mtxpScanSchedulerJob)
        {
            log.Debug(DateTime.Now.ToLongTimeString() + " Start Executing MTXP job for IP = " +
                      mtxpScanSchedulerJob.IpAddress);
            // Subscribing per job and removing the handler afterwards keeps a shared MtxpScan from
            // collecting duplicate handlers across jobs.
            mtxpScanSchedulerJob.MtxpScan.FoundNewMtxpDeviceEventHandler += FoundNewMtxpDevice;
            mtxpScanSchedulerJob.MtxpScan.RequestMtxpDeviceInformation(mtxpScanSchedulerJob.MacAddress,
                mtxpScanSchedulerJob.IpAddress);
            mtxpScanSchedulerJob.MtxpScan.FoundNewMtxpDeviceEventHandler -= FoundNewMtxpDevice;
            log.Debug(DateTime.Now.ToLongTimeString() + " End Executing MTXP job for IP = " +
                      mtxpScanSchedulerJob.IpAddress);
        }

        /// <summary>
        /// Forwards the scan's original sender, not the scheduler, along with the same event
        /// arguments.
        /// </summary>
        private void FoundNewMtxpDevice(object sender, MtxpDeviceEventArgs e)
        {
            FoundNewMtxpDeviceEventHandler?.Invoke(sender, e);
        }
    }
}
