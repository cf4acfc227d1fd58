// Stand-in for the FDT 2 common component operations (namespaces Fdt.Dtm.CommonComponent.*.DtmOperations, not served):
// asynchronous DTM operations as IAsyncResult, run by an operation controller on threads of their own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Fdt.Dtm.CommonComponent.Contract.DtmOperations
{
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;

    /// <summary>How an operation is run: Synchronous ones on the caller's thread, all others on a thread of their own.</summary>
    public enum DtmOperationExecutionType
    {
        Asynchronous,
        Background,
        Concurrent,
        Contract,
        ExecuteAsynchronous,
        ExecuteSynchronous,
        External,
        LongTerm,
        OperationThread,
        Parallel,
        Synchronous
    }

    public interface IDtmOperationController
    {
        void Start(DtmOperation operation, DtmOperationExecutionType executionType = DtmOperationExecutionType.Asynchronous);

        void Start(string groupName, DtmOperation operation, DtmOperationExecutionType executionType = DtmOperationExecutionType.Asynchronous);

        /// <summary>Waits for every running operation whose group the filter accepts.</summary>
        void WaitAll(Func<string, bool> groupFilter);
    }

    /// <summary>Runs the operations of one DTM.</summary>
    public class DtmOperationController : IDtmOperationController
    {
        private readonly List<KeyValuePair<string, DtmOperation>> _running = new List<KeyValuePair<string, DtmOperation>>();

        public void Start(DtmOperation operation, DtmOperationExecutionType executionType = DtmOperationExecutionType.Asynchronous)
        {
            Start(string.Empty, operation, executionType);
        }

        public void Start(string groupName, DtmOperation operation, DtmOperationExecutionType executionType = DtmOperationExecutionType.Asynchronous)
        {
            if (operation == null)
            {
                throw new ArgumentNullException(nameof(operation));
            }

            var entry = new KeyValuePair<string, DtmOperation>(groupName ?? string.Empty, operation);
            lock (_running)
            {
                _running.Add(entry);
            }

            operation.ContinueWith((previous, context) =>
            {
                lock (_running)
                {
                    _running.Remove(entry);
                }
            });

            if (executionType == DtmOperationExecutionType.Synchronous || executionType == DtmOperationExecutionType.ExecuteSynchronous)
            {
                operation.Run();
            }
            else
            {
                new Thread(operation.Run) { IsBackground = true, Name = operation.Name }.Start();
            }
        }

        public void WaitAll(Func<string, bool> groupFilter)
        {
            List<DtmOperation> operations;
            lock (_running)
            {
                operations = _running.Where(e => groupFilter == null || groupFilter(e.Key)).Select(e => e.Value).ToList();
            }

            foreach (var operation in operations)
            {
                operation.AsyncWaitHandle.WaitOne();
            }
        }
    }
}

namespace Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations
{
    public sealed class DtmOperationCancellationToken
    {
        private volatile bool _cancel;

        public bool IsCancellationRequested => _cancel;

        internal void Cancel()
        {
            _cancel = true;
        }

        public void ThrowIfCancellationRequested()
        {
            if (_cancel)
            {
                throw new FdtOperationCancelledException();
            }
        }
    }

    /// <summary>What an operation body gets to know about its own operation.</summary>
    public class DtmOperationContext
    {
        internal DtmOperationContext(DtmOperation operation)
        {
            Operation = operation;
        }

        public DtmOperation Operation { get; }
    }

    /// <summary>An asynchronous operation: the body runs once; Wait and GetResult hand on its exception.</summary>
    public class DtmOperation : IAsyncResult, IDisposable
    {
        private readonly ManualResetEvent _done = new ManualResetEvent(false);
        private readonly object _sync = new object();
        private readonly AsyncCallback _callback;
        private readonly List<Action<DtmOperation, DtmOperationContext>> _continuations = new List<Action<DtmOperation, DtmOperationContext>>();
        private Action<DtmOperationContext, DtmOperationCancellationToken> _body;
        private bool _started;
        private bool _completed;
        private Exception _exception;

        public DtmOperation(string name, Action<DtmOperationContext> body, AsyncCallback callback = null, object asyncState = null)
            : this(name, callback, asyncState)
        {
            _body = (context, token) => body(context);
        }

        public DtmOperation(string name, Action<DtmOperationContext, DtmOperationCancellationToken> body, AsyncCallback callback = null, object asyncState = null)
            : this(name, callback, asyncState)
        {
            _body = body;
        }

        protected DtmOperation(string name, AsyncCallback callback, object asyncState)
        {
            Name = name;
            _callback = callback;
            AsyncState = asyncState;
            Context = new DtmOperationContext(this);
            CancellationToken = new DtmOperationCancellationToken();
        }

        public string Name { get; }

        public object AsyncState { get; }

        public DtmOperationContext Context { get; }

        public DtmOperationCancellationToken CancellationToken { get; }

