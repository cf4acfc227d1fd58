using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Brarivik.Model.BaseLibrary.SyncContext
{
    /// <summary>
    /// A synchronization context that owns one STA thread: everything sent to it runs on that
    /// thread, one call after the other (the script engines are bound to it).
    /// </summary>
    public class StaSynchronizationContext : SynchronizationContext, IDisposable
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        public StaSynchronizationContext()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = nameof(StaSynchronizationContext) };
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (Action work in _queue.GetConsumingEnumerable()) work();
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Add(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Send(d, state, Timeout.Infinite);
        }

        /// <summary>
        /// Runs the callback on the context's thread and waits for it; a callback still running
        /// after timeoutMs gives a TimeoutException. Exceptions of the callback are rethrown here.
        /// </summary>
        public void Send(SendOrPostCallback d, object state, int timeoutMs)
        {
            if (Thread.CurrentThread == _thread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim(false))
            {
                bool finished = false;
                _queue.Add(() =>
                {
                    try { d(state); }
                    catch (Exception ex) { error = ex; }
                    finally { finished = true; try { done.Set(); } catch (ObjectDisposedException) { } }
                });
                if (!done.Wait(timeoutMs) && !finished) throw new TimeoutException("The call on the STA thread did not finish in time.");
            }
            if (error != null) throw new System.Reflection.TargetInvocationException(error);
        }

        public override SynchronizationContext CreateCopy() { return this; }

        public void Dispose()
        {
            _queue.CompleteAdding();
        }
    }
}
