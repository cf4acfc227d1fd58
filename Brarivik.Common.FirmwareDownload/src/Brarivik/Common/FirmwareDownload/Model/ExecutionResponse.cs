using System;
using System.Collections.Generic;

namespace Brarivik.Common.FirmwareDownload.Model
{
    /// <summary>
    /// Result of a download or gateway query: the status, the message codes collected on the way,
    /// an optional text, the exception that ended it and the gateway info read.
    /// </summary>
    public class ExecutionResponse
    {
        private readonly List<Messages> _messages = new List<Messages>();

        public ExecutionResponse(Status status) : this(status, Messages.None)
        {
        }

        public ExecutionResponse(Status status, string text) : this(status, Messages.None, text)
        {
        }

        public ExecutionResponse(Status status, Messages message, string text = null)
        {
            Status = status;
            Text = text;
            AddMessage(message);
        }

        public ExecutionResponse(Status status, Exception exception, string text = null)
            : this(status, Messages.ExceptionOccurred, string.IsNullOrEmpty(text) ? exception?.Message : text)
        {
            Exception = exception;
        }

        public Status Status { get; set; }

        /// <summary>
        /// The first message code added; None when there is none.
        /// </summary>
        public Messages Message => _messages.Count > 0 ? _messages[0] : Messages.None;

        public IReadOnlyList<Messages> AllMessages => _messages;

        public string Text { get; }

        public Exception Exception { get; }

        public GatewayInfo GatewayInfo { get; set; }

        public void AddMessage(Messages message)
        {
            if (message != Messages.None)
            {
                _messages.Add(message);
            }
        }
    }
}