        public bool IsCompleted
        {
            get
            {
                lock (_sync)
                {
                    return _completed;
                }
            }
        }

        public bool IsCancelled { get; private set; }

        public WaitHandle AsyncWaitHandle => _done;

        public bool CompletedSynchronously => false;

        /// <summary>True while the body has returned but the operation waits for SetCompleted/SetResult (manual operations).</summary>
        protected virtual bool CompletesWithBody => true;

        protected void SetBody(Action<DtmOperationContext, DtmOperationCancellationToken> body)
        {
            _body = body;
        }

        /// <summary>Runs the body on the current thread (the controller calls it).</summary>
        public void Run()
        {
            lock (_sync)
            {
                if (_started || _completed)
                {
                    return;
                }

                _started = true;
            }

            try
            {
                CancellationToken.ThrowIfCancellationRequested();
                _body(Context, CancellationToken);
                if (CompletesWithBody)
                {
                    Complete(null, false);
                }
            }
            catch (FdtOperationCancelledException ex)
            {
                Complete(ex, true);
            }
            catch (Exception ex)
            {
                Complete(ex, false);
            }
        }

        protected void Complete(Exception exception, bool cancelled)
        {
            lock (_sync)
            {
                if (_completed)
                {
                    return;
                }

                _exception = exception;
                IsCancelled = cancelled;
                _completed = true;
            }

            _done.Set();
            _callback?.Invoke(this);
            List<Action<DtmOperation, DtmOperationContext>> continuations;
            lock (_sync)
            {
                continuations = _continuations.ToList();
            }

            foreach (var continuation in continuations)
            {
                continuation(this, Context);
            }
        }

        /// <summary>Runs the action once the operation is complete (at once if it already is).</summary>
        public void ContinueWith(Action<DtmOperation, DtmOperationContext> continuation)
        {
            lock (_sync)
            {
                if (!_completed)
                {
                    _continuations.Add(continuation);
                    return;
                }
            }

            continuation(this, Context);
        }

        public void Cancel()
        {
            CancellationToken.Cancel();
            bool notStarted;
            lock (_sync)
            {
                notStarted = !_started;
                _started = true;
            }

            if (notStarted)
            {
                Complete(new FdtOperationCancelledException(), true);
            }
        }

        public static void Cancel(IAsyncResult asyncResult)
        {
            var operation = asyncResult as DtmOperation;
            if (operation == null)
            {
                throw new FdtInvalidReferenceException("The IAsyncResult object is no DtmOperation.");
            }

            operation.Cancel();
        }

        /// <summary>Waits for the end; throws what the body threw.</summary>
        public void Wait()
        {
            _done.WaitOne();
            if (_exception != null)
            {
                if (_exception is FdtException)
                {
                    throw _exception;
                }

                throw new FdtOperationFailedException(_exception.Message, _exception);
            }
        }

        public void Dispose()
        {
        }
    }

    public class DtmOperation<T> : DtmOperation
    {
        private T _result;

        public DtmOperation(string name, Func<DtmOperationContext, T> body, AsyncCallback callback = null, object asyncState = null)
            : base(name, callback, asyncState)
        {
            SetBody((context, token) => _result = body(context));
        }

        public DtmOperation(string name, Func<DtmOperationContext, DtmOperationCancellationToken, T> body, AsyncCallback callback = null, object asyncState = null)
            : base(name, callback, asyncState)
        {
            SetBody((context, token) => _result = body(context, token));
        }

        protected DtmOperation(string name, AsyncCallback callback, object asyncState)
            : base(name, callback, asyncState)
        {
        }

        protected void StoreResult(T result)
        {
            _result = result;
        }

        public T GetResult()
        {
            Wait();
            return _result;
        }
    }

    /// <summary>An operation that ends when its body calls SetCompleted (or SetException/SetCancelled), not when the body returns.</summary>
    public class ManualDtmOperation : DtmOperation
    {
        public ManualDtmOperation(string name, Action<ManualDtmOperation> body, AsyncCallback callback = null, object asyncState = null)
            : base(name, callback, asyncState)
        {
            SetBody((context, token) => body(this));
        }

        protected override bool CompletesWithBody => false;

        public void SetCompleted() => Complete(null, false);

        public void SetException(Exception exception) => Complete(exception, false);

        public void SetCancelled(string message) => Complete(new FdtOperationCancelledException(message), true);
    }

    public class ManualDtmOperation<T> : DtmOperation<T>
    {
        public ManualDtmOperation(string name, Action<ManualDtmOperation<T>, DtmOperationCancellationToken> body, AsyncCallback callback = null, object asyncState = null)
            : base(name, callback, asyncState)
        {
            SetBody((context, token) => body(this, token));
        }

        protected override bool CompletesWithBody => false;

        public void SetResult(T result)
        {
            StoreResult(result);
            Complete(null, false);
        }

        public void SetException(Exception exception) => Complete(exception, false);

        public void SetCancelled(string message) => Complete(new FdtOperationCancelledException(message), true);
    }
}
