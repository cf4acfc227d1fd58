/*
 * Runs ARGEE device jobs one at a time on one background thread. AddJob enqueues from any thread.
 * The worker polls the queue and, for each job, requests the device's program state and then its
 * lock status. It sleeps 500 ms whenever the queue is empty. StopProcessing clears the shared
 * running flag, waits briefly, then aborts the worker.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using Brarivik.Common.Logging;

namespace Brarivik.Argee
{
    public class ArgeeScanScheduler
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ArgeeScanScheduler));

        private Thread _processingThread;
        
        private bool _isProcessingRunning;

        /// <summary>
        /// Non-generic Queue, written by callers of AddJob and read by the processing thread through
        /// a synchronized wrapper.
        /// </summary>
        private Queue _jobQueue = Queue.Synchronized(new Queue());
        
        /// <summary>
        /// Starting here means jobs added right after construction are picked up without a separate
        /// start call.
        /// </summary>
        public ArgeeScanScheduler()
        {
            _processingThread = new Thread(ProcessJobs);
            
            StartProcessing();
        }

        /// <summary>
        /// Jobs run in the order added; the job constructor takes the IP address before the MAC
        /// address.
        /// </summary>
        public void AddJob(ArgeeCommunication argeeCommunication, PhysicalAddress macAddress, IPAddress ipAddress)
        {
            _jobQueue.Enqueue(new ArgeeScanSchedulerJob(ipAddress, macAddress, argeeCommunication));
        }

        private void StartProcessing()
        {

            // Starts only a thread that has never run and only while the flag is clear, so a
            // second call does nothing; once stopped, the thread is no longer Unstarted and cannot
            // be restarted.
            if (_processingThread.ThreadState == ThreadState.Unstarted &
                _processingThread.ThreadState != 0 &
                !_isProcessingRunning)
            {
                _isProcessingRunning = true;
                _processingThread.IsBackground = true;
                _processingThread.Start();
            }
        }

        public void StopProcessing()
        {
            _isProcessingRunning = false;
            try
            {
                // 550 ms is just over the 500 ms idle sleep, so an idle worker can see the cleared
                // flag and leave its loop before Abort.
                _processingThread.Join(550);
            }
            catch
            {
            }

            _processingThread.Abort();
            _log.Debug("StopProcessing called. _isProcessingRunning = " + _isProcessingRunning);
        }

        private void ProcessJobs()
        {
            _log.Debug("ProcessJobs thread started");
            while (_isProcessingRunning)
            {
                // Only this thread dequeues, so the queue cannot empty between Count and Dequeue;
                // jobs still queued when the flag clears are not processed.
                if (_jobQueue.Count > 0)
                {
                    ArgeeScanSchedulerJob job = (ArgeeScanSchedulerJob) _jobQueue.Dequeue();
                    ProcessJob(job);
                }
                else
                {
                    // When queue is empty sleep
                    Thread.Sleep(500);
                }
                
            }
        }
        

        private void ProcessJob(ArgeeScanSchedulerJob argeeScanSchedulerJob)
        {
            _log.Debug(DateTime.Now.ToLongTimeString() + " Start Executing ARGEE job for IP = " +
                       argeeScanSchedulerJob.IpAddress);
            argeeScanSchedulerJob.ArgeeCommunication.GetProgramState(argeeScanSchedulerJob.MacAddress,argeeScanSchedulerJob.IpAddress);
            argeeScanSchedulerJob.ArgeeCommunication.SendIsLockedRequest(argeeScanSchedulerJob.MacAddress,argeeScanSchedulerJob.IpAddress);
            _log.Debug(DateTime.Now.ToLongTimeString() + " End Executing ARGEE job for IP = " +
                       argeeScanSchedulerJob.IpAddress);
        }
        
    }

    public class ArgeeScanSchedulerJob
    {
        public PhysicalAddress MacAddress { get; set; }
        public IPAddress IpAddress { get; set; }
        public ArgeeCommunication ArgeeCommunication { get; set; }
        
        public ArgeeScanSchedulerJob(IPAddress ipAddress, PhysicalAddress macAddress,
            ArgeeCommunication argeeCommunication)
        {
            MacAddress = macAddress;
            IpAddress = ipAddress;
            ArgeeCommunication = argeeCommunication;
        }
    }
}
