/*
 * Runs queued device scans on one background thread that the constructor starts. AddJob enqueues
 * jobs from any thread. ProcessJobs polls the queue, runs jobs one at a time in order by calling
 * GetActiveProtocols on each job's IbtpCommunication, and sleeps 500 ms when the queue is empty.
 * StopProcessing clears the flag that keeps the loop alive and waits up to 550 ms for the thread
 * to end.
 */
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;

using Brarivik.Common.Logging;
using Brarivik.Common.Types;

namespace Brarivik.Protocols.Ibtp
{
   public class IbtpScanScheduler
   {
      private static readonly ILog log = LogManager.GetLogger(typeof(IbtpScanScheduler));

      /// <summary>
      /// A synchronized wrapper around the non-generic Queue, since AddJob and the worker thread both use it.
      /// </summary>
      private readonly Queue _jobQueue = Queue.Synchronized(new Queue());
      private bool _isProcessingRunning;

      private readonly Thread _processingThread;

      public IbtpScanScheduler()
      {
         _processingThread = new Thread(ProcessJobs);
         StartProcessing();
      }

      public void AddJob(IbtpCommunication ibtpCommunication, PhysicalAddress macAddress, IPAddress ipAddress)
      {
         _jobQueue.Enqueue(new IbtpScanSchedulerJob(ipAddress, macAddress, ibtpCommunication));
      }

      private void StartProcessing()
      {
         // A Thread starts only once, so a scheduler cannot run again after StopProcessing.
         if (_processingThread.ThreadState == ThreadState.Unstarted
             && _processingThread.ThreadState != ThreadState.Running
             && !_isProcessingRunning)
         {
            _isProcessingRunning = true;
            // As a background thread, it does not keep the process alive at exit.
            _processingThread.IsBackground = true;
            _processingThread.Start();
         }
      }

      public void StopProcessing()
      {
         _isProcessingRunning = false;

         try
         {
            // 550 ms exceeds the 500 ms idle sleep, so an idle loop normally sees the cleared flag
            // in time. A running job may take longer, and jobs still queued are left unprocessed.
            _processingThread.Join(550);
         }
         catch
         {
            _processingThread.Abort();
         }
      }

      private void ProcessJobs()
      {
         log.Debug("ProcessJobs thread started");
         while (_isProcessingRunning)
         {
            if (_jobQueue.Count > 0)
            {
               // Only this thread dequeues, so the job seen by the Count check is still there.
               var ibtpScanSchedulerJob = (IbtpScanSchedulerJob)_jobQueue.Dequeue();
               ProcessJob(ibtpScanSchedulerJob);
            }
            else
            {
               Thread.Sleep(500);
            }
         }
      }

      private void ProcessJob(IbtpScanSchedulerJob ibtpScanSchedulerJob)
      {
         if (ibtpScanSchedulerJob != null)
         {
            log.Debug(System.DateTime.Now.ToLongTimeString() + "Start Executing IBTP job for IP = " + ibtpScanSchedulerJob.IpAddress);

            CommonEnums.ActiveProtocolsType activeProtocolsType;
            ibtpScanSchedulerJob.IbtpCommunication.GetActiveProtocols(ibtpScanSchedulerJob.MacAddress, ibtpScanSchedulerJob.IpAddress, out activeProtocolsType);
           

            log.Debug(System.DateTime.Now.ToLongTimeString() + "End Executing IBTP job for IP = " + ibtpScanSchedulerJob.IpAddress);
         }
         else
         {
            log.Error("ibtpScanSchedulerJob is null!");
         }

      }
   }
}
