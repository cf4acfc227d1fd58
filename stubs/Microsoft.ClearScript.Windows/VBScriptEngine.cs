// Stand-in for Microsoft.ClearScript.Windows.VBScriptEngine (Windows Script Host VBScript, not to be had
// on Linux): a small VBScript interpreter with host objects/types bound by reflection, and a dispatcher
// that runs calls on the engine's own thread.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;

namespace Microsoft.ClearScript.Windows
{
    /// <summary>
    /// VBScript engine: Evaluate runs an expression, Execute runs statements (Dim, assignment, If,
    /// Function/Sub, calls). Names are case-insensitive; host objects are reached by reflection.
    /// </summary>
    public class VBScriptEngine : IDisposable
    {
        private readonly Interpreter _interpreter = new Interpreter();
        private readonly ScriptDispatcher _dispatcher;
        private bool _disposed;

        public VBScriptEngine()
        {
            _dispatcher = new ScriptDispatcher(Thread.CurrentThread);
        }

        /// <summary>Host values are seen by their runtime type (reflection always does so here).</summary>
        public bool DisableTypeRestriction { get; set; }

        /// <summary>The engine's thread; calls are run on it.</summary>
        public ScriptDispatcher Dispatcher { get { return _dispatcher; } }

        public bool CheckAccess() { return _dispatcher.CheckAccess(); }

        public void AddHostObject(string itemName, object target)
        {
            CheckDisposed();
            _interpreter.Globals[itemName] = target;
        }

        public void AddHostType(string itemName, Type type)
        {
            CheckDisposed();
            _interpreter.Globals[itemName] = new HostType(type);
        }

        public object Evaluate(string code)
        {
            CheckDisposed();
            return _interpreter.Evaluate(code);
        }

        public void Execute(string code)
        {
            CheckDisposed();
            _interpreter.Execute(code);
        }

        public void CollectGarbage(bool exhaustive)
        {
            if (exhaustive) GC.Collect();
        }

        public void Dispose()
        {
            _disposed = true;
            _interpreter.Globals.Clear();
        }

        private void CheckDisposed()
        {
            if (_disposed) throw new ObjectDisposedException(nameof(VBScriptEngine));
        }
    }

    /// <summary>
    /// The engine's dispatcher: operations begun on it run on the owning thread when waited for
    /// there (as a nested frame would), or through that thread's synchronization context.
    /// </summary>
    public class ScriptDispatcher
    {
        private readonly Thread _thread;
        private readonly SynchronizationContext _context;

        internal ScriptDispatcher(Thread thread)
        {
            _thread = thread;
            _context = SynchronizationContext.Current;
        }

        public bool CheckAccess() { return Thread.CurrentThread == _thread; }

        public ScriptDispatcherOperation BeginInvoke(Delegate method, DispatcherPriority priority, params object[] args)
        {
            var op = new ScriptDispatcherOperation(this, method, args);
            if (!CheckAccess() && _context != null) _context.Post(s => op.Run(), null);
            return op;
        }

        internal bool OnOwnThread { get { return CheckAccess(); } }
    }

    public class ScriptDispatcherOperation
    {
        private readonly ScriptDispatcher _dispatcher;
        private readonly Delegate _method;
        private readonly object[] _args;
        private readonly ManualResetEvent _done = new ManualResetEvent(false);
        private int _started;

        internal ScriptDispatcherOperation(ScriptDispatcher dispatcher, Delegate method, object[] args)
        {
            _dispatcher = dispatcher;
            _method = method;
            _args = args == null || args.Length == 0 ? null : args;
            Status = DispatcherOperationStatus.Pending;
        }

        public DispatcherOperationStatus Status { get; private set; }

        public object Result { get; private set; }

        internal void Run()
        {
            if (Interlocked.Exchange(ref _started, 1) == 1) return;
            Status = DispatcherOperationStatus.Executing;
            try
            {
                Result = _method.DynamicInvoke(_args);
                Status = DispatcherOperationStatus.Completed;
            }
            catch (System.Reflection.TargetInvocationException)
            {
                Status = DispatcherOperationStatus.Aborted;
            }
            finally
            {
                _done.Set();
            }
        }

        public DispatcherOperationStatus Wait(TimeSpan timeout)
        {
            if (_dispatcher.OnOwnThread) Run();
            else if (!_done.WaitOne(timeout)) return Status;
            return Status;
        }

        public DispatcherOperationStatus Wait() { return Wait(Timeout.InfiniteTimeSpan); }
    }

    internal sealed class HostType
    {
        public readonly Type Type;
        public HostType(Type type) { Type = type; }
    }
}
