/*
 * Declares the log levels and the contract for showing messages and progress.
 */
namespace Brarivik.Common.Logging
{
    using System;

    /// <summary>
    /// The values after None are distinct bits.
    /// </summary>
    public enum ELogResult : byte 
    {
        None = 0,
        Information = 1,
        Apply = 2,
        Warning = 4,
        Error = 8
    }

    public interface ILogStatusView
    {
        void AddLog(ELogResult logResult, string message, bool carriageReturnAfterMessage = true);

        void AddLog(Exception ex);

        void SetActionStatus(string message, int progress);

    }
}
