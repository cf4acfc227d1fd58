/*
 * Forwards log and progress calls to delegates, which come either from another view or directly
 * from the caller. A caller can then report without checking whether any target exists.
 */
namespace Brarivik.Common.Logging
{
    using System;

    /// <summary>
    /// Wraps a view and exposes the void methods AddLog and SetActionStatus.
    /// If view is null, this wrapper does nothing.
    /// </summary>
    public class LogStatusView : ILogStatusView
    {
        private readonly Action<ELogResult, string, bool> _addLog;
        private readonly Action<string, int> _setActionStatus;

        public LogStatusView(ILogStatusView view)
        {
            if (view == null)
                return;

            // The method groups bind to this particular view instance.
            _addLog = view.AddLog;
            _setActionStatus = view.SetActionStatus;
        }

        /// <summary>
        /// Either delegate may be null, and the matching method then does nothing.
        /// </summary>
        public LogStatusView(Action<ELogResult, string, bool> logger, Action<string, int> actionStatus)
        {
            _addLog = logger;
            _setActionStatus = actionStatus;
        }

        public void AddLog(ELogResult logResult, string message, bool carriageReturnAfterMessage = true)
        {
            _addLog?.Invoke(logResult, message, carriageReturnAfterMessage);
        }

        public void AddLog(Exception ex)
        {
            // Maps an exception to an Error entry with a line break instead of calling the wrapped
            // view's exception overload. ex is evaluated only when a delegate is set.
            _addLog?.Invoke(ELogResult.Error, ex.Message, true);
        }

        public void SetActionStatus(string message, int percent)
        {
            _setActionStatus?.Invoke(message, percent);
        }
    }
}
