/*
 * Runs BEEP scan jobs one at a time on a single background thread, which the constructor starts.
 * AddJob wraps a BeepCommunication, a MAC and an IP in a job and enqueues it. The worker loop
 * dequeues jobs in arrival order and polls every 500 ms while the queue is empty. Each job checks
 * whether BEEP is available at that MAC and IP, and if so asks for the master MAC. StopProcessing
 * clears the running flag, waits briefly for the loop to end, then aborts the thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Brarivik.Common.Logging;

namespace Brarivik.Features.BEEP.Communication
{
    public interface IBeepScanScheduler
    {
        event FoundNewBeepDeviceEventDelegate FoundNewBeepDeviceEventHandler;
    }

    public class BeepScanScheduler
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BeepScanScheduler));

        /// <summary>
        /// Queue is synchronized; AddJob enqueues from the caller's thread while ProcessJobs
        /// dequeues on the worker.
        /// </summary>
        private Queue _jobQueue = Queue.Synchronized(new Queue());
        private Thread _processingThread;
        private bool _isProcessingRunning;

        public BeepScanScheduler()
        {
            _processingThread = new Thread(new ThreadStart(ProcessJobs));
            StartProcessing();
        }

        public void AddJob(BeepCommunication beepCommunication, PhysicalAddress macAddress, System.Net.IPAddress ipAddress)
        {
            this._jobQueue.Enqueue(new BeepScanSchedulerJob(ipAddress, macAddress, beepCommunication));
        }

        private void StartProcessing()
        {
            // A Thread can be started only once. Both checks together make sure Start runs at most
            // once for this instance.
            if (_processingThread.ThreadState == ThreadState.Unstarted)
            {
                if (!_isProcessingRunning)
                {
                    _isProcessingRunning = true;
                    // As a background thread, the worker does not keep the process alive when the
                    // application exits.
                    _processingThread.IsBackground = true;
                    _processingThread.Start();
                }
            }
        }

        public void StopProcessing()
        {
            _isProcessingRunning = false;
         
            try
            {
                // 550 ms is just longer than one 500 ms idle sleep. An idle loop therefore
                // normally sees the cleared flag and exits within the wait, but a job still
                // running may take longer than that.
                _processingThread.Join(550);
            }
            catch
            {
                // ignored
            }

            _processingThread.Abort();
            log.Debug("StopProcessing called. _isProcessingRunning = " + _isProcessingRunning.ToString());
           
        }

        private void ProcessJobs()
        {
            log.Debug("ProcessJobs thread started");

            // The flag is only checked between jobs, so a job already in progress always runs to
            // its end before the loop can stop.
            while (_isProcessingRunning)
            {
                // Check if the job queue contains more jobs to be processed.
                if (_jobQueue.Count > 0)
                {
                    // Get the next job.
                    BeepScanSchedulerJob beepScanSchedulerJob = (BeepScanSchedulerJob)_jobQueue.Dequeue();

                    ProcessJob(beepScanSchedulerJob);
                }
                else
                {
                    // Sleep for a while.
                    Thread.Sleep(500);
                }
            }
        }

        private void ProcessJob(BeepScanSchedulerJob beepScanSchedulerJob)
        {
            log.Debug(DateTime.Now.ToLongTimeString() + " Start Executing BEEP job for IP = " + beepScanSchedulerJob.IpAddress.ToString());

         
            // The master MAC is requested only when the availability check returns exactly true.
            if (beepScanSchedulerJob.BeepCommunication.IsBeepAvalible(beepScanSchedulerJob.MacAddress, beepScanSchedulerJob.IpAddress) == true)
            {
                PhysicalAddress masterPhysicalAddress;
                beepScanSchedulerJob.BeepCommunication.TryGetBeepMasterMac(beepScanSchedulerJob.MacAddress, beepScanSchedulerJob.IpAddress, out masterPhysicalAddress);
               

            }

            log.Debug(DateTime.Now.ToLongTimeString() + " End Executing BEEP job for IP = " + beepScanSchedulerJob.IpAddress.ToString());
        }
    }

    public class BeepScanSchedulerJob
    {
        public System.Net.IPAddress IpAddress { get; set; }
        public BeepCommunication BeepCommunication { get; set; }

        /// <summary>
        /// The constructor always overwrites this default with the value passed to it.
        /// </summary>
        public PhysicalAddress MacAddress { get; set; } = new PhysicalAddress(new byte[6]);

        public BeepScanSchedulerJob(System.Net.IPAddress ipAddress, PhysicalAddress macAddress, BeepCommunication beepCommunication)
        {
            this.MacAddress = macAddress;
            this.IpAddress = ipAddress;
            this.BeepCommunication = beepCommunication;
        }
    }
}
