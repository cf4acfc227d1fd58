using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using Brarivik.Common.Logging;

namespace Brarivik.Protocols.Mtxp.Scan
{
    /// <summary>
    /// Provides functions to discover MTXP devices. 
    /// </summary>
    public class MtxpScanScheduler
    {
        private Thread _processingThread;
        private bool _isProcessingRunning = false;
        private Queue _jobQueue = Queue.Synchronized(new Queue());
        private static ILog log = LogManager.GetLogger(typeof(MtxpScanScheduler));

        /// <summary>
        /// Occurs when a new device was discovered.
        /// </summary>
        public event FoundNewMtxpDeviceEventDelegate FoundNewMtxpDeviceEventHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="MtxpScanScheduler"/> class.
        /// </summary>
        public MtxpScanScheduler()
        {
            // The thread is created and started in the constructor, so jobs begin processing as
            // soon as they are added.
            _processingThread = new Thread(ProcessJobs);

            StartProcessing();
        }

        /// <summary>
        /// Adds a new job for discovering.
        /// </summary>
        /// <param name="mtxpScan">The MTXP scan.</param>
        /// <param name="macAddress">The MAC address.</param>
        /// <param name="ipAddress">The IP address which should we scanned.</param>
        public void AddJob(MtxpScan mtxpScan, PhysicalAddress macAddress, IPAddress ipAddress)
        {
            // The queue is a synchronized wrapper. It is filled here by the caller's thread
            // and emptied by the single processing thread, each operation under the wrapper's lock.
            _jobQueue.Enqueue(new MtxpScanSchedulerJob(ipAddress, macAddress, mtxpScan));
        }

        /// <summary>
        /// Starts the process of discovering.
        /// </summary>
        private void StartProcessing()
        {
            // A Thread can be started only once, so this runs only while the thread is still
            // unstarted.
            if (_processingThread.ThreadState == ThreadState.Unstarted && _processingThread.ThreadState != ThreadState.Running && !_isProcessingRunning)
            {
                _isProcessingRunning = true;
                _processingThread.Start();
            }
        }

        /// <summary>
        /// Should be used to stop the discovering process.
        /// </summary>
        public void StopProcessing()
        {
            // The loop checks this flag only between jobs and after each 500 ms sleep. A running
            // job finishes first, and Join waits at most 550 ms.
            _isProcessingRunning = false;

            try
            {
                // Join returns false on timeout instead of throwing, so a slow thread is left
                // running and is not aborted.
                _processingThread.Join(550);
            }
            catch
            {
                _processingThread.Abort();
            }

        }

        /// <summary>
        /// Processes the jobs which were added via <see cref="AddJob(MtxpScan, PhysicalAddress, IPAddress)"/>.
        /// </summary>
        private void ProcessJobs()
        {
            log.Debug("ProcessJobs thread started");
            while (_isProcessingRunning)
            {
                // An empty queue is polled every 500 ms, so a new job can wait up to that long
                // before it starts.
                if (_jobQueue.Count > 0)
                {
                    MtxpScanSchedulerJob job = (MtxpScanSchedulerJob)_jobQueue.Dequeue();

                    ProcessJob(job);
                }
                else
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Processes an job from the job queue.
        /// </summary>
        /// <param name="mtxpScanSchedulerJob">The MTXP scan scheduler job.</param>
        private void ProcessJob(MtxpScanSchedulerJob mtxpScanSchedulerJob)
        {

            log.Debug(DateTime.Now.ToLongTimeString() + " Start Executing MTXP job for IP = " + mtxpScanSchedulerJob.IpAddress);
            // The handler is attached only for the length of one request. A shared MtxpScan used
            // by later jobs then does not report the same device twice to this scheduler.
            mtxpScanSchedulerJob.MtxpScan.FoundNewMtxpDeviceEventHandler += FoundNewMtxpDevice;

            mtxpScanSchedulerJob.MtxpScan.RequestMtxpDeviceInformation(mtxpScanSchedulerJob.MacAddress, mtxpScanSchedulerJob.IpAddress);

            mtxpScanSchedulerJob.MtxpScan.FoundNewMtxpDeviceEventHandler -= FoundNewMtxpDevice;
            log.Debug(DateTime.Now.ToLongTimeString() + " End Executing MTXP job for IP = " + mtxpScanSchedulerJob.IpAddress);
        }

        /// <summary>
        /// Is called when a device was discovered and try to send this information out side of process scope.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MtxpDeviceEventArgs"/> instance containing the event data.</param>
        private void FoundNewMtxpDevice(object sender, MtxpDeviceEventArgs e)
        {
            // The original sender, which is the MtxpScan, is passed on. The event is raised on the
            // processing thread.
            FoundNewMtxpDeviceEventHandler?.Invoke(sender, e);
        }
    }
}
