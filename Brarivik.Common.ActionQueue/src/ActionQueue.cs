/*
 * Runs queued actions one per timer tick, each with its stored argument. Enqueue starts the timer
 * when the queue was empty; each tick dequeues one job, stops the timer once the queue drains, and
 * runs it.
 */
using System;
using System.Collections.Generic;
using System.Timers;
namespace Brarivik.Common.ActionQueue
{
 public class ActionQueue<T> : IDisposable
 {
  System.Timers.Timer timer;
  System.Collections.Generic.Queue<Job<T>> queue;
  readonly object sync = new object();
  readonly object runLock = new object();

  /// <summary>
  /// Repeat time in miliSeconds. Default is 100ms
  /// </summary>
  public int Interval { get; set; }

  public ActionQueue(int interval = 100)
  {
   Interval = interval;
   queue = new Queue<Job<T>>();
   timer = new Timer();
   timer.Elapsed += Timer_Elapsed;
  }

  private void Timer_Elapsed(object sender, ElapsedEventArgs args)
  {
   // Skips a tick that fires while an earlier job still runs, so jobs never overlap.
   if (!System.Threading.Monitor.TryEnter(runLock))
   {
    return;
   }
   try
   {
   try
   {
    Job<T> job;
    lock (sync)
    {
     job = queue.Dequeue();
     if (queue.Count == 0)
     {
      timer.Stop();
     }
    }
    // Runs outside the sync lock, so Enqueue is not blocked by a long job.
    job.Action.Invoke(job.Argument);
   }
   catch (Exception)
   {
   }

   lock (sync)
   {
    if (queue.Count > 0)
    {
     StartTimer();
    }
   }
   }
   finally
   {
    System.Threading.Monitor.Exit(runLock);
   }
  }

  public void Enqueue(Action<T> job, T argument, int? interval = null)
  {
   lock (sync)
   {
   // Passing an interval changes Interval for every later timer start, not only this job.
   Interval = interval ?? Interval;
   queue.Enqueue(new Job<T> { Action = job, Argument = argument });
   if (queue.Count <= 1)
   {
    StartTimer();
   }
   }
  }

  void StartTimer()
  {
   timer.Interval = Interval;
   timer.Start();
  }

  public void CancelEnqueuedActions()
  {
   lock (sync)
   {
    timer.Stop();
    queue.Clear();
   }
  }

  public void Dispose()
  {
   timer?.Dispose();
  }
 }
}
