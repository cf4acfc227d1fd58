/*
 * Runs device scan jobs one at a time on a single background thread. AddJob packs a communication
 * object, a MAC and an IP into an IbtpScanSchedulerJob and puts it on a synchronized queue. The
 * worker thread, started by the constructor, takes jobs in FIFO order and calls GetActiveProtocols
 * on each job's communication object, logging the start and end. It polls, sleeping half a second
 * whenever the queue is empty, and exits once StopProcessing clears the running flag.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using Brarivik.Common.Logging;

namespace Brarivik.Protocols.Ibtp
{
	public class IbtpScanScheduler
	{
		/// <summary>
		/// Queue.Synchronized wraps every call in a lock, so AddJob can enqueue from any thread
		/// while the worker dequeues.
		/// </summary>
		private Queue _jobQueue = Queue.Synchronized(new Queue());
		private Thread _processingThread;
		private bool _isProcessingRunning;

		private static ILog log = LogManager.GetLogger(typeof(IbtpScanScheduler));

		public IbtpScanScheduler()
		{
			_processingThread = new Thread(ProcessJobs);
			// Processing starts inside the constructor, so jobs added right after construction are
			// picked up without a separate start call.
			StartProcessing();
		}

		public void AddJob(IbtpCommunication ibtpCommunication, PhysicalAddress macAddress, IPAddress ipAddress)
		{
			IbtpScanSchedulerJob job = new IbtpScanSchedulerJob(ipAddress, macAddress, ibtpCommunication);
			_jobQueue.Enqueue(job);
		}

		private void StartProcessing()
		{
			// The thread is started only if it was never started before. A Thread object cannot be
			// restarted, so this guard cannot revive a stopped worker.
			if (_processingThread.ThreadState == System.Threading.ThreadState.Unstarted &&
				_processingThread.ThreadState != ThreadState.Running &&
				_isProcessingRunning == false)
			{
				_isProcessingRunning = true;
				// A background thread does not keep the process alive when it exits.
				_processingThread.IsBackground = true;
				_processingThread.Start();
			}
		}

		public void StopProcessing()
		{
			// The worker sees the cleared flag only between jobs or after its 500 ms sleep, so a
			// running job finishes first. The 550 ms Join covers one sleep period, and the method
			// returns after that wait whether or not the thread has ended.
			_isProcessingRunning = false;
			try
			{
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
				// Only this thread dequeues, so a non-zero Count means Dequeue will find an item.
				if (_jobQueue.Count > 0)
				{
					var job = (IbtpScanSchedulerJob)_jobQueue.Dequeue();
					ProcessJob(job);
				}
				else
				{
					// An empty queue is checked every 500 ms, so a newly added job can wait up to
					// about half a second before it starts.
					Thread.Sleep(500);
				}
			}
		}

		private void ProcessJob(IbtpScanSchedulerJob ibtpScanSchedulerJob)
		{
			if (ibtpScanSchedulerJob != null)
			{
				log.Debug($"{DateTime.Now.ToLongTimeString()}Start Executing IBTP job for IP = {ibtpScanSchedulerJob.IpAddress?.ToString()}");
				ibtpScanSchedulerJob.IbtpCommunication.GetActiveProtocols(ibtpScanSchedulerJob.MacAddress, ibtpScanSchedulerJob.IpAddress, out var activeProtocols);
				log.Debug($"{DateTime.Now.ToLongTimeString()}End Executing IBTP job for IP = {ibtpScanSchedulerJob.IpAddress?.ToString()}");
			}
			else
			{
				log.Error("ibtpScanSchedulerJob is null!");
			}
		}
	}

	public class IbtpScanSchedulerJob
	{
		public IbtpScanSchedulerJob(IPAddress ipAddress,PhysicalAddress macAddress ,IbtpCommunication argeeCommunication)
		{
			MacAddress = macAddress;
			IpAddress = ipAddress;
			IbtpCommunication = argeeCommunication; 
		}

		public PhysicalAddress MacAddress { get; set; }
		public IPAddress IpAddress { get; set; }
		public IbtpCommunication IbtpCommunication { get; set; }
	}
}
